/*
 * Moves a sprite entity by a fixed step on each tick for a set number of ticks, then succeeds. The
 * constructors take either a tick count and step, or a total move and a duration assuming 60 ticks
 * per second; CreateFrom30FPS converts values tuned for 30 ticks per second.
 */
using Microsoft.Xna.Framework;
using SolvonoMaths;

namespace JumpKing.Util.DrawBT
{
    class MoveNode : ISpriteBTnode
    {
        int m_repetitions;
        int m_tick;
        Vector2 m_delta_move;

        public MoveNode(ISpriteEntity p_entity, int p_repetitions, Vector2 p_delta_move)
            : base(p_entity)
        {
            m_repetitions = p_repetitions;
            m_delta_move = p_delta_move;
        }

        public MoveNode(ISpriteEntity p_entity, Vector2 p_move, float p_time)
            : base(p_entity)
        {
            // Example: p_time 0.5 and p_move (30, 0) give 30 ticks of (1, 0) each.
            m_repetitions = (int)(p_time * 60.0f);
            m_delta_move = p_move / m_repetitions;
        }

        public static MoveNode CreateFrom30FPS(ISpriteEntity p_entity, int p_repetitions, Vector2 p_delta_move)
        {
            // Twice the ticks at half the step gives the same total distance: 10 ticks of (2, 0)
            // becomes 20 ticks of (1, 0).
            return new MoveNode(p_entity, p_repetitions*2, p_delta_move/2.0f);
        }

        protected override void OnNewRun()
        {
            m_tick = 0;
        }

        protected override BehaviorTree.BTresult MyRun(BehaviorTree.TickData p_data)
        {
            // The move happens before the count check, so the last tick both moves and succeeds; a
            // count of 0 or less still moves once.
            SpriteEntity.Position += m_delta_move;
            
            m_tick++;
            if (m_tick >= m_repetitions)
            {
                return BehaviorTree.BTresult.Success;
            }

            return BehaviorTree.BTresult.Running;
        }
    }
}
