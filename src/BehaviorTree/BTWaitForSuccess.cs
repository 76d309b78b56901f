/*
 * Wraps one child so its parent only ever sees Success or Running. The child is run again every
 * tick until it succeeds, so a child's Failure never reaches the parent.
 */
using System.Linq;

namespace BehaviorTree
{
    // Makes sure the child node running is in a state of Success to progress further.
    // Any other result from its child node makes it return Running.
    class BTWaitForSuccess : IBTdecorator
    {
        public BTWaitForSuccess(IBTnode p_child = null)
            : base(p_child) { }

        protected override BTresult MyRun(TickData p_data)
        {
            if (Child.Run(p_data) == BTresult.Success)
                return BTresult.Success;

            return BTresult.Running;
        }
    }
}
