/*
 * A behavior tree node that applies a fixed amplitude and intensity to a shake controller and
 * succeeds at once. The controller keeps these values afterwards, so the shake goes on until
 * something else changes them.
 */
using BehaviorTree;
using Microsoft.Xna.Framework;

namespace JumpKing.MiscSystems
{
    class SetScreenShakeNode : IBTnode
    {
        float m_intensity;
        Point m_screenshake;
        ScreenShakeController m_controller;

        public SetScreenShakeNode(ScreenShakeController p_controller, Point p_screenshake, float p_intensity)
        {
            m_controller = p_controller;
            m_screenshake = p_screenshake;
            m_intensity = p_intensity;
        }

        protected override BTresult MyRun(TickData p_data)
        {
            m_controller.SetScreenshake(m_screenshake);
            // Intensity 0 stops the shake, whatever amplitude was set above.
            m_controller.SetIntensity(m_intensity);
            return BTresult.Success;
        }
    }
}
