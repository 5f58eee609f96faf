/*
 * Lists the VIP reward rows in a scroll view, highlights the player's rank, and scrolls to that
 * row one frame later.
 */
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.LoginBonus
{
	public class LoginBonusVIPPopup : PopupPresenterBase
	{
		[SerializeField] private LoginBonusVIPItem item;
		[SerializeField] private ScrollRect scroll;
		[SerializeField] private Button closeButton;
		private LoginBonusVIPItem[] items;
		
		public void Init(LoginBonusVIPModel model, System.Action onClose)
		{
			items			= new LoginBonusVIPItem[model.Ranks.Length];
			// The serialized row is reused as the first entry, so the model needs at least one
			// rank.
			items[0]        = item;

			for (var i = 1; i < model.Ranks.Length; i++)
			{
				items[i] = Instantiate(item, scroll.content, false); 
			}

			for (var i = 0; i < model.Ranks.Length; i++)
			{
				var data = model.Ranks[i];
				if (data.Rank != 0)
				{
					items[i].Initialize(data, true);
					items[i].SetHighLight(data.Rank == model.VIPRank);
				}
				else
				{
					Destroy(items[i].gameObject);
				}
			}

			// Destroy takes effect at the end of the frame, so waiting one frame keeps the
			// destroyed rows out of childCount.
			scroll.DelayFrame(1).Subscribe(_ => SetScrollPos(model.VIPRank - 1));
			
			closeButton.OnClickAsObservableWithTime().Subscribe(_ => onClose());
		}

		private void SetScrollPos(int target)
		{
			var childCount = scroll.content.childCount;
			var viewHeight = scroll.viewport.GetComponent<RectTransform>().rect.height;
			// Rows are taken as 105 tall with 10 spacing and 2 padding. For example, 5 rows in a
			// 300 view give 567 - 300 = 267 of scroll range.
			var scrollHeight = (float)(2 + (10 * (childCount - 1)) + (105 * childCount)) - viewHeight;
			var targetPos = (float)(2 + (115 * target));
			if (scrollHeight != 0)
			{
				// In that example, target 2 sits at 232, giving 1 - 232/267, about 0.13; a value
				// of 1 means the top.
				scroll.verticalNormalizedPosition = Mathf.Clamp01(1f - targetPos / scrollHeight);
			}
		}
	}
}
