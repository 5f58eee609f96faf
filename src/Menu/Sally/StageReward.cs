/*
 * Shows a reward model as an item icon with its quantity.
 */
using UnityEngine;

namespace Marine.Menu.Sally {
    public class StageReward :ItemIcon{

        public void Initialize(RewardModel model) {
            Init(model, true);
            SetQuantity(model.Quantity);
        }
    }
}
