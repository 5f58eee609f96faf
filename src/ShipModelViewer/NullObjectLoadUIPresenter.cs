/*
 * Lets the user pick a ship name in the shared selection window and loads its point asset from
 * Resources at "Ships/Null/" plus the name. It shows the asset's name, or a placeholder when there
 * is none. Only names whose asset loads can be selected; the chosen asset is stored in the model
 * and pushed to OnLoadAsObservable. SetNullObject is also called from outside to show a mesh's own
 * point data, and that path emits nothing.
 */
using UnityEngine;
using UniRx;

namespace Marine.ShipModelViewer
{
	/// <summary>
	/// 座標アセットを取得するUIのPresenter.
	/// </summary>
	public class NullObjectLoadUIPresenter : MonoBehaviour
	{
		private const string TextNothing = "なし";

		[SerializeField]
		private NullObjectLoadUIView view;

		/// <summary>
		/// モデル選択Windowのパーツの座標.
		/// </summary>
		[Header("モデル選択UI")]
		[SerializeField]
		private DataSelectWindowPresenter modelSelectWindow;

		private NullObjectLoadUIModel model = new NullObjectLoadUIModel();

		private Subject<NullObjectAssetInfo> onLoadSubject = new Subject<NullObjectAssetInfo>();

		/// <summary>
		/// 座標アセットの読み込みを行った時に流れるストリーム.
		/// </summary>
		/// <returns></returns>
		public System.IObservable<NullObjectAssetInfo> OnLoadAsObservable()
		{
			return onLoadSubject;
		}

		public void Initialize()
		{
			// 選択した艦の座標アセットをResourcesからロードする.
			System.Func<string, NullObjectAssetInfo> load = name => Resources.Load<NullObjectAssetInfo>("Ships/Null/" + name);
			// Validation loads each candidate once, and the chosen name is loaded again on
			// selection.
			view.Button.OnClickAsObservable().Subscribe(_ => modelSelectWindow.Open(name => load(name) != null, name =>
			{
				SetNullObject(load(name));
				// Emits after the model and text are updated, so subscribers receive the same
				// value the model holds.
				onLoadSubject.OnNext(model.NullObjectAssetInfo);
			}));
		}

		/// <summary>
		/// 座標情報を指定する.
		/// </summary>
		/// <param name="nullObject"></param>
		public void SetNullObject(NullObjectAssetInfo nullObject)
		{
			model.NullObjectAssetInfo = nullObject;

			if (model.NullObjectAssetInfo == null)
			{
				view.NameText.text = TextNothing;
			}
			else
			{
				view.NameText.text = nullObject.name;
			}
		}

		/// <summary>
		/// 座標読み込むボタンを操作可能にする.
		/// </summary>
		public void SetButtonActive(bool active)
		{
			view.Button.interactable = active;
		}
	}
}
