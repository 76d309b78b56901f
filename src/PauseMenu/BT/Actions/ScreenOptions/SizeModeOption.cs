/*
 * Window size x1/x2/x3; it can only be changed in windowed mode.
 */
using System;
using JumpKing.PlayerPreferences.Persocom;

namespace JumpKing.PauseMenu.BT.Actions.ScreenOptions
{
    class SizeModeOption : IOptions
    {
        /// <summary>
        /// One option per SizeMode value, starting at the size now in force. CurrentOption is cast
        /// straight to SizeMode and back, so the enum's values must run 0, 1, 2 and so on with no
        /// gaps.
        /// </summary>
        public SizeModeOption() : base(Enum.GetValues(typeof(SizeMode)).Length, (int)GraphicsPreferencesRuntime.instance.size_mode, EdgeMode.Clamp, JKContentManager.Font.MenuFont)
        {
        }

        protected override bool CanChange()
        {
            return GraphicsPreferencesRuntime.instance.GetPrefs().screen_mode == ScreenMode.Windowed;
        }

        protected override string CurrentOptionName()
        {
            return ((SizeMode)CurrentOption).ToString();
        }

        protected override void OnOptionChange(int option)
        {
            // Only the runtime size_mode is set here, and CanChange reads the screen mode from
            // GetPrefs instead.
            GraphicsPreferencesRuntime.instance.size_mode = (SizeMode)option;
        }
    }
}
