/*
 * Declares mission categories and the link targets a mission can jump to.
 */
namespace Marine.Menu.Achievement
{
    public enum MissionType
    {
        Achievement,
        Task,
        SpecialTask
    }

    public enum TransitionLinkType
    {
        /// <summary>
        /// Values follow position from 0, so Profile is 16.
        /// </summary>
        None, 
        SallyTop,
        Story,
        Tree,
        Event,
        PvP,
        HomePort,
        Town,
        Enhance,
        FleetEdit,
        Employment,
        Expedition,
        FleetTop,
        NormalStory,
        HardStory,
        VeryHardStory,
        Profile  //追加禁止
    }
}
