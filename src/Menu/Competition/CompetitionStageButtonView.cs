/*
 * Stage button view that reuses the area stage button view unchanged.
 */
using Marine.Menu.Stage.Area;
using UnityEngine;

namespace Marine.Menu.Competition {
    public class CompetitionStageButtonView : AreaStageButtonView {
    }
}
