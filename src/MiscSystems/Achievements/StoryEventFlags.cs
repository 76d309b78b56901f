/*
 * Serializable flags for completed story endings: normal game and NBP.
 */
using System;

namespace JumpKing.MiscSystems.Achievements
{
    [Serializable]
    public enum StoryEventFlags
    {
        CompletedNormalGame = 0,
        CompletedNBP = 1,
    }
}
