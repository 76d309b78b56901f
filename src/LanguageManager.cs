/*
 * Supplies localized text for the start prompt, the intro line and two credit layouts. The role
 * strings are read from the language resources each time a property is read, so they follow the
 * current language. The name fields are shared by both credit lists.
 */
using JumpKing.Controller;
using LanguageJK;

namespace JumpKing
{
    static class LanguageManager
    {
        public static string PRESS_START_PROMPT
        {
            get
            {
                // The prompt names the first button bound to jump on the main pad, as given by
                // that pad's ButtonToString, so it follows the controller in use and any
                // rebinding.
                JumpKing.Controller.PadInstance pad = ControllerManager.instance.GetMain();

                return LanguageJK.Util.ParseString(language.LANGUAGEMANAGER_PRESS_BUTTON_TO_START, pad.GetPad().ButtonToString(pad.GetBind().jump[0]));
            }
        }
        public static string LEGEND_HAS_IT
        {
            get
            {
                // ParseString is called here with no values to insert.
                return LanguageJK.Util.ParseString(language.LANGUAGEMANAGER_GAME_INTRO_DESC);
            }
        }
        /// <summary>
        /// One block of credits: a header line and the entries listed under it. The params
        /// constructor lets each block take any number of entries.
        /// </summary>
        public struct Credit
        {
            public string header;
            public string[] people;

            internal Credit(string p_header, params string[] p_people)
            {
                header = p_header;
                people = p_people;
            }
        }

        public static string _TUK = "Sam Carter North";
        public static string _SOLVONO = "Alex Stone";
        public static string _SYNOLIN = "Robin Vale";
        public static string _WELDENIX = "Jordan Reed";
        public static string _LANRELIA = "Casey Brook";
        public static string _TELVATEC = "Morgan Field";

        public static string _FONT_ATTRIBUTION = "fontmaker (fonts.example)";

        public static string _LORVOLIA = "Taylor Marsh";
        public static string _SOLTANIX = "Jamie Frost";
        public static string _TE_SOUND = "Field & Brook Sound";

        public static string NL = "\n";

        public static Credit[] FULL_CREDITS
        {
            get
            {
                // A new array is built on every read, so the role headers come from the language
                // in use at that moment. In this layout the role is the header and the names are
                // listed under it.
                return new Credit[]
                {
                    new Credit(language.LANGUAGEMANAGER_CREDITS_GAME_DIRECTOR, 
                                _SOLVONO),

                     new Credit(language.LANGUAGEMANAGER_CREDITS_PROGRAMMING,  
                                _SOLVONO),

                     new Credit(language.LANGUAGEMANAGER_CREDITS_ART_DIRECTOR, 
                                _SYNOLIN),

                     new Credit(language.LANGUAGEMANAGER_CREDITS_CHARACTER_DESIGN,
                                _SYNOLIN),

                     new Credit(language.LANGUAGEMANAGER_CREDITS_ANIMATION, 
                                _SYNOLIN,   _SOLVONO),

                     new Credit(language.LANGUAGEMANAGER_CREDITS_LEVEL_DESIGN,
                                _SOLVONO,    _WELDENIX, _TUK,   _SYNOLIN),

                     new Credit(language.LANGUAGEMANAGER_CREDITS_BUSINESS_MANAGER,
                                _WELDENIX),

                     new Credit(language.LANGUAGEMANAGER_CREDITS_TECH_MANAGER, 
                                _TUK),

                     new Credit(language.LANGUAGEMANAGER_CREDITS_QA, 
                                _TUK),

                     new Credit(language.LANGUAGEMANAGER_CREDITS_MUSIC, 
                                _LANRELIA, _TELVATEC),

                     new Credit(language.LANGUAGEMANAGER_CREDITS_AMBIENCE, 
                                _LANRELIA, _TELVATEC),

                     new Credit(language.LANGUAGEMANAGER_CREDITS_SOUND_EFFECTS, 
                                _LANRELIA, _TELVATEC,  _SOLVONO)
                };
            }
        }

        /// <summary>
        /// Static fields are initialized in textual order, so this array only sees the name fields
        /// because they are declared above it. Declared earlier, it would hold nulls.
        /// </summary>
        public static string[] name_credits =
        {
            _SOLVONO, _SYNOLIN, _WELDENIX, _TUK, _LANRELIA, _TELVATEC
        };

        public static Credit[] CREDITS_ROLL
        {
            get
            {
                // The roll uses the opposite layout. After the two group blocks, each name field
                // is the header and that person's roles are listed under it.
                return new Credit[]
                {
                    new Credit("Gallero", _SOLVONO, _SYNOLIN, _WELDENIX, _TUK),
                    new Credit(language.LANGUAGEMANAGER_IN_COLLABORATION, _TE_SOUND, _LANRELIA, _TELVATEC),

                    new Credit(_SOLVONO,  language.LANGUAGEMANAGER_CREDITS_GAME_DIRECTOR, language.LANGUAGEMANAGER_CREDITS_PROGRAMMING, language.LANGUAGEMANAGER_CREDITS_LEVEL_DESIGN, language.LANGUAGEMANAGER_CREDITS_ANIMATION, language.LANGUAGEMANAGER_CREDITS_SOUND_EFFECTS),
                    new Credit(_SYNOLIN, language.LANGUAGEMANAGER_CREDITS_ART_DIRECTOR, language.LANGUAGEMANAGER_CREDITS_CHARACTER_DESIGN, language.LANGUAGEMANAGER_CREDITS_ANIMATION, language.LANGUAGEMANAGER_CREDITS_ASSISTANT_LEVEL_DESIGN),
                    new Credit(_WELDENIX, language.LANGUAGEMANAGER_CREDITS_LEVEL_DESIGN, language.LANGUAGEMANAGER_CREDITS_BUSINESS_MANAGER),
                    new Credit(_TUK, language.LANGUAGEMANAGER_CREDITS_LEVEL_DESIGN, language.LANGUAGEMANAGER_CREDITS_TECH_MANAGER, language.LANGUAGEMANAGER_CREDITS_QA),
                    new Credit(_LANRELIA, language.LANGUAGEMANAGER_CREDITS_MUSIC, language.LANGUAGEMANAGER_CREDITS_AMBIENCE, language.LANGUAGEMANAGER_CREDITS_SOUND_EFFECTS),
                    new Credit(_TELVATEC, language.LANGUAGEMANAGER_CREDITS_MUSIC, language.LANGUAGEMANAGER_CREDITS_AMBIENCE, language.LANGUAGEMANAGER_CREDITS_SOUND_EFFECTS),
                    new Credit(language.CREDITS_SPECIAL_THANKS_TO, _LORVOLIA, _SOLTANIX)
                };
            }
        }
    }
}
