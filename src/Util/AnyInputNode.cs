/*
 * Succeeds on a tick when any pad button reads as pressed and fails otherwise; it never returns
 * Running, so it tests input only on the tick it runs.
 */
using System;
using System.Linq;
using JumpKing.Controller;

namespace JumpKing.Util
{
    class AnyInputNode : BehaviorTree.IBTnode
    {
        protected override BehaviorTree.BTresult MyRun(BehaviorTree.TickData p_data)
        {
            if (ControllerManager.instance.GetPressedPadState().ToArray().Contains(true))
            {
                return BehaviorTree.BTresult.Success;
            }

            return BehaviorTree.BTresult.Failure;
        }
    }
}
