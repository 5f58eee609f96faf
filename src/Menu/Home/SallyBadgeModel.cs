/*
 * Copies the three campaign titles from the home response's badge data into properties that are
 * set once in the constructor and never changed afterwards.
 */
namespace Marine.Menu.Home
{
    public class SallyBadgeModel
    {
        public string QuestCampaignTitle { get; private set; }
        public string TreeCampaignTitle { get; private set; }
        public string EventCampaignTitle { get; private set; }

        public SallyBadgeModel(VELBEVEX.Network.Home.ResponseBody.BasicData.BadgeInfoData data)
        {
            QuestCampaignTitle = data.QuestCampaignTitle;
            TreeCampaignTitle = data.TreeCampaignTitle;
            EventCampaignTitle = data.EventCampaignTitle;
        }
    }
}
