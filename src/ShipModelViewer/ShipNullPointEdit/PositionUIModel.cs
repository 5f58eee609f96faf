/*
 * Holds the three copied field texts as strings, so the presenter pastes them back verbatim
 * without parsing.
 */
namespace Marine.ShipModelViewer.ShipNullPointEdit
{
    public class PositionUIModel
    {
        public string ClipBoardX { get; set; }

        public string ClipBoardY { get; set; }

        public string ClipBoardZ { get; set; }

    }
}
