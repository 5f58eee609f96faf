/*
 * Draws page indicator dots: CreatePager rebuilds them from a template, and SetSelectPager
 * highlights one of them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.UserProfile.ProfileIconChange
{
    public class PagerPresenter : MonoBehaviour
    {
        [SerializeField]
        private Image originPager;

        private List<Image> pagerList = new List<Image>();

        public void CreatePager(int pageNum)
        {
            // Old dots are destroyed before new ones are made, so calling CreatePager again
            // replaces the whole set.
            foreach(var pager in pagerList)
            {
                Destroy(pager.gameObject);
            }
            pagerList.Clear();
            for(int i = 0;i < pageNum; i++)
            {
                Image pager = Instantiate(originPager, transform, false);
                pagerList.Add(pager);
            }
        }

        public void SetSelectPager(int selectPage)
        {
            foreach(var pager in pagerList)
            {
                // The highlight is each dot's first child; selectPage must be between 0 and the
                // dot count minus one.
                pager.transform.GetChild(0).gameObject.SetActive(false);
            }
            pagerList[selectPage].transform.GetChild(0).gameObject.SetActive(true);
        }
    }
}
