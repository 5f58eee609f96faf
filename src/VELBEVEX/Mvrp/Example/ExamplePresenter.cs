/*
 * Presenter linking ExampleModel's HP to ExampleView: model changes are written into the input
 * field, finished numeric edits and the up button write back to the model, and the load button
 * instantiates a prefab copy.
 */
using System;
using UnityEngine;
using UniRx;
using UniRx.Triggers;

namespace VELBEVEX.Mvrp.Example
{
    public class ExamplePresenter : MonoBehaviour
    {
        [SerializeField]
        private ExampleView view = null;

        [SerializeField]
        private GameObject packTest = null;

        void Start()
        {
            // ReactiveProperty pushes its current value on subscribe, so the field shows the HP at
            // once; writing back an equal value from the field raises no new update.
            ExampleModel.Instance.HpReadctiveProperty.Subscribe(x =>
            {
                view.HpTextField.text = x.ToString();
            }).AddTo(this);

            // Non-numeric text is skipped, so the stream stays open and later edits are still read.
            view.HpTextField.OnEndEditAsObservable().Where(text => int.TryParse(text, out _)).Select(int.Parse).Subscribe(x =>
            {
                ExampleModel.Instance.HpReadctiveProperty.Value = x;
            }, ex =>
            {
                Debug.Log(ex);
            });

            view.HpUpButton.OnClickAsObservable().Subscribe(_ =>
            {
                // Raises HP by 10, e.g. 5 becomes 15, and the model subscription then shows "15"
                // in the field.
                ExampleModel.Instance.HpReadctiveProperty.Value += 10;
            });

            view.LoadButton.OnClickAsObservable().Subscribe(_ =>
            {
                CreatePackTest();
            });
        }

        private void CreatePackTest()
        {
            // Each click adds another copy of the prefab as a child of this presenter's transform.
            Instantiate(packTest, transform);
        }
    }
}
