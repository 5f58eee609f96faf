/*
 * Fills a login bonus popup. It draws the login-day count as digit sprites cloned from a template,
 * then shows the current reward and, if given, the next reward in two Icon slots. Ship, crew and
 * parts rewards get a new middle icon under the slot's icon layer. Other rewards reuse the slot's
 * ItemIcon with a quantity. SetCloseEvent wires the close action separately.
 */
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.LoginBonus
{
	public class LoginBonusGetPopup : PopupPresenterBase
	{
		[SerializeField] private GameObject				number;
		[SerializeField] private Sprite[]				numSprites;
		[SerializeField] private Icon					current;
		[SerializeField] private Icon					next;
		[SerializeField] private Button					closeButton;
		[SerializeField] private ShipIconMiddle			shipIcon;
		[SerializeField] private CrewIconMiddle			crewIcon;
		[SerializeField] private PartsIconMiddle		partsIcon;

		/// <summary>
		/// Every field is a reference, so the copy passed into SetIcon still acts on the same scene
		/// objects.
		/// </summary>
		[System.Serializable]
		public struct Icon
		{
			public GameObject		iconArea;
			public GameObject		itemArea;
			public Transform		iconLayer;
			public ItemIcon			item;
		}

		public void Init(LoginBonusItemModel currentModel, LoginBonusItemModel nextModel, int day)
		{
			SetLoginDays(day);
			SetIcon(current, currentModel);

			if (nextModel != null)
			{
				SetIcon(next, nextModel);
			}
		}

		public void Init(ItemModel currentModel, ItemModel nextModel, int day)
		{
			SetLoginDays(day);
			SetIcon(current, currentModel);

			if (nextModel != null)
			{
				SetIcon(next, nextModel);
			}
		}
		
		public void SetCloseEvent(System.Action onClose)
		{
			// Each call adds another subscription, so calling it twice runs both handlers on one
			// click.
			closeButton.OnClickAsObservableWithTime().Subscribe(_ => onClose());
		}
		
		private void SetIcon(Icon icon, LoginBonusItemModel model)
		{
			switch ((ItemType)model.Type)
			{
				case ItemType.Ship	:
				case ItemType.Crew	:
				case ItemType.Parts	:
					icon.itemArea.SetActive(false);
					icon.iconArea.SetActive(true);
					break;
				
				default:
					icon.itemArea.SetActive(true);
					icon.iconArea.SetActive(false);
					break;
			}
				
			switch ((ItemType)model.Type)
			{
				case ItemType.Ship		:
					var shipIconInstance = Instantiate(shipIcon, icon.iconLayer);
					shipIconInstance.Init(model.ship, IconMiddleBase.DetailButtonMode.LongPress);
					break;
				case ItemType.Crew		:
					var crewIconInstance = Instantiate(crewIcon, icon.iconLayer);
					crewIconInstance.Init(model.crew, IconMiddleBase.DetailButtonMode.LongPress);
					break;
				case ItemType.Parts		:
					var partsIconInstance = Instantiate(partsIcon,  icon.iconLayer);
					partsIconInstance.Init(model.parts, IconMiddleBase.DetailButtonMode.LongPress);
					break;
				default:
					icon.item.Init(model, true);
					icon.item.SetQuantity(model.Quantity);
					break;
			}
		}
	
		private void SetIcon(Icon icon, ItemModel model)
		{
			icon.itemArea.SetActive(true);
			icon.iconArea.SetActive(false);
			icon.item.Init(model, true);
			icon.item.SetQuantity(model.Quantity);
		}

		public void SetLoginDays(int day)
		{
			// Digits come out least significant first: for day 23 the loop clones a 3, then a 2.
			// Day 0 creates no digits at all.
			for (; day != 0; day /= 10)
			{
				var val = day % 10;
				var num = Instantiate(number, number.transform.parent, false);
				num.GetComponentInChildren<Image>().sprite = numSprites[val];
				// Putting each clone at sibling index 1 pushes earlier clones to the right, so 23
				// reads as 2 then 3.
				num.transform.SetSiblingIndex(1);	
			}
			
			// The template only serves as the source for clones and is hidden once all digits
			// exist.
			number.gameObject.SetActive(false);
		}
	}
}
