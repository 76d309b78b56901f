/*
 * Static queries that keep owning an item separate from wearing it. Ownership asks the inventory,
 * while wearing asks SkinManager whether a skin for that item is currently applied, so an owned
 * item can be unworn.
 */
using JumpKing.MiscEntities.WorldItems;
using JumpKing.MiscEntities.WorldItems.Inventory;
using JumpKing.Player.Skins;

namespace JumpKing.Player.Possessions
{
    public static class PossessionsHelper
    {
        public static bool OwnsCrown()
        {
            return InventoryManager.HasItem(Items.Crown);
        }

        public static bool OwnsShoes()
        {
            return InventoryManager.HasItem(Items.Shoes);
        }

        public static bool IsWearingCrown()
        {
            return Skins.SkinManager.IsWearingSkin(Items.Crown);
        }
        public static bool IsWearingShoes()
        {
            return Skins.SkinManager.IsWearingSkin(Items.Shoes);
        }
    }
}
