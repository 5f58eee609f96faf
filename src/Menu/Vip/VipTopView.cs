/*
 * Fills one VIP rank page: the title, the list of actions the rank unlocks, the rank number and
 * frame sprites, the price, and a mark for ranks the player already holds. Which title template is
 * used depends on how the page's rank compares with the player's current VIP rank read from the
 * game model.
 */
using DG.Tweening;
using VELBEVEX.Text;
using Marine;
using Marine.Menu.Vip;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Unity.Linq;

namespace Marine.Menu.Vip
{
	public class VipTopView : MonoBehaviour {
		[SerializeField] private Text title;
		[SerializeField] private Text releaseAction;
		[SerializeField] private ScrollRect rankupScroll;
		[SerializeField] private Image vipRankNumber;
		[SerializeField] private Image vipRankFrame;
		[SerializeField] private Text releasePrice;
		[SerializeField] private Image isRelease;
		[SerializeField] private Button prevButton;
		[SerializeField] private Button nextButton;
		[SerializeField] private Button loginBonusButton;
		[SerializeField] private GameObject releaseNoneText;
		[SerializeField] private GameObject rankupNoneText;

		[SerializeField] private NumberImageData rankNumbers;
		[SerializeField] private VipFrameData rankFrames;

		public ScrollRect RankupScroll => this.rankupScroll;
		public Button NextButton => nextButton;
		public Button PrevButton => prevButton;
		public Button LoginBonusButton => loginBonusButton;

		public void SetData(VipModel.VipInfo info) {
			int currentRank = SingletonClass<Marine.GameModel>.Instance.PlayerModel.VipRank;

			if (info.Rank > currentRank) {
				this.title.text = string.Format(TextManager.Get(VELBEVEX.Text.Vip.NextTitle), info.Rank);
			}
			else if (info.Rank == currentRank)
			{
				// The current and previous templates get no arguments, so they must contain no
				// format placeholders.
				this.title.text = string.Format(TextManager.Get(VELBEVEX.Text.Vip.CurrentTitle), new object[0]);
			}
			else
			{
				this.title.text = string.Format(TextManager.Get(VELBEVEX.Text.Vip.PreviousTitle), new object[0]);
			}

			string actionString = string.Empty;
			for (int i = 0; i < info.ReleaseActionList.Count; i++) {
				var data = info.ReleaseActionList[i];
				string space = (i == 0) ? string.Empty : "\n";
				// Actions are joined one per line, new ones in green: actions A and new B give A,
				// a newline, then <color=#00FF00>B</color>.
				string colorTag = data.IsNew ? "{0}<color=#00FF00>{1}</color>" : "{0}{1}";

				actionString += string.Format(colorTag, space, data.Name);
			}
			this.releaseAction.text = actionString;
			// An empty list leaves the text empty and shows the no-release text instead.
			SetReleaseNoneText(info.ReleaseActionList.Count <= 0);
			this.vipRankNumber.sprite = rankNumbers.GetSprite(info.Rank);
			this.vipRankFrame.sprite = rankFrames.GetSprite(info.IconId);

			this.releasePrice.text = string.Format(TextManager.Get(VELBEVEX.Text.Vip.Price), info.ReleasePrice);
			// Shown when the player's rank is at or above this page's rank.
			this.isRelease.enabled = currentRank >= info.Rank;
		}

		public void SetReleaseNoneText(bool isShow)
		{
			releaseNoneText.SetActive(isShow);
		}

		public void SetRankupNoneText(bool isShow)
		{
			rankupNoneText.SetActive(isShow);
		}
	}
}
