/*
 * Serializable list of item counts kept in the save. GetDefault returns an empty list.
 * TryLoadLegacy reads the older permanent possessions file and, if it loads, appends the crown,
 * the shoes and gold rings to the inventory passed in.
 */
using System;
using System.Collections.Generic;
using JumpKing.SaveThread;

using JumpKing.Player.Possessions;

namespace JumpKing.MiscEntities.WorldItems.Inventory
{
    [Serializable]
    public struct Inventory : ISaveable<Inventory>
    {
        public List<InventoryItem> items;

        const string _perma_possessions = "perma_possessions.inv";

        public Inventory GetDefault()
        {
            Inventory inventory = new Inventory();
            inventory.items = new List<InventoryItem>();

            return inventory;
        }

        /// <summary>
        /// Appends entries without merging them and needs a non-null list. An inventory that
        /// already has a Crown entry ends up with two entries after a legacy crown is added.
        /// </summary>
        public static void TryLoadLegacy(ref Inventory inv)
        {
            bool success;

            PermaPlayerPossessions possessions = SaveHelper.TryLoadLegacy<PermaPlayerPossessions>(SaveLube.PERMANENT_FOLDER, _perma_possessions, out success, SaveLube.EncryptMode.Encrypt);
            if (success)
            {
                if (possessions.crown)
                    inv.items.Add(new InventoryItem() { item = Items.Crown, count = 1 });

                if (possessions.shoes)
                    inv.items.Add(new InventoryItem() { item = Items.Shoes, count = 1 });

                // The legacy gold count becomes the ring count; zero or a negative count adds no
                // entry.
                if (possessions.gold > 0)
                    inv.items.Add(new InventoryItem() { item = Items.GoldRing, count = possessions.gold });
            }
        }
    }
}
