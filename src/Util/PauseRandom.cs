/*
 * Waits a randomly chosen time before succeeding. OnNewRun builds a new Timer whose length
 * SolvonoMath.Lerpf picks from m_min, m_max and a fraction in [0,1), so each fresh run waits a
 * different time.
 */
using SolvonoMaths;

namespace JumpKing.Util
{
    class PauseRandom : BehaviorTree.IBTnode
    {
        float m_min, m_max;
        Timer m_timer;

        public PauseRandom(float p_min, float p_max)
        {
            m_min = p_min;
            m_max = p_max;
        }
        protected override void OnNewRun()
        {
            base.OnNewRun();
            // A new duration is drawn only on a fresh run; a paused and resumed run keeps the same
            // timer.
            m_timer = new Timer(SolvonoMath.Lerpf(m_min, m_max, (float) Game1.random.NextDouble()));
        }

        protected override BehaviorTree.BTresult MyRun(BehaviorTree.TickData p_data)
        {
            if (m_timer.Update(p_data.delta_time) == Timer.Result.Done)
            {
                return BehaviorTree.BTresult.Success;
            }
            return BehaviorTree.BTresult.Running;
        }
    }
}
