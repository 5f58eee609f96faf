/*
 * Crew-specific large icon view; all its fields and setters come from IconLargeBaseView.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu
{
    public class CrewIconLargeView : IconLargeBaseView
    { 
    }
}
