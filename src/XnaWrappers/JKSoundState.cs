/*
 * Playback state that a wrapped sound reports through IJKSound.State.
 */
namespace JumpKing.XnaWrappers
{
	public enum JKSoundState
	{
		//Easy workaround to have it not conflict with the XNA namespace
		Playing,
		Paused,
		Stopped
	}
}
