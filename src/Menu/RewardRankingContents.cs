/*
 * Ranking-reward contents with the same three-page ring as the point contents. Here isMoving is
 * checked inside each button handler instead of in a stream filter, and clicks use a 0.5 second
 * interval. A tap sets the flag, changes rankId by one, sets that rank on the page at the far edge
 * and reloads it. The layer then tweens and the trailing page is moved to the other end.
 */
namespace Marine.Menu
{
	using Marine.Menu.PvP;
	using System.Collections.Generic;
	using System.Linq;
	using UnityEngine;
	using UniRx;
	using VELBEVEX.Text;
	using DG.Tweening;
	using System;

	public class RewardRankingContents : RankingContents
	{
		[SerializeField]
		private PvPRankingPage pagePrefab = null;

		private int rankId;
		private int minRank;
		private int maxRank;

		private List<PvPRankingPage> pages = new List<PvPRankingPage>();

		private int currentPageId = 1;

		/// <summary>
		/// Set by a button handler once its tap is accepted, and cleared when the slide tween
		/// completes.
		/// </summary>
		private bool isMoving;

		public override void Create(int no)
		{
			// Starting layout matches the point contents: ids 0..2 at x -700, 0 and 700 with the
			// default width, with the middle page current.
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
			// Only the visible page receives the rank; each side page gets its rank when a button
			// moves toward it.
			pages[currentPageId].SetRank(rankId);
			SetButton();
		}

		private void Adsorb(bool isLeft, bool isNextReport = true)
		{
			DOTween.To(
				() => { return Swipe.MovableLayer.localPosition; }
				, x => { Swipe.MovableLayer.localPosition = x; }
				, new Vector3(currentPosX, Swipe.MovableLayer.localPosition.y, 0),
        		0.3f
        	).OnComplete(() => {
					// Taps are ignored from the press until the slide ends.
					OnMove(isLeft, isNextReport);
					isMoving = false;
				}
        	);
		}

		private void OnMove(bool isLeft, bool isNextReport)
		{
			if (isNextReport) {
				// 別のページの更新を行う
				var pages = this.pages.Select(s => s.transform);
				// After a right slide (isLeft true), the leftmost page moves by pageWidth × 3, for
				// example from -700 to 1400, so it lies beyond the page now visible.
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
				onPageChange.Invoke(index, () => {
					completed.Invoke();
				});
			});
		}

		public override void OnStart(int select, Action<int, Action> onPreChange)
		{
			Swipe.RightButton
				.OnClickAsObservableWithTime(0.5f)
				.Subscribe(x => {
					// The flag is checked and set inside the handler, so any further tap during
					// the reload or slide is dropped.
					if (isMoving) {
						return;
					}
					isMoving = true;
					rankId++;
					var pages = this.pages.OrderBy(t => t.transform.localPosition.x).ToArray();
					// Sorting by x makes index 2 the rightmost page, the one the layer slides to.
					pages[2].SetRank(rankId);
					currentPageId = pages[2].Id;
					onPreChange.Invoke(select, () => {
						SetButton();
						// Steps down and wraps from 0 to 2.
						currentMovableNo--;
						if (currentMovableNo < 0) {
							currentMovableNo = 2;
						}
						currentPosX -= pageWidth;
						Adsorb(true);
					});
				});
			Swipe.LeftButton
				.OnClickAsObservableWithTime(0.5f)
				.Subscribe(x => {
					if (isMoving) {
						return;
					}
					isMoving = true;
					rankId--;
					var pages = this.pages.OrderBy(t => t.transform.localPosition.x).ToArray();
					// Index 0 is the leftmost page, the slide target for a lower rank.
					pages[0].SetRank(rankId);
					currentPageId = pages[0].Id;
					onPreChange.Invoke(select, () => {
						SetButton();
						currentMovableNo++;
						if (currentMovableNo > 2) {
							currentMovableNo = 0;
						}
						currentPosX += pageWidth;
						// Moving the layer right by one width shows the left page; OnMove then
						// moves the rightmost page to the far left.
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

		private PvPRankingPage CreatePage()
		{
			var item = Instantiate(pagePrefab, Swipe.MovableLayer, false);
			return item;
		}

		private void SetButton()
		{
			// The left button is shown only above minRank, and the right button only below
			// maxRank.
			Swipe.LeftButton.gameObject.SetActive(minRank < rankId);
			Swipe.RightButton.gameObject.SetActive(rankId < maxRank);
		}
	}
}
