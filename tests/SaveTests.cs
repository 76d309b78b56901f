/*
 * Round-trip tests for saving. Player state, story flags and sound preferences are set in memory,
 * written to disk, cleared and read back, and each test checks that the values survive and that
 * the new-game state is reported correctly. A half-written combined file is also checked: it must
 * fall back to a new game. Tests end by restoring a default save or the original setting, so later
 * tests in the Game collection start from the same files.
 */
using System.IO;
using System.Threading;
using BehaviorTree;
using JumpKing.PlayerPreferences;
using JumpKing.SaveThread;
using Microsoft.Xna.Framework;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Being in the Game collection means xUnit never runs these tests in parallel with WorldTests,
    /// which uses the same save files and singletons.
    /// </summary>
    [Collection("Game")]
    public class SaveTests
    {
        public SaveTests(GameFixture p_fixture)
        {
            // no timed write of the save thread in between the steps below
            SaveManager.instance.StopSaving();
        }

        /// <summary>
        /// DeleteSaves resets the state held in memory, since the first test can still read the
        /// file back after it. Saving afterwards leaves a file that holds the cleared state; the
        /// reverse order would keep the previous test's data on disk.
        /// </summary>
        private static void ResetSave()
        {
            SaveLube.DeleteSaves();
            SaveLube.SaveCombinedSaveFile();
        }

        [Fact]
        public void SaveIsWrittenAndReadBack()
        {
            // Every field set here differs from the default, so a field lost on the round trip can
            // show up in IsSame.
            SaveState state = SaveState.GetDefault();
            state.position = new Vector2(100, -500);
            state.velocity = new Vector2(1.5f, 10);
            state.time_stamp = 1234;
            state.direction = -1;
            state.state = SaveState.PlayerState.Splat;
            SaveLube.PlayerPosition = state;
            EventFlagsSave.AddFlag(StoryEventFlags.CompletedGhost);
            try
            {
                SaveLube.SaveCombinedSaveFile();
                // Clearing memory right after the write means the values checked below have to
                // come from the file that ProgramStartInitialize reads.
                SaveLube.DeleteSaves();
                Assert.True(SaveManager.instance.IsNewGame);

                SaveManager.instance.ProgramStartInitialize();
                Assert.True(SaveManager.instance.GetSaveFile().IsSame(state));
                Assert.False(SaveManager.instance.IsNewGame);
                Assert.True(EventFlagsSave.ContainsFlag(StoryEventFlags.CompletedGhost));
            }
            finally
            {
                EventFlagsSave.RemoveFlag(StoryEventFlags.CompletedGhost);
                ResetSave();
            }
        }

        [Fact]
        public void AGameIsNewUntilAnythingChangesAndAgainAfterDeleteSaveFile()
        {
            ResetSave();
            Assert.True(SaveManager.instance.IsNewGame);
            SaveState state = SaveState.GetDefault();
            // A single tick on the time stamp is enough to make the state differ from the default
            // and end the new game.
            state.time_stamp++;
            SaveLube.PlayerPosition = state;
            Assert.False(SaveManager.instance.IsNewGame);

            DeleteSaveFile node = new DeleteSaveFile();
            BTresult result = BTresult.Running;
            // DeleteSaveFile is a behaviour tree node that may need several ticks. It is ticked at
            // 60 fps with a 10 ms sleep until it leaves Running, for at most 200 ticks, and the
            // assertion below fails if it never finishes.
            for (int tick = 0; tick < 200 && result == BTresult.Running; tick++)
            {
                result = node.Run(new TickData(1f / 60, tick));
                Thread.Sleep(10);
            }
            Assert.Equal(BTresult.Success, result);
            Assert.True(SaveManager.instance.IsNewGame);
        }

        [Fact]
        public void ACorruptSaveStartsANewGame()
        {
            SaveState state = SaveState.GetDefault();
            // Moving 8 px off the default makes the written state not a new game, so IsNewGame
            // afterwards comes from the truncated file being read.
            state.position.X += 8;
            SaveLube.PlayerPosition = state;
            SaveLube.SaveCombinedSaveFile();
            byte[] bytes = File.ReadAllBytes("Content/Saves/combined.sav");
            // cut off halfway, as a crash while writing would leave it
            File.WriteAllBytes("Content/Saves/combined.sav", bytes[..(bytes.Length / 2)]);
            SaveLube.DeleteSaves();

            SaveManager.instance.ProgramStartInitialize();
            Assert.True(SaveManager.instance.IsNewGame);
            ResetSave();
        }

        [Fact]
        public void ASoundSettingIsSavedAndReloaded()
        {
            SoundPrefs original = SoundPrefsRuntime.instance.GetPrefs();
            SoundPrefs changed = original;
            changed.music_on = !original.music_on;
            // Switching between 0.5 and 0.25 always gives a value different from the original,
            // whatever it was.
            changed.master = original.master == 0.5f ? 0.25f : 0.5f;
            SoundPrefsRuntime.instance.SetPrefs(changed);
            try
            {
                // Dropping the instance makes Initialize build a new one, so the values checked
                // below are read from disk rather than kept in memory.
                SoundPrefsRuntime.instance = null;
                SoundPrefsRuntime.Initialize();
                Assert.Equal(changed.music_on, SoundPrefsRuntime.instance.GetPrefs().music_on);
                Assert.Equal(changed.master, SoundPrefsRuntime.instance.GetPrefs().master);
            }
            finally
            {
                SoundPrefsRuntime.instance.SetPrefs(original);
            }

            // a resource kept encrypted is written encrypted and read back
            File.Delete("Content/SavesPerma/encrypted_test.set");
            // Passing true keeps the file encrypted. The second Acquire reads it back, and
            // LoadEncrypted then reads the same file without going through Acquire.
            ISavedResource<SoundPrefs>.Acquire("SavesPerma", "encrypted_test.set", true, out SoundPrefs defaults).SetResource(changed);
            ISavedResource<SoundPrefs>.Acquire("SavesPerma", "encrypted_test.set", true, out SoundPrefs reloaded);
            Assert.Equal(changed.master, reloaded.master);
            Assert.Equal(changed.master, SaveHelper.LoadEncrypted<SoundPrefs>("SavesPerma", "encrypted_test.set", out _).master);
            File.Delete("Content/SavesPerma/encrypted_test.set");
        }
    }
}
