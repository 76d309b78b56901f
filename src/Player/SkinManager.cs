/*
 * Adds or removes the crown and shoe layers on the player sprites to match the saved costume
 * options.
 */
using JumpKing.Player.Possessions;
using JumpKing.SaveThread;

namespace JumpKing.Player
{
    class SkinManager
    {
        public static void ApplySavedSkins()
        {
            CostumeOptions options = SaveLube.costumeOptions;

            // A layer is removed whenever its option is off, but added only when the item is also
            // owned. An enabled option for an unowned item leaves that layer unchanged.
            if (!options.use_crown)
            {
                JKContentManager.PlayerSprites.RemoveLayer(JKContentManager.PlayerSprites.Crown);
            }
            else if (SaveLube.permaPossessions.crown)
            {
                JKContentManager.PlayerSprites.AddLayer(JKContentManager.PlayerSprites.Crown);
            }
            
            if (!options.use_shoes)
            {
                JKContentManager.PlayerSprites.RemoveLayer(JKContentManager.PlayerSprites.Shoes);
            }
            else if (SaveLube.permaPossessions.shoes)
            {
                JKContentManager.PlayerSprites.AddLayer(JKContentManager.PlayerSprites.Shoes);
            }
        }
    }
}
