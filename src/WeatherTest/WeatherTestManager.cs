/*
 * Component with an empty Start method, so it adds no behaviour to its GameObject.
 */
using UnityEngine;

namespace Marine.WeatherTest
{
    public class WeatherTestManager : MonoBehaviour
    {
        private void Start()
        {
            
        }
    }
}
