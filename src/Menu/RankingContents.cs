/*
 * Base class for swipeable ranking contents. It holds the serialized swipe buttons and movable
 * layer, plus shared scroll state for subclasses. Every virtual method here is empty, so a
 * subclass acts only on the calls it overrides.
 */
namespace Marine.Menu
{
	using System;
	using UnityEngine;
	using UnityEngine.UI;
	using UniRx;

	public class RankingContents : MonoBehaviour
	{
		[Serializable]
		public struct SwipeTools
		{
			[SerializeField]
			private Button rightButton;

			[SerializeField]
			private Button leftButton;

			[SerializeField]
			private Button swipeArea;

			[SerializeField]
			private RectTransform movableLayer;

			public Button RightButton { get { return this.rightButton; } }

			public Button LeftButton { get { return this.leftButton; } }

			public Button SwipeArea { get { return this.swipeArea; } }

			public RectTransform MovableLayer { get { return movableLayer; } }
		}

		[SerializeField]
		protected SwipeTools Swipe;

		/// <summary>
		/// Target x position of the movable layer; subclasses shift it by pageWidth for each page
		/// moved.
		/// </summary>
		protected int currentPosX = 0;

		/// <summary>
		/// Horizontal distance between neighbouring pages, in local units.
		/// </summary>
		protected int pageWidth = 700;

		/// <summary>
		/// Subclasses keep this within 0..2, wrapping it at each end as pages turn.
		/// </summary>
		protected int currentMovableNo = 1;

		public virtual void Create(int no) { }

		public virtual void SetObserver() { }

		public virtual void SetRank(int myRank, int min, int max) { }

		public virtual void Reload(CompletedDelegate completedEvent) { }

		public virtual void SetButtonObserver(Action<int, Action> onPageChange, int defaultTabPage)
		{
		}

		public virtual void OnStart(int select, Action<int, Action> onPreChange)
		{
		}

		public virtual void ChangePage(int page, Action completedEvent)
		{
		}
	}
}
