/*
 * Records whether the game has been completed; a fresh default has game_completed set to false.
 */
using System;
namespace JumpKing.SaveThread
{
    [Serializable]
    public struct PermaStats : ISaveable<PermaStats>
    {
        public bool game_completed;

        public PermaStats GetDefault()
        {
            return new PermaStats()
            {
                game_completed = false
            };
        }
    }
}
