/*
 * Shows the current events as a horizontal carousel of cards with page dots, moved by dragging or
 * by the left and right buttons, together with a stamina display and recover button. OnInitialize
 * builds the cards and, one frame later, jumps to the previously selected event. OnLoadCompleted
 * then wires the drag and button input. Position is kept in currentPosX, a multiple of swipeWidth,
 * and in swipeIndex. Every move tweens the layer to currentPosX, and swipeIndex changes only when
 * that tween completes.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using DG.Tweening;
using System.Linq;
using VELBEVEX.Text;
using System;
using System.Collections.Generic;
using Marine.Menu.Popup;

namespace Marine.Menu.Sally
{
	public class EventSelectPresenter : MonoBehaviour
	{
		[SerializeField] EventSelectView view;
		[SerializeField] StaminaRecoverPopupPresenter staminaRecoverPrefab;
		[SerializeField] SelectStaminaTicketsPopupPresenter selectStaminaTicketsPopupPrefab;
		[SerializeField] EventSelectButton eventButtonPrefab;
		[SerializeField] PageNationIcon pageNationPrefab;
		[SerializeField] SwipeTools swipe;
		[SerializeField] EventDispatcher evTrigger;
		/// <summary>
		/// Serializable group of the carousel controls, so they appear together in the inspector.
		/// </summary>
		[Serializable]
		public struct SwipeTools
		{
			[SerializeField] CommonButton rightButton;
			[SerializeField] CommonButton leftButton;
			[SerializeField] Button swipeArea;
			[SerializeField] RectTransform movableLayer;
			public CommonButton RightButton { get { return rightButton; } }
			public CommonButton LeftButton { get { return leftButton; } }
			public Button SwipeArea { get { return swipeArea; } }
			public RectTransform MovableLayer { get { return movableLayer; } }
		}

		/// <summary>
		/// Distance between neighbouring cards in local units; card i is placed at swipeWidth * i,
		/// and the layer moves by this step.
		/// </summary>
		int swipeWidth = 666;
		int currentPosX;
		int swipeIndex;
		List<EventSelectButton> eventButtons = new List<EventSelectButton>();
		List<PageNationIcon> pageNations = new List<PageNationIcon>();
		StaminaModel staminaModel;
		bool isLoading;

		/// <summary>
		/// Scale given to a card that is exactly one step from the centre.
		/// </summary>
		float minScale = 0.88f;

		public void OnAwake()
		{

		}

		public void OnInitialize(Action onComplete)
		{
			staminaModel = SingletonClass<GameModel>.Instance.PlayerModel.GetStaminaModel(StaminaType.Story);
			view.StaminaView.SetFuel(staminaModel);
			staminaModel.CurrentValueAsObservable.Subscribe(stamina =>
			{

			}).AddTo(this);
			// Opens a recovery popup unless stamina is already at its recovery maximum; in that
			// case a message popup is shown instead.
			view.StaminaView.RecoverButton.OnClickAsObservableWithTime().Subscribe(_ =>
			{
				if (!staminaModel.IsMaxRecovery)
				{
					ShowStaminaPopup(false);
					return;
				}
				PopupWindowManager.Open(TextManager.Get(VELBEVEX.Text.Sally.SupplyOil), TextManager.Get(VELBEVEX.Text.Sally.OverOil), null);
			});

			CreateEventButton(onComplete);
		}

		public void OnLoadCompleted()
		{
			evTrigger.StartDrag = SwipeStart;
			evTrigger.EndDrag = SwipeEnd;

			// Right moves to the next card: the target shifts left by one step, and Adsorb(true,
			// true) increments swipeIndex when the tween ends. Taps on a disabled button are
			// filtered out.
			swipe.RightButton.Button().OnClickAsObservableWithTime().Where(_ => swipe.RightButton.Enable).Subscribe(x =>
			{
				currentPosX -= swipeWidth;

				Adsorb(true, true);
			});

			swipe.LeftButton.Button().OnClickAsObservableWithTime().Where(_ => swipe.LeftButton.Enable).Subscribe(x =>
			{
				currentPosX += swipeWidth;
				Adsorb(false, true);
			});
		}

		/// <summary>
		/// While the pointer is held, positions are collected in groups of three frames. The layer
		/// moves by the x change from the first to the last position of each group, and the stream
		/// ends at the first mouse-up.
		/// </summary>
		void SwipeStart()
		{
			if (!swipe.SwipeArea.enabled) return;

			var positionStream = Observable.EveryUpdate().Select(pos => Input.mousePosition);

			var endFrameStream = Observable.EveryUpdate().Where(_ => Input.GetMouseButtonUp(0)).First();

			positionStream.Buffer(3)
				.TakeUntil(endFrameStream)
				.Subscribe(diff =>
			{
				var moveX = diff[diff.Count - 1].x - diff[0].x;
				var pos = swipe.MovableLayer.localPosition;
				pos.x += moveX;
				swipe.MovableLayer.localPosition = pos;
				SetSwipeAnimation();
			});
		}

		/// <summary>
		/// A drag farther than one sixth of swipeWidth (666 / 6 = 111 units) from the resting
		/// position changes the page; otherwise the layer tweens back. Example: resting at -666 and
		/// released at -540 is 126 to the right, so the target becomes 0 and the index goes back
		/// one. The first and last cards block movement past the ends.
		/// </summary>
		void SwipeEnd()
		{
			if (!swipe.SwipeArea.enabled) return;

			bool isLeft = true;
			bool isNextReport = false;

			if(swipeIndex > 0)
			{
				if (currentPosX + swipeWidth / 6 < swipe.MovableLayer.localPosition.x)
				{
					currentPosX += swipeWidth;
					isLeft = false;
					isNextReport = true;
				}
			}

			if(!isNextReport && swipeIndex < eventButtons.Count - 1)
			{
				if (currentPosX - swipeWidth / 6 > swipe.MovableLayer.localPosition.x)
				{
					currentPosX -= swipeWidth;
					isLeft = true;
					isNextReport = true;

				}
			}

			Adsorb(isLeft, isNextReport);
		}
		/// <summary>
		/// Tweens the layer to currentPosX over 0.3 seconds, or with zero duration, and refreshes
		/// card scale and fade on each update. isLeft means the index increases, and the index
		/// changes only on completion and only when isNextReport is true.
		/// </summary>
		void Adsorb(bool isLeft,bool isNextReport,bool isInstantly = false)
		{
			float dur = isInstantly ? 0f : 0.3f;

			DOTween.To(() => swipe.MovableLayer.localPosition, x => swipe.MovableLayer.localPosition = x, new Vector3(currentPosX, swipe.MovableLayer.localPosition.y, 0f), dur).OnUpdate(() => {
				SetSwipeAnimation();

			}).OnComplete(() => {
				SetSwipeAnimation();
				OnMove(isLeft, isNextReport);
			});
		}

		void OnMove(bool isLeft,bool isNextReport)
		{
			if(isNextReport)
			{
				if (isLeft)
				{
					swipeIndex++;
				}
				else
				{
					swipeIndex--;
				}
				SetButton();
			}
		}

		/// <summary>
		/// Enables an arrow only where a neighbouring card exists, and makes only the centred card
		/// and its page dot active.
		/// </summary>
		void SetButton()
		{
			swipe.LeftButton.Enable = swipeIndex > 0;
			swipe.RightButton.Enable = swipeIndex < eventButtons.Count - 1;

			for (int i = 0; i < pageNations.Count; i++)
			{
				pageNations[i].IsOn = (i == swipeIndex);
				eventButtons[i].Enable = (i == swipeIndex);
			}
		}

		/// <summary>
		/// Each card's distance from the view centre goes through MathfUtils.Map with the range
		/// 0..swipeWidth, giving alpha from 1 toward 0 and scale from 1 toward minScale.
		/// </summary>
		public void SetSwipeAnimation()
		{
			var scrollPos = -swipe.MovableLayer.anchoredPosition.x;

			for (int i = 0; i < eventButtons.Count; i++)
			{
				var pos = Mathf.Abs(scrollPos - swipeWidth * i);

				var toAlpha = MathfUtils.Map(pos, 0f, swipeWidth, 1f, 0f);
				var toScale = MathfUtils.Map(pos, 0f, swipeWidth, 1f, minScale);

				eventButtons[i].View.SetAlpha(toAlpha);
				eventButtons[i].SetScale(toScale);
			}
		}

		/// <summary>
		/// Jumps to card no without animation. currentPosX is decreased rather than assigned, so it
		/// relies on Clear having reset it to 0.
		/// </summary>
		void SetInitPosition(int no)
		{
			swipeIndex = no;
			currentPosX -= swipeWidth * swipeIndex;

			Adsorb(false, false, true);
		}

		/// <summary>
		/// Offers stamina tickets when either usable item with id 1 or id 2 is held in a positive
		/// quantity; otherwise it opens the ingot-based recovery popup.
		/// </summary>
		void ShowStaminaPopup(bool isAutomatically = true)
		{
			StaminaModel staminaModel = SingletonClass<GameModel>.Instance.PlayerModel.GetStaminaModel(StaminaType.Story);


			ItemModel sl_s = SingletonClass<ItemManager>.Instance.GetItemModel(ItemType.Usable, 1);
			ItemModel sl_l = SingletonClass<ItemManager>.Instance.GetItemModel(ItemType.Usable, 2);

			ItemModel ingot = SingletonClass<ItemManager>.Instance.GetItemModel(ImportantItem.IngotTotal);

			bool haveTicket = (sl_s != null && sl_s.Quantity > 0) || (sl_l != null && sl_l.Quantity > 0);

			if(haveTicket)
			{
				SelectStaminaTicketsPopupPresenter.Create(selectStaminaTicketsPopupPrefab, sl_s, sl_l, staminaModel,isAutomatically);
				return;
			}

			StaminaRecoverPopupPresenter.Create(staminaRecoverPrefab, ingot, StaminaType.Story,isAutomatically);
		}

		/// <summary>
		/// Rebuilds every card and page dot from the event list, placing card i at swipeWidth * i.
		/// The remaining work waits one Update frame. Only on the first build (onComplete given)
		/// does the view jump to the selected event, and only if that event still exists. Arrows
		/// and the active card are refreshed last.
		/// </summary>
		void CreateEventButton(Action onComplete = null)
		{
			Clear();
			var eventList = SingletonClass<EventModelManager>.Instance.EventList.Values.ToArray();

			for (int i = 0; i < eventList.Length; i++)
			{
				var button = Instantiate(eventButtonPrefab, view.ButtonBase, false);
				button.SetData(eventList[i]);
				eventButtons.Add(button);
				button.transform.localPosition = new Vector2(swipeWidth * i, 0);
				button.ReLoad = () => {
					Reload();
				};

				var pag = Instantiate(pageNationPrefab, view.FooterBase, false);
				pag.IsOn = false;
				pageNations.Add(pag);
			}

			Observable.TimerFrame(1, FrameCountType.Update).Subscribe(_ =>
			{
				SetSwipeAnimation();
				if (onComplete != null)
				{
					if( SingletonClass<EventModelManager>.Instance.ExistEvent(SingletonClass<EventModelManager>.Instance.SelectedEventId))
					{
						var eventIndex = eventList.Select((item, index) => new { index, item }).Where(item => item.item.Id == SingletonClass<EventModelManager>.Instance.SelectedEventId).Select(item => item.index).FirstOrDefault();
						SetInitPosition(eventIndex);
						onComplete();
					}
					else
					{
						onComplete();
                    }
					
				}
				SetButton();
				return;
			});
		}

		/// <summary>
		/// Ignores new requests while a load is running. On success the carousel is rebuilt at the
		/// first card; on failure the player is sent to the Home scene.
		/// </summary>
		void Reload()
		{
			if (isLoading) return;

			isLoading = true;

			SingletonClass<EventModelManager>.Instance.LoadEvent(() =>
			{
				isLoading = false;
				CreateEventButton();
				Adsorb(false, false, true);
			}, () =>
			{
				isLoading = false;
				SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("Home", null, null, false, TransitionType.Loading);
			});
		}

		/// <summary>
		/// Destroys the card and dot objects, which are created in pairs, and resets the position
		/// and index to the first card.
		/// </summary>
		void Clear()
		{
			for (int i = 0; i < eventButtons.Count; i++)
			{
				Destroy(eventButtons[i].gameObject);
				Destroy(pageNations[i].gameObject);
				eventButtons[i] = null;
				pageNations[i] = null;
			}

			eventButtons.Clear();
			pageNations.Clear();

			currentPosX = 0;
			swipeIndex = 0;
		}

		void OnDestroy()
		{
			Clear();
		}
	}
}
