/*
 * Tracks whether the snake ring and giant boots have stayed worn for a full run, using the flags
 * in FullRunSave. On screen 1 the flags are copied from what the player currently wears. On any
 * other screen a flag can only be cleared, never set. Each check reads the save value, edits it
 * and assigns it back.
 */
using EntityComponent;
using JumpKing.MiscEntities.WorldItems;
using JumpKing.Player.Skins;
using JumpKing.SaveThread.SaveComponents;

namespace JumpKing.MiscSystems
{
    class FullRunManager : Entity
    {
        public FullRunManager()
        {
            
        }

        protected override void Update(float p_delta)
        {
            // Only screen 1 can turn a flag on. Taking an item off anywhere else loses it for the
            // rest of the run.
            if(Camera.CurrentScreenIndex1 == 1)
            {
                CheckStartScreen();
            }
            else
            {
                CheckItems();
            }
        }

        public void CheckStartScreen()
        {
            var t_skin_save = FullRunSave.fullRunSave;

            t_skin_save.wear_snake_ring = SkinManager.IsWearingSkin(Items.SnakeRing);

            t_skin_save.wear_giant_boots = SkinManager.IsWearingSkin(Items.GiantBoots);

            FullRunSave.fullRunSave = t_skin_save;
        }

        public void CheckItems()
        {
            var t_skin_save = FullRunSave.fullRunSave;

            // Wearing the item here keeps the flag as it already was. It does not set it.
            if (!SkinManager.IsWearingSkin(Items.SnakeRing))
            {
                t_skin_save.wear_snake_ring = false;
            }

            if(!SkinManager.IsWearingSkin(Items.GiantBoots))
            {
                t_skin_save.wear_giant_boots = false;
            }

            FullRunSave.fullRunSave = t_skin_save;
        }
    }
}
