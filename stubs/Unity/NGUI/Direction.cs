// Stand-in for NGUI's AnimationOrTween.Direction: which way UIPlayTween plays its tweens.
namespace AnimationOrTween
{
	public enum Direction { Reverse = -1, Toggle = 0, Forward = 1 }
}
