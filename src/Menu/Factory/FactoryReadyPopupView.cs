/*
 * Holds the ready popup's serialized widgets, which FactoryReadyPopupPresenter reaches through the
 * properties, and formats counts, colors and the countdown. When the countdown ends it also
 * disables the OK button, so later clicks reach the presenter's completed branch.
 */
using System;
using VELBEVEX.Text;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Factory
{
	public class FactoryReadyPopupView : MonoBehaviour
	{
		[System.Serializable]
		public struct Item
		{
			public Image Icon;
			public Text Num;
		}


		[SerializeField]
		private Text headerText;

		[SerializeField]
		private CommonButton okButton;

		[SerializeField]
		private Button closeButton;

		[SerializeField]
		private Image materialIcon;

		[SerializeField]
		private Text needMaterialNum;

		[SerializeField]
		private Text playerMaterialNum;

		
		[SerializeField]
		private Item needShortcutItem;
		
		[SerializeField]
		private Item myShortcutItem;
		
		
		[SerializeField]
		private Text targetText;

		[SerializeField]
		private Text askText;

		[SerializeField]
		private Text shortcutItemType;
		
		[SerializeField]
		private Text factoryTime;


		public Text HeaderText{ get{ return headerText; } }
		public CommonButton OkButton{ get{ return okButton; } }
		public Button CloseButton{ get{ return closeButton; } }
		public Text TargetText{ get{ return targetText; } }
		public Text AskText{ get{ return askText; } }
		public Text ShortcutItemType{ get{ return shortcutItemType; } }

		public void SetMaterialData( ItemModel needItem, int num )
		{
			materialIcon.sprite = needItem.Icon;

			playerMaterialNum.text = num.ToString();
			needMaterialNum.text = needItem.Quantity.ToString();
			
			// Only a shortfall changes the color. Otherwise playerMaterialNum keeps its current
			// color.
			if( num < needItem.Quantity )
			{
				playerMaterialNum.color = MenuConfig.LowColor;
			}
		}


		public void SetNeedShortcutItem( ItemModel need, ItemModel my )
		{
			needShortcutItem.Icon.sprite = need.Icon;
			needShortcutItem.Num.text = need.Quantity.ToString();
			// High color when the owned quantity reaches the need, low color otherwise.
			needShortcutItem.Num.color = my.Quantity >= need.Quantity ? MenuConfig.HighColor : MenuConfig.LowColor;
		}

		public void SetMyShortcutItem( ItemModel model )
		{
			myShortcutItem.Icon.sprite = model.Icon;
			myShortcutItem.Num.text = model.Quantity.ToString();
		}
		

		public void SetFactoryTime( long targetTime, Action onCompleted )
		{
			// Without a factoryTime label, no countdown runs and onCompleted is never called.
			if ( factoryTime != null )
			{
				// timeで更新する値
				this.UpdateAsObservable()
					.Select(_ => SingletonClass<TimeManager>.Instance.GetTimeToTargetTime(targetTime))
					.TakeWhile(x => x.TotalSeconds > 0)
					.Subscribe(
						span =>
						{
							// Each frame shows the remaining span as hours, minutes and seconds;
							// 3725 seconds reads 01:02:05.
							factoryTime.text = string.Format( "{0:00}:{1:00}:{2:00}", span.Hours, span.Minutes, span.Seconds );
						},
						() =>
						{
							// TakeWhile ends the stream on the first frame with no time left, so
							// this runs once: the label reads zero, OK is disabled and the caller
							// is told.
							factoryTime.text = "00:00:00";
							
							OkButton.Enable = false;
							onCompleted();
						} );
			}
		}
	}
}
