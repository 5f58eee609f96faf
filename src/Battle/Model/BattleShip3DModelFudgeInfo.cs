/*
 * A ScriptableObject asset holding per-model settings set in the inspector. Three flags let camera
 * cutscenes for cannon, torpedo and submarine attacks be turned off. Two arrays name the submarine
 * hatch objects on the right and left sides. Every value is exposed through a read-only property,
 * and Initialize does nothing.
 */
using UnityEngine;

namespace Marine.Battle.Model
{
	/// <summary>
	/// 身内戦でモデルの艦種・艦型設定を誤っていた時の対処用(三人称艦船モデルビューア用)
	/// </summary>
	public class BattleShip3DModelFudgeInfo : ScriptableObject
	{
		[SerializeField]
		bool ignoreCannonCutscene;

		/// <summary>
		/// 艦種が航空母艦のもの専用。位置的に主砲カメラカットが不適切なものなら無効にできるための設定
		/// </summary>
		public bool IgnoreCannonCutscene { get { return ignoreCannonCutscene; } }

		[SerializeField]
		bool ignoreTorpedoCutscene;
		
		/// <summary>
		/// 艦種が航空母艦のもの専用。位置的に魚雷カメラカットが不適切なものなら無効にできるための設定
		/// </summary>
		public bool IgnoreTorpedoCutscene { get { return ignoreTorpedoCutscene; } }

		[SerializeField]
		bool ignoreSubmarineCutscene;

		/// <summary>
		/// 艦種が航空母艦のもの専用。位置的に潜水艦カメラカットが不適切なものなら無効にできるための設定
		/// </summary>
		public bool IgnoreSubmarineCutscene { get { return ignoreSubmarineCutscene; } }

		/// <summary>
		/// The getters return the array itself rather than a copy, so a caller that changes an
		/// element changes the asset's data.
		/// </summary>
		[Header("潜水艦用")]
		[SerializeField]
		string[] ssRightSideLidNameArray;

		/// <summary>
		/// 右舷側ハッチのゲームオブジェクト名
		/// </summary>
		public string[] SsRightSideLidNameArray
		{
			get
			{
				return ssRightSideLidNameArray;
			}
		}

		[SerializeField]
		string[] ssLeftSideLidNameArray;

		/// <summary>
		/// 左舷側ハッチのゲームオブジェクト名
		/// </summary>
		public string[] SsLeftSideLidNameArray
		{
			get
			{
				return ssLeftSideLidNameArray;
			}
		}

		/// <summary>
		/// 現在開始時呼び出し未使用
		/// </summary>
		public void Initialize()
		{
		}
	}
}
