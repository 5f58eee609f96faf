/*
 * Crew-specific middle icon view with no members beyond IconMiddleBaseView.
 */
using UnityEngine;

namespace Marine.Menu
{
    public class CrewIconMiddleView : IconMiddleBaseView
    {
       
    }
}
