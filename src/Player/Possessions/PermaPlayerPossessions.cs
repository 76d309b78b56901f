/*
 * Saveable record of crown, shoes and gold count. GetDefault gives nothing owned and zero gold,
 * the same values as an all-default struct.
 */
using JumpKing.SaveThread;
using System;

namespace JumpKing.Player.Possessions
{
    [Serializable]
    public struct PermaPlayerPossessions : ISaveable<PermaPlayerPossessions>
    {
        public bool crown;
        public bool shoes;
        public int gold;

        public PermaPlayerPossessions GetDefault()
        {
            return new PermaPlayerPossessions()
            {
                crown = false,
                shoes = false,
                gold = 0
            };
        }
    }
}
