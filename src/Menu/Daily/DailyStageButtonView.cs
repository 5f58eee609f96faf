/*
 * Adds nothing to AreaStageButtonView; daily buttons reuse its display.
 */
using Marine.Menu.Stage.Area;
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Daily
{
    public class DailyStageButtonView : AreaStageButtonView
    {

    }
}
