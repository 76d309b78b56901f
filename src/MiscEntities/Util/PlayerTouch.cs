/*
 * Behavior-tree condition that succeeds when the player's body hitbox intersects any of its
 * rectangles. It fails when none intersect or when there is no PlayerEntity.
 */
using BehaviorTree;
using Microsoft.Xna.Framework;
using JumpKing.Player;

namespace JumpKing.MiscEntities.Util
{
    class PlayerTouch : IBTnode
    {
        Rectangle[] m_hitbox;

        public PlayerTouch(Rectangle p_hitbox)
        {
            m_hitbox = new Rectangle[1];
            m_hitbox[0] = p_hitbox;
        }

        /// <summary>
        /// Keeps a reference to the caller's array without copying it, so later edits to that array
        /// change the hit test.
        /// </summary>
        public PlayerTouch(Rectangle[] p_hitbox)
        {
            m_hitbox = p_hitbox;
        }

        /// <summary>
        /// Packs the first rectangle and the params rest into one array; one rectangle plus two
        /// extras gives three entries.
        /// </summary>
        public PlayerTouch(Rectangle p_hitbox, params Rectangle[] p_hitboxes)
        {
            m_hitbox = new Rectangle[p_hitboxes.Length + 1];
            m_hitbox[0] = p_hitbox;
            for (int i = 0; i < p_hitboxes.Length; i++)
                m_hitbox[i + 1] = p_hitboxes[i];
        }

        protected override BTresult MyRun(TickData p_data)
        {
            PlayerEntity player = EntityComponent.EntityManager.instance.Find<PlayerEntity>();
            if (player == null)
                return BTresult.Failure;

            var player_box = player.GetComponent<BodyComp>().GetHitbox();

            foreach (var rect in m_hitbox)
            {
                if (rect.Intersects(player_box))
                    return BTresult.Success;
            }

            return BTresult.Failure;
        }
    }
}
