/*
 * Writes numbers, text and star counts into an EnhanceStatusView and keeps the number given for
 * each text slot in datas. Awake sizes datas to the view's text array, so the setters need Awake
 * to have run.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine
{
	namespace Menu
	{
		namespace Enhance
		{
			public class EnhanceStatusPresenter : MonoBehaviour
			{
				[SerializeField]
				private EnhanceStatusView view;

				private int[] datas;
				void Awake()
				{
					datas = new int[view.Texts.Length];
				}

				public void SetNumber(int index, int num)
				{
					// Unity's boolean test skips unassigned Text slots; index must still be within
					// the array.
					if (view.Texts[index])
					{
						view.Texts[index].text = num.ToString();
						datas[index] = num;
					}
				}
				public void SetText(int index, string text, int num)
				{
					if (view.Texts[index])
					{
						view.Texts[index].text = text;
						datas[index] = num;
					}
				}
				public void SetStars(int num, bool isPlus = false)
				{
					if (view.Stars == null) { return; }
					var images = view.Stars.GetComponentsInChildren<Image>(true);
					// Inactive children and the Stars object itself are included, so with num 3
					// and five images, images 0 to 2 are shown.
					for (int i = 0; i < images.Length; ++i)
					{
						images[i].gameObject.SetActive(i < num);
					}
					var text = view.Stars.GetComponentInChildren<Text>(true);
					if (text != null)
					{
						text.gameObject.SetActive(isPlus);
						text.GetComponent<HighLowNumber>().SetColorOnPaper(1);
					}
				}
			}
		}
	}
}
