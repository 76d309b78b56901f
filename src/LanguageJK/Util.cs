/*
 * Text helpers that depend on the language. Only English exists, so words are broken at spaces and
 * never cut.
 */
namespace LanguageJK
{
    public static class Util
    {
        /// <summary>
        /// Turns each "\n" written in the text into a line break and puts the values in for {0},
        /// {1}, ...
        /// </summary>
        public static string ParseString(string p_text, params object[] p_values)
        {
            return string.Format(p_text.Replace("\\n", "\n"), p_values);
        }

        /// <summary>
        /// Whether a word too wide for a line is cut; only for writing without spaces.
        /// </summary>
        public static bool ShouldTruncateWild()
        {
            return false;
        }

        /// <summary>
        /// The characters after which a line may break.
        /// </summary>
        public static char[] GetNewlineChars()
        {
            return new char[] { ' ' };
        }
    }
}
