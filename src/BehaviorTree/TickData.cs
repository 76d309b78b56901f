/*
 * Per-tick input handed down the tree: the frame delta plus the owning manager's run count.
 */
namespace BehaviorTree
{
    public struct TickData
    {
        public float delta_time;
        public int tick;

        public TickData(float p_delta_time, int p_tick)
        {
            delta_time = p_delta_time;
            tick = p_tick;
        }
    }
}
