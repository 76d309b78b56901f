/*
 * Two pause-menu toggles for equipping the crown and the shoes. Each starts from the saved costume
 * option. On toggle, it writes the new state back to the saved options and reapplies the player's
 * skin layers.
 */
using JumpKing.Player.Possessions;
using JumpKing.SaveThread;

namespace JumpKing.PauseMenu.BT.Actions.Possessions
{
    class ToggleCrown : ITextToggle
    {
        public ToggleCrown() :
            base(SaveLube.costumeOptions.use_crown)
        { }

        protected override string GetName()
        {
            return "Equip";
        }

        protected override void OnToggle()
        {
            // Copies, changes and assigns back the options, so the change passes through the
            // SaveLube setter before the skins are reapplied from it.
            CostumeOptions options = SaveLube.costumeOptions;
            options.use_crown = toggle;
            SaveLube.costumeOptions = options;

            Player.SkinManager.ApplySavedSkins();
        }
    }

    class ToggleShoes : ITextToggle
    {
        public ToggleShoes() :
            base(SaveLube.costumeOptions.use_shoes)
        { }

        protected override string GetName()
        {
            return "Equip";
        }

        protected override void OnToggle()
        {
            CostumeOptions options = SaveLube.costumeOptions;
            options.use_shoes = toggle;
            SaveLube.costumeOptions = options;

            Player.SkinManager.ApplySavedSkins();
        }
    }
}
