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
		Fast,
		/// <summary>To the end angles as given, turning beyond 360 degrees if they say so.</summary>
		FastBeyond360,
		/// <summary>Adds the given angles around the world axes.</summary>
		WorldAxisAdd,
		/// <summary>Adds the given angles around the local axes.</summary>
		LocalAxisAdd,
	}

	public enum UpdateType
	{
		Normal,
		Late,
		Fixed,
		Manual,
	}
}
