/*
 * Owns the active shake controllers and adds their offsets into one offset, which is read through
 * GetOffset. Update must run each frame so that both the controllers and the sum advance. Reset
 * only empties the list; it does not dispose the controllers.
 */
using Microsoft.Xna.Framework;
using System.Collections.Generic;

namespace JumpKing.MiscSystems
{
    public class ScreenshakeManager
    {
        Point m_current;

        List<ScreenShakeController> m_controllers = new List<ScreenShakeController>();

        public void Reset()
        {
            m_controllers.Clear();
        }

        public ScreenShakeController CreateShakeController()
        {
            var t_controller = new ScreenShakeController(this);
            m_controllers.Add(t_controller);
            return t_controller;
        }

        internal void RemoveController(ScreenShakeController p_controller)
        {
            m_controllers.Remove(p_controller);
        }

        public Point GetOffset()
        {
            return m_current;
        }

        public void Update(float p_delta)
        {
            // The sum is rebuilt from zero each frame, so offsets do not build up across frames.
            m_current = Point.Zero;

            for(int i = m_controllers.Count - 1; i >= 0; i--)
            {
                m_controllers[i].Update(p_delta);
                // Offsets add together. For example, currents of (-2, 0) and (0, 3) give (-2, 3).
                m_current += m_controllers[i].GetCurrent();
            }
        }
    }
}
