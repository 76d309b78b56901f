/*
 * Switches the window to the given screen mode (applied and saved by the graphics preferences).
 */
using BehaviorTree;
using JumpKing.PlayerPreferences.Persocom;

namespace JumpKing.PauseMenu.BT.Actions.ScreenOptions
{
    class EnableFullscreen : IBTnode
    {
        ScreenMode m_mode;

        public EnableFullscreen(ScreenMode p_mode)
        {
            m_mode = p_mode;
        }

        protected override BTresult MyRun(TickData p_data)
        {
            GraphicPrefs prefs = GraphicsPreferencesRuntime.instance.GetPrefs();
            prefs.screen_mode = m_mode;
            GraphicsPreferencesRuntime.instance.SetPrefs(prefs);
            return BTresult.Success;
        }
    }
}
