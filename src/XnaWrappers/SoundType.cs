/*
 * Category of a sound: music, effects or ambience.
 */
namespace JumpKing.XnaWrappers
{
	public enum SoundType
	{
		Music,
		SFX,

		// Other: Useful for when a sound should be of interest for something, but not caught by SFX or Music
		Ambience,
	};
}
