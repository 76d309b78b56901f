/*
 * Saved sound preferences: toggles for effects, music and ambience plus a master level. IsSame
 * compares all four fields, comparing master by exact float equality. The default has everything
 * on with master at 1.
 */
namespace JumpKing.PlayerPreferences
{
    public struct SoundPrefs : ISetting<SoundPrefs>
    {
        public bool sfx_on;
        public bool music_on;
        public bool ambience_on;
        public float master;

        bool ISetting<SoundPrefs>.IsSame(SoundPrefs p_other)
        {
            return sfx_on == p_other.sfx_on &&
                music_on == p_other.music_on &&
                ambience_on == p_other.ambience_on &&
                master == p_other.master;
        }

        SoundPrefs ISetting<SoundPrefs>.GetDefault()
        {
            return new SoundPrefs()
            {
                sfx_on = true,
                music_on = true,
                ambience_on = true,
                master = 1f
            };
        }
    }
}
