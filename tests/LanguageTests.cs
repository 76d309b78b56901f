/*
 * Checks that the language file loads and that a bad or missing one throws, and checks text built
 * from the English resources.
 */
using System;
using System.IO;
using JumpKing;
using JumpKing.MiscSystems.Achievements;
using JumpKing.PauseMenu.BT.Stats;
using LanguageJK;
using Xunit;

namespace Tests
{
    public class LanguageTests
    {
        [Fact]
        public void LanguageFileBesideTheProgramSelectsEnglishAndABadOneIsRefused()
        {
            Assert.Equal(Languages.English, LanguageJK.Program.LoadLanguageFromFile("language.xml"));

            // Program.Run logs the refusal and falls back to English.
            string bad = Path.GetTempFileName();
            // The value names no known language, so loading must throw.
            File.WriteAllText(bad, "<Languages>Elvish</Languages>");
            Assert.ThrowsAny<Exception>(() => LanguageJK.Program.LoadLanguageFromFile(bad));
            File.Delete(bad);
            // The file is gone now, so loading must throw again.
            Assert.ThrowsAny<Exception>(() => LanguageJK.Program.LoadLanguageFromFile(bad));
        }

        [Fact]
        public void TextFillsItsValuesAndBreaksItsLines()
        {
            LanguageJK.Program.SetLanguage(Languages.English);

            // The label is built from the stats' attempts and session numbers.
            Assert.Equal("Attempt 12, session 3", SessionInfo.CreateLabel(new PlayerStats { attempts = 12, session = 3 }));
            // IntroState shows the intro text line by line
            Assert.Equal(2, LanguageManager.LEGEND_HAS_IT.Split('\n').Length);
        }
    }
}
