/*
 * Base class for enhancement views that exposes the serialized target status panel, select button
 * and common presenter so derived views share them.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Marine
{
	namespace Menu
	{
		namespace Enhance
		{
			public class EnhanceViewBase : MonoBehaviour
			{
				[SerializeField]
				private EnhanceTargetStatusPresenter targetStatus;
				[SerializeField]
				private Button selectButton;
				[SerializeField]
				private EnhanceCommonPresenter common;

				public EnhanceTargetStatusPresenter TargetStatus { get { return targetStatus; } }
				public Button SelectButton { get { return selectButton; } }
				public EnhanceCommonPresenter Common { get { return common; } }
			}
		}
	}
}
