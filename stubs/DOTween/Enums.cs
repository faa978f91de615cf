// Replacement for DOTween (DG.Tweening): the enums and the callback type the scripts in src/ name.
namespace DG.Tweening
{
	// A callback without arguments, as OnComplete takes it.
	public delegate void TweenCallback();

	// Easing curves: Linear is what src/ asks for; OutQuad is the default of tweens given no ease.
	// A few other usual curves are kept; they follow the common formulas.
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
		InOutCubic
	}

	// How a looping tween starts its next loop: from the start again, or back and forth.
	public enum LoopType
	{
		Restart,
		Yoyo
	}

	// Fast: turn to the given euler angles the shortest way. LocalAxisAdd: turn by the given
	// angles around the object's own axes.
	public enum RotateMode
	{
		Fast,
		LocalAxisAdd
	}

	// The path is followed in straight segments whatever the type.
	public enum PathType
	{
		Linear,
		CatmullRom
	}

	// Orientation along a path is not handled; the mode is accepted and ignored.
	public enum PathMode
	{
		Ignore,
		Full3D,
		TopDown2D,
		Sidescroller2D
	}
}
