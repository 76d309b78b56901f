/*
 * Two nodes that fix the result their parent sees. One still ticks its child and throws away the
 * child's result; the other has no child at all.
 */
namespace BehaviorTree
{
    // Runs its child, then always returns the static result.
    class StaticNode : IBTdecorator
    {
        BTresult m_static_result;

        public StaticNode(IBTnode p_child, BTresult p_static_result)
            : base(p_child) => m_static_result = p_static_result;

        protected override BTresult MyRun(TickData p_data)
        {
            // The child runs only for its effects. A failing child still yields the fixed result.
            Child.Run(p_data);
            return m_static_result;
        }
    }

    // Always returns static result ( no child node/behavior )
    class StaticNodeSimple : IBTnode
    {
        /// <summary>
        /// Each access builds a new instance, so nodes taken from these properties never share an
        /// object.
        /// </summary>
        public static StaticNodeSimple Success { get => new StaticNodeSimple(BTresult.Success); }
        public static StaticNodeSimple Failure { get => new StaticNodeSimple(BTresult.Failure); }
        public static StaticNodeSimple Running { get => new StaticNodeSimple(BTresult.Running); }


        BTresult m_static_result;

        public StaticNodeSimple(BTresult p_static_result)
            => m_static_result = p_static_result;

        protected override BTresult MyRun(TickData p_data)
            => m_static_result;
    }
}
