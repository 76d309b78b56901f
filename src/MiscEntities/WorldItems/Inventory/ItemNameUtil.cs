/*
 * Maps an item and a count to its display label from the language strings. Gold rings, silver
 * coins, rubies, ghost fragments and mushrooms get the count in front of a plural string when the
 * count is above 1; the other items ignore the count. Items with no case, such as BabeGhostItem
 * and NULL, throw NotImplementedException.
 */
using System;
using LanguageJK;

namespace JumpKing.MiscEntities.WorldItems.Inventory
{
    static class ItemNameUtil
    {
        public static string GetItemLabel(Items p_item, int p_count)
        {
            switch (p_item)
            {
                case Items.Crown:
                    return language.ITEMNAMEUTIL_CROWN;
                case Items.CrownNBP:
                    return language.ITEMNAMEUTIL_MAGIC_CROWN;
                case Items.GoldRing:
                    // A count of 3 gives "3 " followed by the plural string. Counts of 1, 0 or
                    // less give the singular name with no number.
                    if (p_count > 1)
                        return p_count + " " + language.ITEMNAMEUTIL_GOLD_RING_PLURAL;

                    return language.ITEMNAMEUTIL_GOLD_RING;
                case Items.Silver:
                    if (p_count > 1)
                        return p_count + " " + language.ITEMNAMEUTIL_SILVER_COIN_PLURAL;

                    return language.ITEMNAMEUTIL_SILVER_COIN;
                case Items.SnakeRing:
                    return language.ITEMNAMEUTIL_SNAKERING;
                case Items.Shoes:
                    return language.ITEMNAMEUTIL_SHOES;
                case Items.GiantBoots:
                    return language.ITEMNAMEUTIL_GIANT_BOOTS;
                case Items.Cap:
                    return language.ITEMNAMEUTIL_CAP;
                case Items.Ruby:
                    if (p_count > 1)
                        return p_count + " " + language.ITEMNAMEUTIL_BLOOD_RED_STONE_PLURAL;

                    return language.ITEMNAMEUTIL_BLOOD_RED_STONE;
                case Items.GnomeHat:
                    return language.ITEMNAMEUTIL_SCHOLARS_HAT;
                case Items.Tunic:
                    return language.ITEMNAMEUTIL_TUNIC;
                case Items.YellowShoes:
                    return language.ITEMNAMEUTIL_YELLOW_SHOES;
                case Items.CrownOwl:
                    return language.ITEMNAMEUTIL_GOLDEN_CAP;
                case Items.CapeOwl:
                    return language.ITEMNAMEUTIL_KINGS_CAPE;
                case Items.GhostFragment:
                    if (p_count > 1)
                        return p_count + " " + language.ITEMNAMEUTIL_GHOST_FRAGMENTS;

                    return language.ITEMNAMEUTIL_GHOST_FRAGMENT;
                case Items.Shroom:
                    if (p_count > 1)
                        return p_count + " " + language.ITEMNAMEUTIL_SHROOMS;

                    return language.ITEMNAMEUTIL_SHROOM;
                case Items.BugNote:
                    return language.ITEMNAMEUTIL_BUG_NOTE;
               default:
                    // InventoryButton draws and measures its label through this method, so a
                    // button for an item with no case here throws.
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Count 2 with name "ring" gives "2 rings"; counts of 1 or less return the name alone.
        /// </summary>
        static string GetBasicPlural(string p_name, int p_count)
        {
            if (p_count <= 1)
                return p_name;

            return p_count + " " + p_name + "s";
        }
    }
}
