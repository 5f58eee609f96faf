// Stand-in for UniRx's FrameCountType: which part of the frame a frame-counted operator counts in.
namespace UniRx
{
    public enum FrameCountType
    {
        Update,
        FixedUpdate,
        EndOfFrame,
    }
}
