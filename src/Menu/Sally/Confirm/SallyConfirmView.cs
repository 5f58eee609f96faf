/*
 * Holds the sortie screen's UI references for the presenter: the buttons it subscribes to, the
 * anchors it builds widgets under, and the fleet number and food texts it writes through
 * SetFleetNo and SetFood.
 */
namespace Marine.Menu.Sally.Confirm
{
    using UnityEngine;
    using UnityEngine.UI;

	public class SallyConfirmView : MonoBehaviour
	{
		[SerializeField]
		private CommonButton sallyButton = null;
		[SerializeField]
		private Button editButton = null;
		[SerializeField]
		private RectTransform rationBase = null;
		[SerializeField]
		private RectTransform formationBase = null;
		[SerializeField]
		private Text fleetName = null;
		[SerializeField]
		private RectTransform skillBase = null;
        [SerializeField]
        private RectTransform capabilityBase = null;

		[SerializeField]
		private Text maxFood = null;
		[SerializeField]
		private Text needFood = null;
		[SerializeField]
		private Color needColor = default(Color);
        [SerializeField]
        private Shadow textShadow;

		public CommonButton SallyButton { get { return this.sallyButton; } }
		public Button EditButton { get { return this.editButton; } }
		public RectTransform RationBase { get { return this.rationBase; } }
		public RectTransform FormationBase { get { return this.formationBase; } }
        public RectTransform CapabilityBase { get { return this.capabilityBase; } }
        public RectTransform SkillBase { get { return this.skillBase; } }

        public void SetFleetNo(int no)
        {
            this.fleetName.text = string.Format("{0}", no);
        }

		/// <summary>
		/// Need is shown as a deduction, with a minus sign when positive, and turns red with a
		/// shadow when it exceeds stock. Example: need 30 and quantity 20 give a red "-30" over
		/// "20"; need 0 shows "0" in needColor.
		/// </summary>
		public void SetFood(int need, int quantity)
		{
			this.needFood.color = (need > quantity ? Color.red : this.needColor);
			this.textShadow.enabled = (need > quantity);

            var sign = need > 0 ? "-" : string.Empty;
            this.needFood.text = string.Format("{0}{1}", sign, need);
			this.maxFood.text = string.Format("{0}", quantity);
		}
	}
}
