/*
 * Leaf with no state. A sequence that reaches it can never complete.
 */
namespace BehaviorTree
{
    // Returns always running, so it never ends.
    class EndNode : IBTnode
    {
        protected override BTresult MyRun(TickData p_data)
            => BTresult.Running;
    }
}
