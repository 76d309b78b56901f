/*
 * "Equip" box of a wearable item: puts the item's skin on the king or takes it off. Wearing one
 * item can take another off, so the box shows what the king wears now.
 */
using JumpKing.MiscEntities.WorldItems;
using JumpKing.Player.Skins;

namespace JumpKing.PauseMenu.BT.Actions.Possessions
{
    class ToggleSkin : ITextToggle
    {
        Items m_item;

        public ToggleSkin(Items p_item) : base(SkinManager.IsWearingSkin(p_item))
        {
            m_item = p_item;
        }

        protected override string GetName()
        {
            return "Equip";
        }

        protected override void RefreshToggle()
        {
            toggle = SkinManager.IsWearingSkin(m_item);
        }

        protected override void OnToggle()
        {
            SkinManager.SetSkinEnabled(m_item, toggle);
        }
    }
}
