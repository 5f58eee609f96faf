/*
 * Writes the player panel texts. The duration and rank depend on whether PvP is open; when it is
 * closed, the panel shows a not-ready message and an empty rank. The Base properties expose the
 * anchor transforms under which the presenter places its spawned number displays.
 */
namespace Marine.Menu.PvP.Top
{
	using DG.Tweening;
	using VELBEVEX.Text;
	using UnityEngine;
	using UnityEngine.UI;

	/// <summary>
	/// PVPプレイヤー情報ビュー
	/// </summary>
	public class PvPPlayerInfoView : MonoBehaviour
	{
		[SerializeField]
		private Text duration = null;
		[SerializeField]
		private Text grade = null;

		[SerializeField]
		private Text ranking = null;

		[SerializeField]
		private Text winPoint = null;

		[SerializeField]
		private Text nextPoint = null;

		[SerializeField]
		private RectTransform winCountBase = null;

		[SerializeField]
		private RectTransform rankingPointBase = null;

		[SerializeField]
		private RectTransform rankingSymbolBase = null;

		[SerializeField]
		private PvPRankingNumberPresenter rankingNumber = null;

		[SerializeField]
		private HorizontalLayoutGroup rankingLayoutGroup = null;

		public RectTransform WinCountBase { get { return winCountBase; } }

		public RectTransform RankingPointBase { get { return rankingPointBase; } }

		public RectTransform RankingSymbolBase { get { return rankingSymbolBase; } }

		public void SetDuration(long startTime, long endTime)
		{
			// When PvP is closed, the start and end times are ignored.
			if (SingletonClass<PvPModelManager>.Instance.IsOpen) {
				this.duration.text = SingletonClass<TimeManager>.Instance.GetLongDetailDurationString(startTime, endTime);
			} else {
				this.duration.text = TextManager.Get(PvP.IsNotReady);
			}
		}

		public void SetRankingPoint(int grade, int no)
		{
			if (SingletonClass<PvPModelManager>.Instance.IsOpen) {
				this.grade.text = string.Format(TextManager.Get(PvP.PvPTopRankIs), grade);
				// The text box is resized to the formatted text's preferred size plus one unit in
				// each direction, so the label fits its contents.
				this.grade.rectTransform.sizeDelta = new Vector2(this.grade.preferredWidth + 1, this.grade.preferredHeight + 1);
				this.rankingNumber.Init(no);
			} else {
				this.grade.text = string.Empty;
				// When PvP is closed, the ranking number is reset to 0 rather than set to the
				// passed value.
				this.rankingNumber.Init(0);
			}
		}

		public void SetNextRewardCondition(int no)
		{
			// This text is written whether PvP is open or closed.
			this.nextPoint.text = string.Format(TextManager.Get(PvP.NextRankingPoint), no);
		}
	}
}
