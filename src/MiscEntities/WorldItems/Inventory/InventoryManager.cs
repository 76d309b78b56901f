/*
 * Static access to the inventory held in SaveLube. Each change reads the struct, edits its list
 * and writes the struct back through the setter. Counts never go below zero, and an item counts as
 * owned only when its count is positive. HasItemEnabled also checks the saved item options.
 */
using JumpKing.SaveThread;

namespace JumpKing.MiscEntities.WorldItems.Inventory
{
    static class InventoryManager
    {
        static Inventory inventory
        {
            get
            {
                return SaveLube.inventory;
            }
            set
            {
                SaveLube.inventory = value;
            }
        }

        public static void AddItemOnce(Items p_item)
        {
            if (!HasItem(p_item))
                AddItem(p_item);
        }

        public static void AddItem(Items p_item)
        {
            AddItems(p_item, 1);
        }

        public static void AddItems(Items p_item, int p_count)
        {
            // Copy
            var inventoryCopy = inventory;

            // Only the first matching entry is changed. A count of 1 with p_count -3 gives -2,
            // which is clamped to 0, so the entry stays with count 0 rather than being removed.
            for (int i = 0; i < inventoryCopy.items.Count; i++)
            {
                if (inventoryCopy.items[i].item == p_item)
                {
                    var item = inventoryCopy.items[i];
                    item.count += p_count;
                    if (item.count < 0)
                    {
                        item.count = 0;
                    }
                    inventoryCopy.items[i] = item;

                    inventory = inventoryCopy; // Copy back
                    return;
                }
            }

            // When a missing item is removed, a new entry is added with count 0.
            inventoryCopy.items.Add(new InventoryItem() { item = p_item, count = System.Math.Max(p_count, 0) });
            inventory = inventoryCopy; // Copy back
        }

        public static void RemoveItem(Items p_item)
        {
            AddItems(p_item, -1);
        }

        public static void RemoveItems(Items p_item, int p_count)
        {
            AddItems(p_item, -p_count);
        }

        public static int GetItemCount(Items p_item)
        {
            // Reads only the first matching entry; an item with no entry gives 0.
            foreach (var item in inventory.items)
            {
                if (item.item == p_item)
                    return item.count;
            }

            return 0;
        }

        public static bool HasItem(Items p_item)
        {
            foreach (var item in inventory.items)
            {
                // A zero-count entry left by removals makes this return false, the same as having
                // no entry.
                if (item.item == p_item)
                    return item.count > 0;
            }

            return false;
        }

        public static bool HasItemEnabled(Items p_item)
        {
            if (HasItem(p_item))
            {
                GeneralSettings settings = SaveLube.generalSettings;
                return settings.item_options.Save.IsEnabled(p_item);
            }

            return false;
        }
    }
}
