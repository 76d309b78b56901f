/*
 * A behavior tree leaf that asks the joystick manager to pick up newly connected pads, then
 * succeeds.
 */
using BehaviorTree;
using JumpKing.Controller.Slim;
namespace JumpKing.PauseMenu.BT
{
    class GetSlimDevices : IBTnode
    {
        protected override BTresult MyRun(TickData p_data)
        {
            SlimJoystickManager.instance.TryAddNewPads();
            return BTresult.Success;
        }
    }
}
