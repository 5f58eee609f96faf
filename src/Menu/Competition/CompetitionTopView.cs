/*
 * Holds the competition top screen's serialized UI references and exposes the containers and
 * widgets the presenter fills. It maps a CompetitionModel's state onto the OK button, the result
 * area and the success or failure marks.
 */
using VELBEVEX.Text;
using UnityEngine;
using UnityEngine.UI;
using Marine.Menu.Sally;

namespace Marine.Menu.Competition
{
	/// <summary>
	/// 攻城戦トップの表示
	/// </summary>
	public class CompetitionTopView : MonoBehaviour
	{
		[SerializeField] private CommonButton okButton = null;
		[SerializeField] private StageStaminaView staminaView = null;
		[SerializeField] private RectTransform scroll = null;
		[SerializeField] private Text title = null;
		[SerializeField] private RestTimeView restTime = null;
		[SerializeField] private Text restHp = null;
		[SerializeField] private BasicBar hpBar = null;
		[SerializeField] private RawImage banner = null;
		[SerializeField] private GameObject resultArea = null;
		[SerializeField] private GameObject successMark = null;
		[SerializeField] private GameObject failMark = null;
		[SerializeField] private RectTransform rewardBase = null;
		[SerializeField] private RectTransform contributionRewardBase = null;

		[SerializeField] private RectTransform contributionPointBase = null;

		public CommonButton OkButton
		{
			get { return okButton; }
		}

		public StageStaminaView StaminaView
		{
			get { return staminaView; }
		}

		public RectTransform Scroll
		{
			get { return scroll; }
		}

		public RawImage Banner
		{
			get { return banner; }
		}

		/// <summary>
		/// 報酬エリア
		/// </summary>
		public RectTransform RewardBase
		{
			get { return rewardBase; }
		}

		/// <summary>
		/// 貢献エリア
		/// </summary>
		public RectTransform ContributionRewardBase
		{
			get { return contributionRewardBase; }
		}

		public RectTransform ContributionPointBase
		{
			get { return contributionPointBase; }
		}

		public RestTimeView RestTime
		{
			get { return restTime; }
		}

		/// <summary>
		/// タイトルの設定
		/// </summary>
		/// <param name="str"></param>
		public void SetTitle(string str)
		{
			title.text = str;
		}

		public void SetHp(int no, int maxHp)
		{
			// When maxHp is 0, the current value is used as the maximum; for example, no 5 with
			// maxHp 0 draws a full bar of 5 out of 5.
			int value = maxHp == 0 ? no : maxHp;
			restHp.text = no.ToString();
			hpBar.SetBar(no, value);
		}

		public void SetView(CompetitionModel model)
		{
			// OK is enabled only for an Open stage that is not yet destroyed. The result area
			// shows for NotOpen, and for Open once destroyed. A state outside these four cases
			// leaves both as they were.
			switch (model.State)
			{
				case CompetitionModel.StageState.NeverOpened:
					
					okButton.Enable = false;
					resultArea.SetActive(false);
					break;
				case CompetitionModel.StageState.Open:
					okButton.Enable = !model.IsDestroy;
					resultArea.SetActive(model.IsDestroy);
					break;
				case CompetitionModel.StageState.NotOpen:
					okButton.Enable = false;
					resultArea.SetActive(true);
					break;
				case CompetitionModel.StageState.IsAggregating:
					okButton.Enable = false;
					resultArea.SetActive(false);
					break;
			}

			// The marks follow IsDestroy in every state, even when the result area is hidden.
			successMark.SetActive(model.IsDestroy);
			failMark.SetActive(!model.IsDestroy);
		}
	}
}
