/*
 * Shows the ship or part a build produced. Each Init spawns a copy of the serialized mini icon,
 * initialises it with the model and hands it to the view to place. It then points the icon canvas
 * at a camera through SetCameraToCanvas. InitCommon only wires the close button to onClose.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Factory
{
    public class FactoryResultPopupPresenter : PopupPresenterBase
    {
        [SerializeField] private FactoryResultPopupView view;

        [SerializeField] private ShipIconMini shipIcon;
        [SerializeField] private PartsIconMini partsIcon;


        public void InitShip( ShipModel model, Action onClose )
        {
            InitCommon( onClose );
            
            ShipIconMini icon = Instantiate( shipIcon );
            icon.Init( model );

            view.SetShip( model, icon );
            
            SetCameraToCanvas( view.IconCanvas );
        }

        public void InitParts( PartsModel model, Action onClose )
        {
            InitCommon( onClose );
            
            PartsIconMini icon = Instantiate( partsIcon );
            icon.Init( model );

            view.SetParts( model, icon );
            
            SetCameraToCanvas( view.IconCanvas );
        }

        public void InitCommon( Action onClose )
        {
            view.CloseButton.OnClickAsObservableWithTime( 0.5f ).Subscribe( _ => onClose() );
        }
    }
}
