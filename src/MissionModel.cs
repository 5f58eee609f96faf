/*
 * A read-only snapshot of one mission built from server MissionData. All properties except
 * RemainTimer have private setters, so updated progress arrives as new MissionModel instances
 * built from new data.
 */
namespace Marine
{
    using UniRx;
    using VELBEVEX.Network;

    public class MissionModel
    {
        /// <summary>
        /// MissionContentsView subscribes to this only as a redraw signal for its remaining-time
        /// label and does not read the TimeSpan value.
        /// </summary>
        private ReactiveProperty<System.TimeSpan> remainTimer = new ReactiveProperty<System.TimeSpan>();
        public MissionModel(CommonAchievement.MissionData data)
        {
            this.Id = data.Id;
            this.Name = data.Name;
            this.Description = data.Description;
            this.CurrentProgress = data.CurrentProgress;
            this.MaxProgress = data.MaxProgress;
            this.Reward = new ItemModel(data.Reward);
            this.LinkType = data.LinkType;
            this.LinkId = data.LinkId;
            this.EndTime = data.EndTime;
        }

        public int Id { get; private set; }
        public string Name { get; private set; }
        public string Description { get; private set; }
        public int CurrentProgress { get; private set; }
        public int MaxProgress { get; private set; }
        public ItemModel Reward { get; private set; }
        public int LinkType { get; private set; }
        public int LinkId { get; private set; }
        /// <summary>
        /// 0 means no deadline; other values are compared with the current time through
        /// TimeManager.
        /// </summary>
        public long EndTime { get; private set; }

        public ReactiveProperty<System.TimeSpan> RemainTimer { get { return this.remainTimer; }}
    }
}
