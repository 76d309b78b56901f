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
            Inventory g = new Inventory();
            g.items = new List<InventoryItem>();

            return g;
        }

        public static void TryLoadLegacy(ref Inventory inv)
        {
            bool success;

            PermaPlayerPossessions possesions = SaveHelper.TryLoadLegacy<PermaPlayerPossessions>(SaveLube.PERMANENT_FOLDER, _perma_possessions, out success, SaveLube.EncryptMode.Encrypt);
            if (success)
            {
                if (possesions.crown)
                    inv.items.Add(new InventoryItem() { item = Items.Crown, count = 1 });

                if (possesions.shoes)
                    inv.items.Add(new InventoryItem() { item = Items.Shoes, count = 1 });

                if (possesions.gold > 0)
                    inv.items.Add(new InventoryItem() { item = Items.GoldRing, count = possesions.gold });
            }
        }
    }
}
