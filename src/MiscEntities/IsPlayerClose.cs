/*
 * Behavior-tree condition that succeeds while the player's hitbox centre is strictly closer than a
 * set distance to the sprite entity's position. It fails when no player exists.
 */
using BehaviorTree;
using EntityComponent;
using JumpKing.Player;
using JumpKing.Util;
using JumpKing.Util.DrawBT;
using Microsoft.Xna.Framework;

namespace JumpKing.MiscEntities
{
    class IsPlayerClose : ISpriteBTnode
    {
        private float m_distance_squared;

        public IsPlayerClose(ISpriteEntity p_entity, float p_distance) : base(p_entity)
        {
            // Squared once here so MyRun can compare squared distances without a square root; a
            // distance of 10 stores 100, and a player exactly 10 away fails.
            m_distance_squared = p_distance * p_distance;
        }

        protected override BTresult MyRun(TickData p_data)
        {
            PlayerEntity player = EntityManager.instance.Find<PlayerEntity>();

            if(player == null)
            {
                return BTresult.Failure;
            }

            Vector2 posA = player.GetComponent<BodyComp>().GetHitbox().Center.ToVector2();

            if(Vector2.DistanceSquared(posA, SpriteEntity.Position) < m_distance_squared)
            {
                return BTresult.Success;
            }
            return BTresult.Failure;
        }
    }
}
