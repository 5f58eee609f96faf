/*
 * Holds the serialized references of the factory screen. Presenters reach the scroll list,
 * buttons, info panel, material board and sort controls through read-only properties, and setters
 * cover the header, dock name, time and empty-list text.
 */
namespace Marine.Menu.Factory
{
	using UnityEngine;
	using UnityEngine.UI;

	public class FactoryBaseView : MonoBehaviour
	{
		[SerializeField] ScrollRect scroll;
		[SerializeField] Text headerText;
		[SerializeField] Transform selectedTargetParent;
		[SerializeField] FactoryButtons factoryButtons;
		[SerializeField] FactoryInfo factoryInfo;
		[SerializeField] FactoryStatus status;
		[SerializeField] MaterialBoardMini material;
		[SerializeField] SortButtonStatus sortStatus;
		[SerializeField] Text dockNameLabel;
		[SerializeField] Text emptyText;

		public ScrollRect Scroll { get { return scroll; } }
		public Transform SelectedTargetParent { get { return selectedTargetParent; } }
		public FactoryButtons FactoryButtons { get { return factoryButtons; } }
		public FactoryInfo FactoryInfo { get { return factoryInfo; } }
		public FactoryStatus Status { get { return status; } }
		public MaterialBoardMini Material { get { return material; } }
		public SortButtonStatus SortStatus { get { return sortStatus; } }

		public void SetHeaderText(string text)
		{
			this.headerText.text = text;
		}

		/// <summary>
		/// FactoryModelManager.GetFactoryTime turns the seconds into display text before it goes to
		/// the info panel.
		/// </summary>
		public void SetFactoryTime(int seconds)
		{
			this.FactoryInfo.SetTime(FactoryModelManager.GetFactoryTime(seconds));
		}

		public void SetDockLabel(string label)
		{
			this.dockNameLabel.text = label;
		}

		/// <summary>
		/// Shows the empty-list message when isEmpty is true and hides it otherwise.
		/// </summary>
		public void SetEmptyText(bool isEmpty)
		{
			emptyText.gameObject.SetActive(isEmpty);
		}
	}
}
