/*
 * Builds tab buttons from a prefab, pairs each with an optional page and switches the visible page
 * when a tab is clicked. Tabs must be created before OnStart, which lays out the buttons, selects
 * the starting tab and subscribes each button's click. Select lets a caller step in through
 * onPreChange, which gets the tab index, the page's T component and a continuation that performs
 * the switch. The selected field holds the active index and is -1 until a tab is chosen.
 */
using System;
using UnityEngine;
using UniRx;
using System.Collections.Generic;
using System.Linq;

namespace Marine.Menu
{
	public class TabManager : MonoBehaviour
	{
		[Serializable]
		public struct TabData
		{
			public TabButton	tabButton;
			public GameObject	page;
		}

		[SerializeField] private TabButton					tabButtonPreafab;
		[SerializeField] private Transform					tabButtonParent;
		[SerializeField] private float						spacing;
		[SerializeField] private List<TabData> 				tabDataList = new List<TabData>();
		
		/// <summary>
		/// Starting at -1 means the first ChangePage has no previous page to hide.
		/// </summary>
		private int selected = -1;
		
		public void CreateNormalTab( int index, string text )
		{
			var data = tabDataList[index];
			data.tabButton = Instantiate( tabButtonPreafab, tabButtonParent, false );		
			data.tabButton.InitNormal( text );
			// TabData is a struct, so the list hands out a copy that must be written back for the
			// new button to be kept.
			tabDataList[index] = data;
		}

		public void CreateNormalTab( GameObject page, string text )
		{
			var data = new TabManager.TabData();
			data.tabButton = Instantiate( tabButtonPreafab, tabButtonParent, false );
			data.page = page;
			data.tabButton.InitNormal( text );
			tabDataList.Add( data );
		}

		public void CreateNormalTab( GameObject page, Sprite image )
		{
			var data = new TabManager.TabData();
			data.tabButton = Instantiate( tabButtonPreafab, tabButtonParent, false );
			data.page = page;
			data.tabButton.InitNormal( image );
			tabDataList.Add( data );
		}

		public void CreateCountryTab( GameObject page, int countryId )
		{
			var data = new TabManager.TabData();
			data.tabButton = Instantiate( tabButtonPreafab, tabButtonParent, false );
			data.page = page;
			data.tabButton.InitCountry( countryId );
			tabDataList.Add( data );
		}

		public void OnStart<T>( int select, Action<int,T,Action> onPreChange ) where T : MonoBehaviour
		{
			LayoutTab();
			for( int i = 0; i < tabDataList.Count; i++ )
			{
				var data = tabDataList[i];
				var idx = i;
				if( i == select )
				{
					// The starting tab is selected with a null onPreChange, so the callback is not
					// called for it.
					Select<T>( idx, null );
				}
				else
				{
					// Tabs without a page are left without a cover here.
					if( data.page != null )
					{
						data.page.SetActive( false );
						data.tabButton.SetCover( true );
					}
				}

				// idx is copied per iteration so each lambda keeps its own index. Later clicks
				// pass onPreChange, so every change made by clicking goes through it.
				data.tabButton.Button.OnClickAsObservableWithTime( 0.5f ).Subscribe( _ => Select( idx, onPreChange ) );
			}
		}

		public void Select<T>( int id, Action<int,T,Action> onPreChange ) where T : MonoBehaviour
		{
			// Clicking the tab that is already active does nothing.
			if( id == selected ) return;

			var data = tabDataList[id];

			if( onPreChange != null )
			{
				T page = null;
				if( data.page != null )
				{
					page = data.page.GetComponent<T>();
				}
				// The page switches only if the callback invokes the continuation, so the callback
				// can delay or cancel the change.
				onPreChange( id, page, () => { ChangePage( id ); } );
			}
			else
			{
				ChangePage( id );
			}
		}

		private void ChangePage( int id )
		{
			// The check is repeated because the continuation may run later, after the selection
			// has changed.
			if( id == selected ) return;

			var nowData = tabDataList[id];

			if( selected >= 0 )
			{
				var lastData = tabDataList[selected];
				if( lastData.page != null )
				{
					lastData.page.SetActive( false );
				}
				lastData.tabButton.SetCover( true );
			}

			if( nowData.page != null )
			{
				nowData.page.SetActive( true );
			}
			nowData.tabButton.SetCover( false );

			selected = id;
			ChangeTabPriority();
		}

		private void LayoutTab()
		{
			for( int i = 0; i < tabDataList.Count; i++ )
			{
				if( tabDataList[i].tabButton != null )
				{
					var rect = tabDataList[i].tabButton.GetComponent<RectTransform>();
					// Buttons sit left to right at spacing times their index; for example, a
					// spacing of 120 puts tab 2 at x=240.
					rect.anchoredPosition = new Vector2( spacing * i, 0 );
				}
			}
		}

		private void ChangeTabPriority()
		{
			for( var i = 0; i < tabDataList.Count; ++i )
			{
				if( i != selected )
				{
					// With 3 tabs and tab 1 selected, the calls leave the sibling order 2, 0, 1.
					// Earlier tabs draw over later ones, and the selected tab draws on top of all.
					tabDataList[i].tabButton.transform.SetSiblingIndex( tabDataList.Count - i - 1 );
				}
				else
				{
					tabDataList[i].tabButton.transform.SetSiblingIndex( tabDataList.Count - 1 );
				}
			}
		}

		public void SetBadge( int id, bool isSet )
		{
			tabDataList[id].tabButton.SetBadge( isSet );
		}

		public void SetBadgeNum( int id, int num )
		{
			// A count of 0 hides the badge, but the number is still written to it.
			tabDataList[id].tabButton.SetBadge( num != 0 );
			tabDataList[id].tabButton.SetNumberOnBadge( num );
		}

		public void SetBadgeText( int id, string text )
		{
			tabDataList[id].tabButton.SetTextOnBadge( text );
		}

		public void SetText( int id, string text )
		{
			tabDataList[id].tabButton.SetText( text );
		}

		public T[] GetComponentsInPage<T>() where T : MonoBehaviour
		{
			// Gives one entry per tab in list order, with null for a page that has no T component.
			return tabDataList.Select( x => x.page.GetComponent<T>() ).ToArray();
		}
	}
}
