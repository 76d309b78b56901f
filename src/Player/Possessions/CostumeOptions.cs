/*
 * Saveable pair of costume toggles for crown and shoes. GetDefault returns both switched on,
 * ignoring the instance it is called on.
 */
using JumpKing.SaveThread;
using System;

namespace JumpKing.Player.Possessions
{
    [Serializable]
    public struct CostumeOptions : ISaveable<CostumeOptions>
    {
        public bool use_crown;
        public bool use_shoes;

        public CostumeOptions GetDefault()
        {
            return new CostumeOptions()
            {
                use_crown = true,
                use_shoes = true,
            };
        }
    }
}
