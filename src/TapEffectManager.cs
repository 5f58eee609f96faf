/*
 * Spawns tap effects and moves a drag particle to the pointer, driven by three per-frame streams.
 * Initialize must run first: it enables both flags and, through Instance, loads the prefab from
 * Resources by class name, preloads five TapEffect copies and subscribes the streams; each further
 * call adds another set.
 */
using VELBEVEX;
using System.Linq;
using UniRx;
using UniRx.Triggers;
using UnityEngine;

namespace Marine
{
	/// <summary>
	/// エフェクトのオンオフを管理
	/// 特定の入力を監視し、対応するエフェクトを再生する。
	/// シーンが切り替わっても削除されない。
	/// </summary>
	public class TapEffectManager : MonoBehaviour
	{
		static TapEffectManager instance = null;

		[SerializeField]
		Camera targetCamera;

		[SerializeField]
		ParticleSystem dragEffect;

		[SerializeField]
		TapEffect tapEffectBase;

		public static TapEffectManager Instance
		{
			get
			{
				if (instance == null)
				{
					instance = Instantiate(Resources.Load<TapEffectManager>(nameof(TapEffectManager)));
					DontDestroyOnLoad(instance);
				}
				return instance;
			}
		}


		public static void Initialize()
		{
			IsDragActive = true;
			IsTapActive = true;
			Instance.OnInitialize();
		}

		void OnInitialize()
		{
			dragEffect.Stop();
			tapEffectBase.Load(transform, 5, false);

			this.UpdateAsObservable()
				.Where(_ => IsTapActive && InputManager.IsBeganSingleTap)
				.Select(_ => targetCamera.ScreenToWorldPoint(Input.mousePosition))
				.Subscribe(pos =>
				{
					// Shifts the world point one unit along z before both effects are placed
					// there.
					pos.z++;
					tapEffectBase.GetPrefab(pos, Quaternion.identity);

					dragEffect.transform.position = pos;
					dragEffect.Play();
				});

			this.UpdateAsObservable()
				.Where(_ => IsDragActive && InputManager.IsSingleTap)
				.Select(_ => targetCamera.ScreenToWorldPoint(Input.mousePosition))
				.Subscribe(pos =>
				{
					pos.z++;
					dragEffect.transform.position = pos;
				});

			// Stops the drag effect on any frame where dragging is off or IsSingleTap is false, so
			// it does not linger after the tap ends.
			this.UpdateAsObservable()
				.Where(_ => !IsDragActive || !InputManager.IsSingleTap)
				.Subscribe(_ =>
				{
					dragEffect.Stop();
				});
		}

		public static bool IsDragActive { get; set; }

		public static bool IsTapActive { get; set; }
	}
}
