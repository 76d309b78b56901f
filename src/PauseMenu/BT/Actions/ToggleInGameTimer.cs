/*
 * Shows or hides the run timer drawn during play.
 */
using JumpKing.SaveThread;

namespace JumpKing.PauseMenu.BT.Actions
{
    class ToggleInGameTimer : ITextToggle
    {
        /// <summary>
        /// Starts from the saved gui_use_timer flag.
        /// </summary>
        public ToggleInGameTimer() : base(SaveLube.generalSettings.gui_use_timer)
        {
        }

        protected override string GetName()
        {
            return "Timer";
        }

        protected override void OnToggle()
        {
            // Copies the settings, changes the one flag, and assigns the whole set back to
            // SaveLube.generalSettings.
            GeneralSettings settings = SaveLube.generalSettings;
            settings.gui_use_timer = toggle;
            SaveLube.generalSettings = settings;
        }
    }
}
