/*
 * Stores each merchant's state under its name, in a list of name/state pairs inside the save file.
 * Lookups scan the list linearly. A missing name yields a default state and leaves the list
 * unchanged, while a set either overwrites the matching pair or appends a new one.
 */
using JumpKing.MiscEntities.Merchant;
using System;
using System.Collections.Generic;

namespace JumpKing.SaveThread.SaveComponents
{
    [Serializable]
    public struct MerchantSaves : ISaveable<MerchantSaves>
    {
        [Serializable]
        public struct MerchantPair
        {
            public string name;
            public MerchantState state;
        }

        public List<MerchantPair> merchant_pairs;

        public MerchantState GetMerchant(string p_name)
        {
            foreach (MerchantPair pair in merchant_pairs)
            {
                if (pair.name == p_name)
                {
                    // The first match wins; SetMerchant appends only when no pair already has the
                    // name.
                    return pair.state;
                }
            }

            // The default is returned but not stored, so an unknown name stays absent until
            // SetMerchant is called.
            return new MerchantState().GetDefault();
        }

        public void SetMerchant(string p_name, MerchantState p_state)
        {
            for (int i = 0; i < merchant_pairs.Count; i++)
            {
                MerchantPair pair = merchant_pairs[i];

                if (pair.name == p_name)
                {
                    pair.state = p_state;
                    // MerchantPair is a struct, so the indexer returned a copy; the copy must be
                    // stored back or the change is lost.
                    merchant_pairs[i] = pair;
                    return;
                }
            }

            // The list must already exist; GetDefault provides an empty one.
            merchant_pairs.Add(new MerchantPair
            {
                name = p_name,
                state = p_state
            });
        }

        public MerchantSaves GetDefault()
        {
            return new MerchantSaves
            {
                merchant_pairs = new List<MerchantPair>()
            };
        }
    }
}
