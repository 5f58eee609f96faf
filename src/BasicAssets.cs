/*
 * Holds the game's shared resource assets and looks them up by id. Array lookups first pass the id
 * through CheckLengthAndCap, so any id below 1 or past the end falls back to entry 1. Skills go
 * through a dictionary instead, which Initialize must fill from skillResources before GetSkill
 * finds anything.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Marine
{
	/// <summary>
	/// 基本アセット一式まとめたやつ(assetください)
	/// </summary>
	public class BasicAssets : ScriptableObject
	{
		[SerializeField]
		private Font font;
		public Font MainFont { get { return font; } }

		[SerializeField]
		private ShipResource shipResource;
		public ShipResource Ship { get { return shipResource; } }

		[SerializeField]
		private CrewResource crewResource;
		public CrewResource Crew { get { return crewResource; } }

		[SerializeField]
		private PartsResource partsResource;
		public PartsResource Parts { get { return partsResource; } }

		[SerializeField]
		private ItemIconResource[] itemIconResources;
		public int ItemIconCount
		{
			get { return itemIconResources.Length; }
		}

		[SerializeField]
		private CountryResource[] countryResources;
		public int CountryCount
		{
			get { return countryResources.Length; }
		}

		[SerializeField]
		private FormationResource[] formationResources;
		public int FormationCount
		{
			get { return formationResources.Length; }
		}
		[SerializeField]
		private SkillResource[] skillResources;

		[SerializeField]
		private GradeResource[] gradeResources;

		/// <summary>
		/// Filled only by Initialize; until it runs, GetSkill returns null for every id.
		/// </summary>
		private Dictionary<int, SkillResource> skillDictionary = new Dictionary<int, SkillResource>();

		[SerializeField]
		private string[] loginAssets;

		public string[] LoginAssets {

			get
			{
				return this.loginAssets;
			}
			set
			{
				this.loginAssets = value;
			}
		}

		public void Initialize()
		{
			// Clearing first lets Initialize run again without Add throwing on ids already
			// present; duplicate ids within skillResources still throw.
			this.skillDictionary.Clear();
			foreach (var skillRes in this.skillResources)
			{
				this.skillDictionary.Add(skillRes.Id, skillRes);
			}
		}

		public ItemIconData GetItemIcon(int type, long id)
		{
			CheckLengthAndCap(this.itemIconResources, ref type);
			var res = this.itemIconResources[type].Get(id);
			// Get returns null for an id at or past its data length, so that case falls back to
			// icon 1 of type 1.
			if (res == null)
			{
				res = itemIconResources[1].Get(1);
			}
			return res;
		}

		public CountryResource GetCountryResource(int countryId)
		{
			CheckLengthAndCap(this.countryResources, ref countryId);
			return this.countryResources[countryId];
		}

		public FormationResource GetFormation(int id)
		{
			CheckLengthAndCap(this.formationResources, ref id);
			return this.formationResources[id];
		}

		public SkillResource GetSkill(int id)
		{
			SkillResource result = null;
			if (!this.skillDictionary.TryGetValue(id, out result))
			{
				// Missing ids resolve to skill 1001; if 1001 itself is absent the result is null.
				this.skillDictionary.TryGetValue(1001, out result);
			}
			return result;
		}

		public GradeResource GetGrade(int id)
		{
			CheckLengthAndCap(this.gradeResources, ref id);
			return this.gradeResources[id];
		}

		/// <summary>
		/// idが範囲外の場合1(デフォルトデータ)に変更します
		/// </summary>
		public void CheckLengthAndCap<T>(T[] array, ref int id)
		{
			// Index 0 is never reached through these getters. For example, id 0 or id 5 on a
			// five-element array both become 1, while 4 stays 4.
			if (id < 1 || array.Length <= id)
			{
				id = 1;
			}
		}
	}
}
