/*
 * Behavior-tree condition that succeeds while the player's body hitbox overlaps the old man's
 * trigger rectangle. The rectangle is computed once from the entity position at construction, so
 * it does not follow later moves. The node fails when no player entity exists.
 */
using BehaviorTree;
using JumpKing.Player;
using JumpKing.Util.DrawBT;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace JumpKing.MiscEntities.OldMan
{
    class TouchHitbox : ISpriteBTnode
    {
        private OldManHitbox m_hitbox;

        private Rectangle myrect;

        public TouchHitbox(ISpriteEntity p_entity, OldManHitbox p_hitbox)
            : base(p_entity)
        {
            m_hitbox = p_hitbox;

            myrect = m_hitbox.GetRect(SpriteEntity.Position.ToPoint());
        }

        public Rectangle GetRect()
        {
            return myrect;
        }

        protected override BTresult MyRun(TickData p_data)
        {
            PlayerEntity player = EntityComponent.EntityManager.instance.Find<PlayerEntity>();
            if (player == null)
                return BTresult.Failure;

            Rectangle player_hitbox = player.GetComponent<BodyComp>().GetHitbox();
            
            if (!myrect.Intersects(player_hitbox))
                return BTresult.Failure;

            return BTresult.Success;
        }
    }
}
