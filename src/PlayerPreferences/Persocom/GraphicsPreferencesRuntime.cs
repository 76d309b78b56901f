/*
 * Applies graphics preferences through WindowsManager and the graphics device manager, at start-up
 * from the loaded file and later whenever SetPrefs receives new values.
 */
using JumpKing.Persocom;
using Microsoft.Xna.Framework;

namespace JumpKing.PlayerPreferences.Persocom
{
    internal class GraphicsPreferencesRuntime : ISettingManager<GraphicsPreferencesRuntime, GraphicPrefs>
    {
        public SizeMode size_mode
        {
            get
            {
                return GetPrefs().size_mode;
            }

            set
            {
                // Ignored when the value is unchanged or the screen is not windowed.
                if (size_mode == value || Settings.screen_mode != ScreenMode.Windowed)
                {
                    return;
                }

                var graphics_setting = Settings;
                graphics_setting.size_mode = value;
                SetPrefs(graphics_setting);
            }
        }

        private void ApplyScreenMode(ScreenMode p_mode)
        {
            WindowsManager.instance.SetFullscreen(p_mode);
        }

        protected override void InitAllPrefs(GraphicPrefs p_settings)
        {
            ApplyVsync(p_settings.vsync_on);
            // Size is set only in windowed mode and before the screen mode, so
            // SetFullscreen(Windowed) keeps the scaled back-buffer size.
            if (p_settings.screen_mode == ScreenMode.Windowed) ApplySizeMode(p_settings.size_mode);
            ApplyScreenMode(p_settings.screen_mode);
        }

        protected override void OnSetPrefs(GraphicPrefs p_settings)
        {
            // Settings still holds the previous values here, so each preference is reapplied only
            // when it differs.
            if (Settings.vsync_on != p_settings.vsync_on)
            {
                ApplyVsync(p_settings.vsync_on);
            }

            // In windowed mode the size is reapplied on every SetPrefs, even when unchanged.
            if (Settings.size_mode != p_settings.size_mode || p_settings.screen_mode == ScreenMode.Windowed)
            {
                ApplySizeMode(p_settings.size_mode);
            }

            if (Settings.screen_mode != p_settings.screen_mode)
            {
                ApplyScreenMode(p_settings.screen_mode);
            }
        }

        private void ApplySizeMode(SizeMode p_mode)
        {
            // A SizeMode whose underlying value is 1 gives scale 2.
            WindowsManager.instance.SetWindowSizeScaled((int)p_mode + 1);
        }

        internal override string GetFileName() => "graphics.xml";

        private void ApplyVsync(bool p_enabled)
        {
            Game1.graphics.SynchronizeWithVerticalRetrace = p_enabled;
        }
    }
}
