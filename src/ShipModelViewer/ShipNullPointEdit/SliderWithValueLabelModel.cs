/*
 * Holds the single slider value copied by the presenter. It starts at 0.
 */
namespace Marine.ShipModelViewer.ShipNullPointEdit
{
    public class SliderWithValueLabelModel
    {
        public float SliderClipboard { get; set; }
    }
}
