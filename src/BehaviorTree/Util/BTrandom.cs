/*
 * Leaf that succeeds or fails by chance on each run, drawing from the game's shared random source.
 */
using System;
using JumpKing;

namespace BehaviorTree.Util
{
    class BTrandom : IBTnode
    {
        private float m_success_chance;

        public BTrandom(float p_success_chance)
        {
            // The chance must lie in 0..1 or construction throws. A draw below it gives Success;
            // for example, a chance of 0.25 and a draw of 0.1 succeed.
            if (p_success_chance < 0 || p_success_chance > 1)
                throw new Exception("bad chance value");

            m_success_chance = p_success_chance;
        }

        protected override BTresult MyRun(TickData p_data)
        {
            if (Game1.random.NextDouble() < m_success_chance)
                return BTresult.Success;

            return BTresult.Failure;
        }
    }
}
