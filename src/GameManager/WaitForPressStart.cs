/*
 * Keeps returning Running until the pressed pad state reports confirm, then returns Success.
 */
using BehaviorTree;
using JumpKing.Controller;

namespace JumpKing.GameManager
{
	class WaitForPressStart : IBTnode
	{
		protected override BTresult MyRun(TickData p_data)
		{
			PadState state = ControllerManager.instance.GetPressedPadState();
			if(state.confirm)
				return BTresult.Success;

			return BTresult.Running;
		}
	}
}
