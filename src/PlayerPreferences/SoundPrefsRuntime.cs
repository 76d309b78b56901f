/*
 * Sound preference manager stored in sound.xml. It forwards the settings to JKSound at start-up
 * and on every SetPrefs call, whether or not they changed.
 */
using JumpKing.XnaWrappers;

namespace JumpKing.PlayerPreferences
{
    internal class SoundPrefsRuntime : ISettingManager<SoundPrefsRuntime, SoundPrefs>
    {
        protected override void InitAllPrefs(SoundPrefs p_settings)
        {
            JKSound.OnSoundSettingsChange(p_settings);
        }

        protected override void OnSetPrefs(SoundPrefs p_settings)
        {
            JKSound.OnSoundSettingsChange(p_settings);
        }

        internal override string GetFileName() => "sound.xml";
    }
}
