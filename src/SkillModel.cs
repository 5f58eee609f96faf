using static VELBEVEX.Network.Common;
using System;
using UnityEngine;

namespace Marine {
	/// <summary>
	/// The skill text is fetched once per constructor through Refresh, so Name and Description
	/// reflect the Id as it was when the model was built.
	/// </summary>
	public class SkillModel {
		public const int EmptyId = 0;

		private SkillResource skillResource;

		// Represents the SkillModel class constructor.
		public SkillModel() {
			// The parameterless constructor uses fixed values, so any model built this way always
			// shows skill 1001 at level 8.
			this.Id = 1001;
			this.Level = 8;
			this.TriggerRate = 100;
			this.MaxLevel = 10;
			this.Refresh();
		}

		// Represents the SkillModel class constructor.
		public SkillModel(int id) {
			// Only the Id is set here, so Level, MaxLevel and TriggerRate stay 0 and IsUnique
			// stays false.
			this.Id = id;
			this.Refresh();
		}

		// Represents the SkillModel class constructor.
		public SkillModel(ShipSkillData data) {
			this.Id = data.Id;
			this.Level = data.Level;
			this.MaxLevel = data.MaxLevel;
			this.TriggerRate = data.TriggerRate;
			this.IsUnique = data.IsUnique;
			this.Refresh();
		}

		// Represents the SkillModel class constructor.
		public SkillModel(ShipMasterData.SkillData data) {
			this.Id = data.Id;
			this.TriggerRate = data.TriggerRate;
			// Master data carries no current level, so a skill built from it always starts at
			// level 1.
			this.Level = 1;
			this.MaxLevel = data.MaxLevel;
			this.Refresh();
		}

		// Represents the SkillModel class constructor.
		public SkillModel(SkillModel data) {
			this.Id = data.Id;
			this.Level = data.Level;
			this.MaxLevel = data.MaxLevel;
			this.TriggerRate = data.TriggerRate;
			this.IsUnique = data.IsUnique;
			this.Refresh();
		}

		// Gets or sets the unique identifier for the skill.
		public int Id { get; private set; }

		// Gets or sets the level of the skill.
		public int Level { get; private set; }

		// Gets or sets the maximum level of the skill.
		public int MaxLevel { get; private set; }

		// Gets or sets the trigger rate of the skill.
		public int TriggerRate { get; private set; }

		// Gets or sets a value indicating whether the skill is unique.
		public bool IsUnique { get; private set; }

		// Gets the name of the skill.
		public virtual string Name {
			// An empty slot gets DefaultName without touching skillResource, which may not
			// describe a real skill for id 0.
			get { return this.Id != EmptyId ? this.skillResource.Name : DefaultName; }
		}

		// Gets the description of the skill.
		public string Description {
			// TriggerRate is divided by 10 in integer math before formatting, e.g. 155 shows as 15
			// and 100 shows as 10.
			get { return string.Format(this.skillResource.Description, this.TriggerRate / 10); }
		}

		// Gets a value indicating whether the skill is empty.
		public bool IsEmpty {
			get { return this.Id == EmptyId; }
		}

		// Gets the default name for the skill.
		public static string DefaultName {
			get { return VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.Common.SkillNone); }
		}

		// Refreshes the skill resource.
		private void Refresh() {
			this.skillResource = SingletonMonoBehaviour<GameManager>.Instance.BasicAssets.GetSkill(this.Id);
		}

		/// <summary>
		/// スキル画像を読み込む
		/// </summary>
		public void LoadIcon(GameObject obj, Action<Sprite> onCompleted) {
			if (this.Id != EmptyId) {
				IconLoader.LoadSkillIcon(obj, this.Id, onCompleted);
			} else {
				// An empty slot never loads an icon, but the callback still runs with a null
				// sprite so callers can clear the image.
				if (onCompleted != null) {
					onCompleted(null);
				}
			}
		}

		/// <summary>
		/// スキル情報を取得する
		/// </summary>
		public static SkillResource GetSkillResource(int id) {
			return SingletonMonoBehaviour<GameManager>.Instance.BasicAssets.GetSkill(id);
		}

		/// <summary>
		/// スキルが空のモデルを作成する
		/// </summary>
		public static SkillModel CreateSlotModel() {
			return new SkillModel(EmptyId);
		}
	}
}
