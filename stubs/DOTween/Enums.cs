// Stand-in for DOTween's enums (DG.Tweening): easing kinds, rotation modes and update kinds.
namespace DG.Tweening
{
	/// <summary>Easing of a tween; the values keep DOTween's order so serialized fields read the same.</summary>
	public enum Ease
	{
		Unset,
		Linear,
		InSine,
		OutSine,
		InOutSine,
		InQuad,
		OutQuad,
		InOutQuad,
		InCubic,
		OutCubic,
		InOutCubic,
		InQuart,
		OutQuart,
		InOutQuart,
		InQuint,
		OutQuint,
		InOutQuint,
		InExpo,
		OutExpo,
		InOutExpo,
		InCirc,
		OutCirc,
		InOutCirc,
		InElastic,
		OutElastic,
		InOutElastic,
		InBack,
		OutBack,
		InOutBack,
		InBounce,
		OutBounce,
		InOutBounce,
	}

	public enum RotateMode
	{
		/// <summary>To the end rotation the shortest way, no axis turning more than 180 degrees.</summary>
		Fast = 0,
		/// <summary>Adds the given angles around the local axes.</summary>
		LocalAxisAdd = 3,
	}

	/// <summary>Tweens move in the frame's Update.</summary>
	public enum UpdateType
	{
		Normal,
	}
}
