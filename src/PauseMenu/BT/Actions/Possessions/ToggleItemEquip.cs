/*
 * "Equip" box of an item without a skin: records whether the player chose to equip it.
 */
using JumpKing.MiscEntities.WorldItems;
using JumpKing.SaveThread.SaveComponents;

namespace JumpKing.PauseMenu.BT.Actions.Possessions
{
    class ToggleItemEquip : ITextToggle
    {
        Items m_item;

        public ToggleItemEquip(Items p_item) : base(ItemEquipOptions.IsItemEnabled(p_item))
        {
            m_item = p_item;
        }

        protected override string GetName()
        {
            return "Equip";
        }

        protected override void OnToggle()
        {
            ItemEquipOptions.SetItemEnabled(m_item, toggle);
        }
    }
}
