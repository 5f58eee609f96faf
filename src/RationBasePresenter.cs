/*
 * Fills the ration picker with every master ration not already in another slot, then writes the
 * chosen ration into the slot being edited. The scene manager calls OnAwake, OnInitialize and
 * OnLoadCompleted in turn. OnInitialize builds the list, and OnLoadCompleted wires the release
 * button. Picking or releasing a ration updates SallyModelManager, then moves to the scene chosen
 * by GotoNextScene, which subclasses may override.
 */
using System.Collections.Generic;
using UniRx;
using VELBEVEX.Text;
using UnityEngine;

namespace Marine
{
	namespace Menu
	{
		namespace Sally
		{
			namespace Ration
			{
                // UIの処理はこっちに追加する
				public class RationBasePresenter : MonoBehaviour
				{
                    [SerializeField]
                    protected RationView view;

                    [SerializeField]
                    protected RationItemDetailButton buttonPrefab;

                    protected ScrollAssistant<RationItemDetailButton> scroll = new ScrollAssistant<RationItemDetailButton>();
                    /// <summary>
                    /// The number of rations shown, passed to the empty-list indicator.
                    /// </summary>
                    private int sortedNum;

                    public void OnAwake()
                    {
                    }

                    public void OnInitialize()
                    {
                        CreateButtons();
                    }

                    public virtual void OnLoadCompleted()
                    {
                        // Releasing stores id 0, the value EmptyRationId starts with, into the
                        // slot being edited, then leaves the screen.
                        view.ReleaseButton.OnClickAsObservableWithTime(0.5f)
                            .Subscribe(x =>
                            {
                                SallyModelManager.Instance.SetEditingRationId(0);
                                SallyModelManager.Instance.SetCurrentRation();
                                GotoNextScene();
                            });
                    }

                    public virtual void GotoNextScene()
                    {
                        MenuManager.Instance.ChangeScene("SallyConfirm");
                    }

                    public void CreateButtons()
                    {
                        var ids = new List<int>();
                        // Collects the ids held in the other slots. A slot whose id equals the one
                        // being edited is left out, so that ration stays selectable: slots [2, 5,
                        // 0] while editing 5 exclude 2 and the empty id.
                        for (int i = 0; i < 3; i++)
                        {
                           if(SallyModelManager.Instance.RationIds[i].Value != SallyModelManager.Instance.EditingRationId)
                            {
                                ids.Add(SallyModelManager.Instance.RationIds[i].Value);
                            }
                        }
                        var rationModels = SallyModelManager.Instance.GetUniqueRationList(ids.ToArray());
                        sortedNum = rationModels.Length;
                        scroll.Init(view.Scroll, buttonPrefab, true);
                        // Each row's click writes its id into the edited slot and leaves the
                        // screen, the same path the release button takes.
                        scroll.Load(rationModels.Length, (item, index) =>
                        {
                            var model = rationModels[index];
                            item.SetData(model);
                            item.SetEnable(true);
                            item.SetObserver(() => 
                            {
                                SallyModelManager.Instance.SetEditingRationId(item.RationId);
                                SallyModelManager.Instance.SetCurrentRation();
                                GotoNextScene();
                            });
                        });

                        view.NoValidItem.SetEnable(sortedNum);
                    }

                    private void OnDestroy()
                    {
                        scroll.Clear();
                    }
                }
			}
		}
	}
}
