/*
 * Serializable story flags: normal game completed, and NBP and ghost games started and completed.
 */
using System;

namespace JumpKing.SaveThread
{
	[Serializable]
	public enum StoryEventFlags
	{
		CompletedNormalGame,

		CompletedNBP, 
		StartedNBP,

		CompletedGhost,
		StartedGhost,
	}
}
