/*
 * Read-only copy of one news entry taken from the network NewsData, with its banner wrapped in a
 * BannerModel. The properties are set once in the constructor and cannot be changed afterwards.
 */
using static VELBEVEX.Network.CommonHome;

namespace Marine.Menu
{
    public class NewsModel
    {
        public NewsModel(NewsData data)
        {
            this.Id = data.Id;
            this.Type = data.Type;
            this.Title = data.Title;
            this.Time = data.Time;
            this.IsPickup = data.IsPickup;
            this.Banner = new BannerModel(data.Banner);
        }

        public int Id { get; private set; }
        public int Type { get; private set; }
        public string Title { get; private set; }
        public long Time { get; private set; }
        public bool IsPickup { get; private set; }
        public BannerModel Banner { get; private set; }
    }
}
