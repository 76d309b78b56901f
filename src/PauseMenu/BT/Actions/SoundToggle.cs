/*
 * Switches music, sound effects or ambience on and off (applied and saved by the sound preferences).
 */
using JumpKing.PlayerPreferences;
using JumpKing.XnaWrappers;

namespace JumpKing.PauseMenu.BT.Actions
{
    class SoundToggle : ITextToggle
    {
        /// <summary>
        /// The preference this toggle drives. Any type other than Music or SFX is handled as
        /// ambience, both here and in OnToggle.
        /// </summary>
        SoundType m_type;

        private SoundToggle(SoundType p_type, bool p_on) : base(p_on)
        {
            m_type = p_type;
        }

        /// <summary>
        /// The toggle starts in the state held in the sound prefs, so the menu shows the current
        /// setting when it opens.
        /// </summary>
        public static SoundToggle CreateSoundToggle(SoundType p_type)
        {
            SoundPrefs prefs = SoundPrefsRuntime.instance.GetPrefs();
            switch (p_type)
            {
                case SoundType.Music:
                    return new SoundToggle(p_type, prefs.music_on);
                case SoundType.SFX:
                    return new SoundToggle(p_type, prefs.sfx_on);
                default:
                    return new SoundToggle(p_type, prefs.ambience_on);
            }
        }

        protected override string GetName()
        {
            // The label is the enum name itself, for example "Music" or "SFX".
            return m_type.ToString();
        }

        /// <summary>
        /// Reads the current prefs and copies toggle into the one flag picked by m_type. It then
        /// writes the whole set back through SetPrefs, so the other flags keep their values.
        /// </summary>
        protected override void OnToggle()
        {
            SoundPrefs prefs = SoundPrefsRuntime.instance.GetPrefs();
            switch (m_type)
            {
                case SoundType.Music:
                    prefs.music_on = toggle;
                    break;
                case SoundType.SFX:
                    prefs.sfx_on = toggle;
                    break;
                default:
                    prefs.ambience_on = toggle;
                    break;
            }
            SoundPrefsRuntime.instance.SetPrefs(prefs);
        }
    }
}
