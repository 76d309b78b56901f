/*
 * Creates the scene entity for a saved world item, chosen by its type. Most types become a
 * BasicWorldItemEntity with a hitbox the size of the sprite's source rectangle. Giant boots and
 * yellow shoes become display-only entities with no pickup. The babe ghost item gets a hitbox
 * covering a whole screen. NULL and any type not listed return null and create nothing.
 */
using static JumpKing.JKContentManager;
using JumpKing.MiscEntities.WorldItems.Entities;

namespace JumpKing.MiscEntities.WorldItems
{
    static class WorldItemFactory
    {
        public static EntityComponent.Entity SpawnBasicItem(WorldItemState p_state)
        {
            switch (p_state.item)
            {
                case Items.GoldRing:
                    return new BasicWorldItemEntity(p_state, RavenSprites.GoldRing, RavenSprites.GoldRing.source.Size);
                case Items.Ruby:
                    return new BasicWorldItemEntity(p_state, RavenSprites.Ruby, RavenSprites.Ruby.source.Size);
                case Items.Silver:
                    return new BasicWorldItemEntity(p_state, JKContentManager.Props.SilverCoin, JKContentManager.Props.SilverCoin.source.Size);
                case Items.GiantBoots:
                    return new WorldItemEntityDisplay(p_state, JKContentManager.Props.GiantBootsWorldItem);
                case Items.GnomeHat:
                    return new BasicWorldItemEntity(p_state, JKContentManager.Props.GnomeHatWorldItem, JKContentManager.Props.GnomeHatWorldItem.source.Size);
                case Items.Tunic:
                    return new BasicWorldItemEntity(p_state, JKContentManager.Props.TunicWorldItem, JKContentManager.Props.TunicWorldItem.source.Size);
                case Items.YellowShoes:
                    return new WorldItemEntityDisplay(p_state, JKContentManager.Props.YellowShoesWorldItem);
                case Items.Cap:
                    return new BasicWorldItemEntity(p_state, JKContentManager.Props.CapWorldItem, JKContentManager.Props.CapWorldItem.source.Size);
                case Items.BabeGhostItem:
                    {
                        // It is built with a zero-size hitbox, so the centering offset is zero and
                        // the hitbox y equals the item's position y.
                        var entity = new BasicWorldItemEntity(p_state, JKContentManager.Props.BabeGhostWorldItem, Microsoft.Xna.Framework.Point.Zero);
                        var comp = entity.GetComponent<WorldItemComp>();
                        // The sound is turned off before the hitbox is replaced by one that spans
                        // the full game width and one screen height.
                        comp.DoSfx = false;

                        int hitbox_y = comp.m_hitbox.Y;
                        // Integer division rounds y down to a multiple of the screen height, and
                        // then one screen height is added. With height 360 and y 500, 500/360*360
                        // is 360, so the box starts at 720. For a negative y the division
                        // truncates toward zero.
                        comp.m_hitbox = new Microsoft.Xna.Framework.Rectangle(0, hitbox_y / JumpGame.GAME_RECT.Height * JumpGame.GAME_RECT.Height + JumpGame.GAME_RECT.Height, JumpGame.GAME_RECT.Width, JumpGame.GAME_RECT.Height);

                        return entity;
                    }
                case Items.GhostFragment:
                    return new BasicWorldItemEntity(p_state, JKContentManager.Props.GhostFragmentItem, JKContentManager.Props.GhostFragmentItem.source.Size);
                case Items.Shroom:
                    return new BasicWorldItemEntity(p_state, JKContentManager.Props.ShroomWorldItem, JKContentManager.Props.ShroomWorldItem.source.Size);
                case Items.BugNote:
                    return new BasicWorldItemEntity(p_state, JKContentManager.Props.BugNoteItem, JKContentManager.Props.BugNoteItem.source.Size);
                // Callers such as RavenComp do not read the returned entity.
                case Items.NULL:
                    return null;
                default:
                    return null;
            }
        }
    }
}
