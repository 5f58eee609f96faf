namespace Marine {
	public class FlagShipSkillModel : SkillModel {
		// Represents the FlagShipSkillModel class constructor.
		public FlagShipSkillModel(int id) : base(id) {

		}

		// Represents the FlagShipSkillModel class constructor.
		public FlagShipSkillModel(SkillModel data) : base(data) {

		}

		// Gets the name of the skill.
		public override string Name {
			// An empty flagship slot shows its own "none" text instead of the generic DefaultName.
			get { return this.Id != EmptyId ? base.Name : VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.Common.FlagShipSkillNone); }
		}
	}
}
