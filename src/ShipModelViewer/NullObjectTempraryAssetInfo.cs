/*
 * Copies a NullObjectAssetInfo's null data into a new array of equal length, storing each
 * element's Clone(), so the array itself is not shared with the source.
 */
using MsgPack.Serialization;

namespace Marine.ShipModelViewer
{
    public class NullObjectTempraryAssetInfo
    {
        public NullObjectTempraryAssetInfo(NullObjectAssetInfo data)
        {
            NullDataArray = new NullObjectData[data.NullDataArray.Length];
            for (int i = 0; i < NullDataArray.Length; i++)
            {
                NullDataArray[i] = data.NullDataArray[i].Clone();
            }
        }

        public NullObjectData[] NullDataArray { get; private set; }
    }

}
