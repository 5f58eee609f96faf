/*
 * Point-reward contents that show three pages side by side on a movable layer and reuse them in a
 * ring as the player steps through ranks. The right and left buttons change rankId by one and
 * assign it to the page on the far side. That page is reloaded through the callback from
 * SetButtonObserver, then the layer tweens one page width and the page left behind moves to the
 * opposite end. SetRank must run before SetObserver, because the observer is set up with the
 * stored rank.
 */
namespace Marine.Menu
{
	using Marine.Menu.PvP;
	using System.Collections.Generic;
	using System.Linq;
	using UnityEngine;
	using UniRx;
	using DG.Tweening;
	using System;

	public class RewardPointContents : RankingContents
	{
		[SerializeField]
		private PvPPointPage pagePrefab = null;

		private int rankId;
		private int minRank;
		private int maxRank;

		private List<PvPPointPage> pages = new List<PvPPointPage>();

		private int currentPageId = 1;

		public override void Create(int no)
		{
			// Pages get ids 0..2 at x positions -pageWidth, 0 and pageWidth (-700, 0 and 700 with
			// the default width). The middle page, id 1, matches the starting currentPageId.
			for (int i = 0; i < 3; i++) {
				var page = CreatePage();
				page.SetId(i);
				page.transform.localPosition = new Vector2(pageWidth * (i - 1), 0);
				pages.Add(page);
			}
		}

		public override void SetObserver()
		{
			SetButtonObserver(ChangePage, rankId);
		}

		public override void SetRank(int myRank, int min, int max)
		{
			this.rankId = myRank;
			this.minRank = min;
			this.maxRank = max;
			// Only the page currently shown receives the rank here.
			pages[currentPageId].SetRank(rankId);
			SetButton();
		}

		private bool isLoading;

		private void Adsorb(bool isLeft, bool isNextReport = true)
		{
			// Tweens the layer to currentPosX over 0.3 seconds; taps stay blocked until the tween
			// completes and clears isLoading.
			DOTween.To(
				() => { return Swipe.MovableLayer.localPosition; }
				, x => { Swipe.MovableLayer.localPosition = x; }
				, new Vector3(currentPosX, Swipe.MovableLayer.localPosition.y, 0),
        		0.3f
        	).OnComplete(() => {
					OnMove(isLeft, isNextReport);
					isLoading = false;
				}
        	);
		}

		private void OnMove(bool isLeft, bool isNextReport)
		{
			if (isNextReport) {
				// 別のページの更新を行う
				var pages = this.pages.Select(s => s.transform);
				// Trace of a right tap from the start: the layer moves to -700 and shows the page
				// at 700. The leftmost page, at -700, then moves by 3 × 700 to 1400, beyond the
				// visible page.
				var changeTarget = isLeft ? pages.OrderBy(t => t.localPosition.x).First() : pages.OrderBy(t => t.localPosition.x).Last();
				var localPos = changeTarget.localPosition;
				var value = isLeft ? pageWidth * this.pages.Count : -pageWidth * this.pages.Count;
				localPos.x += value;
				changeTarget.localPosition = localPos;
			}
		}

		public override void Reload(CompletedDelegate completedEvent)
		{
			pages[currentPageId].Reload(() => {
				completedEvent.Invoke();
			});
		}

		public override void SetButtonObserver(Action<int, Action> onPageChange, int defaultTabPage)
		{
			OnStart(defaultTabPage, (index, completed) => {
				// The lock is set once a tap passes the filter and is released only by the tween's
				// completion in Adsorb.
				isLoading = true;
				onPageChange.Invoke(index, () => {
					completed.Invoke();
				});
			});
		}

		public override void OnStart(int select, Action<int, Action> onPreChange)
		{
			var rightButton = Swipe.RightButton
				.OnClickAsObservableWithTime(0.1f)
                .Where(_ => !isLoading)
                .Subscribe(x => {
					// The rightmost page by x gets the higher rank and becomes current before the
					// reload; the layer moves only after the reload completes.
					rankId++;
					var pages = this.pages.OrderBy(t => t.transform.localPosition.x).ToArray();
					pages[2].SetRank(rankId);
					currentPageId = pages[2].Id;
					onPreChange.Invoke(select, () => {
						SetButton();
						// Steps down from 1 to 0, then wraps to 2.
						currentMovableNo--;
						if (currentMovableNo < 0) {
							currentMovableNo = 2;
						}
						// Shifting the layer left by one width brings the right-hand page into
						// view.
						currentPosX -= pageWidth;
						Adsorb(true);
					});
				});

			var leftButton = Swipe.LeftButton
				.OnClickAsObservableWithTime(0.1f)
				.Where(_ => !isLoading)
				.Subscribe(x => {
					// Mirror of the right button: the leftmost page receives the lower rank, and
					// the layer moves right after the reload.
					rankId--;
					var pages = this.pages.OrderBy(t => t.transform.localPosition.x).ToArray();
					pages[0].SetRank(rankId);
					currentPageId = pages[0].Id;
					onPreChange.Invoke(select, () => {
						SetButton();
						currentMovableNo++;
						if (currentMovableNo > 2) {
							currentMovableNo = 0;
						}
						currentPosX += pageWidth;
						Adsorb(false);
					});
				});
		}

		public override void ChangePage(int page, Action completedEvent)
		{
			Reload(() => {
				completedEvent.Invoke();
			});
		}

		private PvPPointPage CreatePage()
		{
			var item = Instantiate(pagePrefab, Swipe.MovableLayer, false);
			return item;
		}

		private void SetButton()
		{
			// Each button is shown only while another rank exists on its side; with min 1, max 10
			// and rank 1, only the right button is visible.
			Swipe.LeftButton.gameObject.SetActive(minRank < rankId);
			Swipe.RightButton.gameObject.SetActive(rankId < maxRank);
		}
	}
}
