/*
 * Gold ring world item that uses the ring sprite, with a hitbox the size of that sprite's source
 * rectangle.
 */
using BehaviorTree;
using JumpKing.Player;
using static JumpKing.JKContentManager;

namespace JumpKing.MiscEntities.WorldItems.Entities
{
    class GoldringEntity : BasicWorldItemEntity
    {
        public GoldringEntity(WorldItemState p_state) : base(p_state, RavenSprites.GoldRing, RavenSprites.GoldRing.source.Size)
        {
        }
    }
}
