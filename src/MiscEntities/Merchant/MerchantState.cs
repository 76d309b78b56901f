/*
 * Saved merchant progress: whether the introduction happened, whether the shoes were sold, and the
 * gold price. GetDefault gives both flags false and required_gold -1.
 */
using EntityComponent;
using EntityComponent.BT;
using JumpKing.Level;
using JumpKing.MiscEntities.Merchant.Lines;
using JumpKing.MiscEntities.OldMan;
using JumpKing.SaveThread;
using Microsoft.Xna.Framework;
using System;

namespace JumpKing.MiscEntities.Merchant
{
    [Serializable]
    public struct MerchantState : ISaveable<MerchantState>
    {
        public bool has_introduced;
        public bool sold_shoes;

        public int required_gold;

        public MerchantState GetDefault()
        {
            MerchantState res = new MerchantState
            {
                has_introduced = false,
                sold_shoes = false,
                required_gold = -1,
            };

            return res;
        }
    }
}
