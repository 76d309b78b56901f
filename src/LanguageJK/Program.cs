/*
 * Picks the language of the game's text. language.xml beside the program names it, written as
 * XmlSerializer writes the enum: <Languages>English</Languages>.
 */
using System.Globalization;

namespace LanguageJK
{
    public static class Program
    {
        /// <summary>
        /// Throws when the file is missing or names no known language.
        /// </summary>
        public static Languages LoadLanguageFromFile(string p_path)
        {
            return JumpKing.XmlSerializerHelper.Deserialize<Languages>(p_path);
        }

        public static void SetLanguage(Languages p_language)
        {
            switch (p_language)
            {
                case Languages.English:
                    // English is the string table's neutral text.
                    language.Culture = CultureInfo.InvariantCulture;
                    break;
            }
        }
    }
}
