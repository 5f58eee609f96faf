/*
 * Rates the device as a Spec by matching its graphics device name against the configured GPU list.
 * An entry counts when its name starts the device name and its model number is at most the first
 * number in that name. The highest such spec wins, starting from Low.
 */
using System.Text.RegularExpressions;
using UnityEngine;

namespace VELBEVEX
{
	public class PerformanceChecker
	{
		public static Spec GetSpec()
		{
			Spec ret = Spec.Medium;
			ret = CheckGpu(SystemInfo.graphicsDeviceName, BasicConfig.Instance.AndroidGpuList);
			return ret;
		}

		static Spec CheckGpu(string deviceName, GpuData[] gpuList)
		{
			Spec ret = Spec.Low;

			if (BasicConfig.Instance != null)
			{
				foreach (var gpu in gpuList)
				{
					// gpuName goes into the pattern unescaped, so regex symbols in it act as regex
					// syntax.
					var pattern1 = string.Format("^{0}", gpu.gpuName);
					if (Regex.IsMatch(deviceName, pattern1))
					{
						// デバイス名に含まれる数字を取り出す
						var numbers = Regex.Matches(deviceName, "[0-9]+");

						// For a device name "Adreno (TM) 530" and an entry "Adreno" with model
						// number 500, the number 530 is read, so the entry's spec applies if it
						// ranks higher.
						if (0 < numbers.Count)
						{
							int value = 0;

							// 数値が取得できたら
							if (int.TryParse(numbers[0].ToString(), out value))
							{
								// 指定の型番号以上なら
								if (gpu.modelNumber <= value)
								{
									// 現在一致したスペック方が下位かつ今見てるスペックが上位なら上書きする
									if (ret.GetHashCode() < gpu.spec.GetHashCode())
									{
										ret = gpu.spec;
									}
								}
							}
							// 取得できなかったらLow
							else
							{
								// A matched name with no readable number ends the search at Low,
								// discarding any higher spec found earlier.
								return Spec.Low;
							}
						}
						// 取得できなかったらLow
						else
						{
							return Spec.Low;
						}
					}
				}
			}

			return ret;
		}
	}

	[System.Serializable]
	public struct GpuData
	{
		public Spec spec;
		public string gpuName;
		public int modelNumber;

		public GpuData(Spec spec, string gpuName, int modelNumber)
		{
			this.spec = spec;
			this.gpuName = gpuName;
			this.modelNumber = modelNumber;
		}
	}
}
