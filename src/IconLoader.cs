/*
 * Turns an image id into a resource path and hands it to AssetLoader.LoadAsObservable, keeping
 * each finished sprite in a static dictionary keyed by that path. Every public method only picks a
 * path template and forwards to Load, which answers from the dictionary when it can and otherwise
 * subscribes to the loader. The subscription is bound to the given GameObject, so if that object
 * is destroyed before the load ends, the callback is not run and nothing is cached. A failure is
 * only logged and the callback is not called, so callers must not wait on it to finish.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using VELBEVEX.AssetBundle;

namespace Marine
{
	/// <summary>
	/// Loads icon sprites by image id. A loaded sprite is kept until Release, so later requests
	/// answer at once; the load is tied to the given object and stops when it is destroyed. A null
	/// callback only loads the icon ahead (as the cut scenes do).
	/// </summary>
	public static class IconLoader
	{
		/// <summary>
		/// D5 pads to at least five digits: id 42 gives "Icons/Ship/Small/ship_s_00042", while
		/// 123456 keeps all six digits and -42 gives "ship_s_-00042".
		/// </summary>
		private const string ShipIconSmallPath = "Icons/Ship/Small/ship_s_{0:D5}";
		private const string ShipIconMiddlePath = "Icons/Ship/Middle/ship_m_{0:D5}";
		private const string ShipIconLargePath = "Icons/Ship/Large/ship_l_{0:D5}";
		private const string ShipIconAnimePath = "Icons/Ship/Anime/ship_a_{0:D5}";
		private const string CrewIconSmallPath = "Icons/Crew/Small/crew_s_{0:D5}";
		private const string CrewIconMiddlePath = "Icons/Crew/Middle/crew_m_{0:D5}";
		private const string CrewIconLargePath = "Icons/Crew/Large/crew_l_{0:D5}";
		private const string PartsIconSmallPath = "Icons/Parts/Small/parts_s_{0:D5}";
		private const string PartsIconMiddlePath = "Icons/Parts/Middle/parts_m_{0:D5}";
		private const string PartsIconLargePath = "Icons/Parts/Large/parts_l_{0:D5}";
		/// <summary>
		/// Profile ids are padded to three digits instead of five: 7 gives
		/// "Icons/Profile/profile_007".
		/// </summary>
		private const string ProfileIconPath = "Icons/Profile/profile_{0:D3}";
		private const string SkillIconPath = "Icons/Skill/skill_{0:D5}";

		/// <summary>
		/// Keyed by the formatted path, not the id, so the same id in two sizes is cached as two
		/// entries.
		/// </summary>
		private static Dictionary<string, Sprite> cache = new Dictionary<string, Sprite>();

		public static void LoadShipIconSmall(GameObject obj, int imageId, Action<Sprite> onCompleted)
		{
			Load(obj, string.Format(ShipIconSmallPath, imageId), onCompleted);
		}

		public static void LoadShipIconMiddle(GameObject obj, int imageId, Action<Sprite> onCompleted)
		{
			Load(obj, string.Format(ShipIconMiddlePath, imageId), onCompleted);
		}

		public static void LoadShipIconLarge(GameObject obj, int imageId, Action<Sprite> onCompleted)
		{
			Load(obj, string.Format(ShipIconLargePath, imageId), onCompleted);
		}

		public static void LoadShipIconAnime(GameObject obj, int imageId, Action<Sprite> onCompleted)
		{
			Load(obj, string.Format(ShipIconAnimePath, imageId), onCompleted);
		}

		public static void LoadCrewIconSmall(GameObject obj, int imageId, Action<Sprite> onCompleted)
		{
			Load(obj, string.Format(CrewIconSmallPath, imageId), onCompleted);
		}

		public static void LoadCrewIconMiddle(GameObject obj, int imageId, Action<Sprite> onCompleted)
		{
			Load(obj, string.Format(CrewIconMiddlePath, imageId), onCompleted);
		}

		public static void LoadCrewIconLarge(GameObject obj, int imageId, Action<Sprite> onCompleted)
		{
			Load(obj, string.Format(CrewIconLargePath, imageId), onCompleted);
		}

		public static void LoadPartsIconSmall(GameObject obj, int imageId, Action<Sprite> onCompleted)
		{
			Load(obj, string.Format(PartsIconSmallPath, imageId), onCompleted);
		}

		public static void LoadPartsIconMiddle(GameObject obj, int imageId, Action<Sprite> onCompleted)
		{
			Load(obj, string.Format(PartsIconMiddlePath, imageId), onCompleted);
		}

		public static void LoadPartsIconLarge(GameObject obj, int imageId, Action<Sprite> onCompleted)
		{
			Load(obj, string.Format(PartsIconLargePath, imageId), onCompleted);
		}

		public static void LoadProfileIcon(GameObject obj, int iconId, Action<Sprite> onCompleted)
		{
			Load(obj, string.Format(ProfileIconPath, iconId), onCompleted);
		}

		public static void LoadSkillIcon(GameObject obj, int skillId, Action<Sprite> onCompleted)
		{
			Load(obj, string.Format(SkillIconPath, skillId), onCompleted);
		}

		/// <summary>
		/// 読み込み済みのアイコンを破棄する
		/// </summary>
		public static void Release()
		{
			// Only the references are dropped; a load still running when this is called will add
			// its sprite again when it finishes.
			cache.Clear();
		}

		private static void Load(GameObject obj, string path, Action<Sprite> onCompleted)
		{
			Sprite sprite;
			// Unity's overloaded != treats a destroyed sprite as null, so such an entry counts as
			// a miss and the icon is fetched again.
			if (cache.TryGetValue(path, out sprite) && sprite != null)
			{
				onCompleted?.Invoke(sprite);
				return;
			}
			// A failed load leaves the icon as it is; the loader's retry handling reports it.
			AssetLoader.LoadAsObservable<Sprite>(path)
				.Subscribe(sp =>
				{
					// Two requests for the same path made before either finishes both fetch it;
					// the later result overwrites the entry.
					cache[path] = sp;
					onCompleted?.Invoke(sp);
				}, ex => { Debug.LogWarningFormat("Icon load failed: {0}", path); })
				.AddTo(obj);
		}
	}
}
