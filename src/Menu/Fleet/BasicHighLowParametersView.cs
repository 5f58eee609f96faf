/*
 * Holds the serialized stat widgets that the presenter addresses by index, in the order the header
 * lists.
 */
using UnityEngine;

namespace Marine.Menu.Fleet
{
    public class BasicHighLowParametersView : MonoBehaviour
    {

        [Header("0.HP, 1.FirePower, 2.Torpedo, 3.Armor, 4.Speed, 5.Accuracy, (op)6.Total")]
        [SerializeField] HighLowNumber[] parameters;
        public HighLowNumber[] Parameters { get { return this.parameters; } }
    }

}
