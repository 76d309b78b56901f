/*
 * Behavior-tree condition that succeeds only while the camera's current screen equals the screen
 * number passed in at construction.
 */
using BehaviorTree;

namespace JumpKing.MiscEntities.OldMan
{
    class IsMyScreen : IBTnode
    {
        int m_screen;

        public IsMyScreen(int p_screen)
        {
            m_screen = p_screen;
        }

        protected override BTresult MyRun(TickData p_data)
        {
            if (Camera.CurrentScreen == m_screen)
                return BTresult.Success;

            return BTresult.Failure;
        }
    }
}
