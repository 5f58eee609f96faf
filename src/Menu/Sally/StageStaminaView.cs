/*
 * Shows the fuel count and its recovery timer. It refreshes the display on each tick from the
 * model's CurrentRecoverTime stream.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Sally
{
	#region 座標やUI部品など自動づけするスクリプト
	public class StageStaminaView : MonoBehaviour
	{
		[SerializeField] private Text fuelCount;
		[SerializeField] private Text fuelTime;
		[SerializeField] private Button recoverButton;

		private System.IDisposable updateDisposable;


		public Button RecoverButton { get { return recoverButton; } }


		public void SetFuel( StaminaModel model )
		{
			if( model == null ) {
				return;
			}
			SetFuelCount( model );

			// The previous subscription is disposed first, so only the latest model updates these
			// texts.
			if( updateDisposable != null ) {
				updateDisposable.Dispose();
			}
			updateDisposable = model.CurrentRecoverTime.Subscribe(
				st => {
					SetFuelCount( model );
				},
				() => {
					SetFuelCount( model );
					updateDisposable = null;
				} );

			updateDisposable.AddTo( this );
		}

		public void SetFuelCount( StaminaModel model )
		{
			long seconds = model.RemainingTime.Value;
			// Values are padded to three digits, so 5 of 120 shows "005/120". At or above the
			// maximum, the current value is coloured and the timer is forced to 0.
			if( model.CurrentValue < model.MaxValue ) {
				fuelCount.text = string.Format( "{0:D3}/{1:D3}",
								model.CurrentValue,
								model.MaxValue );
			} else {
				fuelCount.text = string.Format( "<color={2}>{0:D3}</color>/{1:D3}",
								model.CurrentValue,
								model.MaxValue,
								MenuConfig.HighColorCode );
				seconds = 0;
			}
			// Minutes and two-digit seconds; 125 seconds shows "2:05".
			fuelTime.text = string.Format( "{0}:{1:D2}",
				seconds / 60,
				seconds % 60 );
		}
	}
	#endregion
}
