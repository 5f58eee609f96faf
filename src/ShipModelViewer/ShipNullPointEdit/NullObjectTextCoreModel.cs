/*
 * Per-label visibility flags, initially ten false entries; the text presenter replaces the whole
 * array on Rebuild.
 */
namespace Marine.ShipModelViewer.ShipNullPointEdit
{ 
    public class NullObjectTextCoreModel
    {
        // 表示しているか
        private bool[] isShow = new bool[10];

        // 表示しているか
        public bool[] IsShow
        {
            get { return isShow; }
            set { isShow = value; }
        }
    }
}
