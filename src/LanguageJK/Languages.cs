/*
 * The languages the game's text can be shown in; language.xml names one of them.
 */
namespace LanguageJK
{
    public enum Languages
    {
        English,
    }
}
