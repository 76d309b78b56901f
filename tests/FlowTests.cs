using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using BehaviorTree;
using JumpKing;
using JumpKing.Controller;
using JumpKing.GameManager.MultiEnding;
using JumpKing.PauseMenu;
using JumpKing.SaveThread;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Tests
{
    // The game's state machine (JumpGame.MakeBT) driven frame by frame through Game1 (one update a frame),
    // with keys held on a keyboard the test adds to the game's ControllerManager.
    [Collection("Game")]
    public class FlowTests : IDisposable
    {
        readonly GameFixture m_fixture;
        readonly HeldKeys m_keys = new HeldKeys("flow_tests_keyboard");
        readonly List<PadInstance> m_pads;

        public FlowTests(GameFixture p_fixture)
        {
            m_fixture = p_fixture;
            m_fixture.Game.IsFixedTimeStep = false;
            m_pads = (List<PadInstance>)typeof(ControllerManager).GetField("m_pads", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ControllerManager.instance);
            m_pads.Add(new PadInstance(m_keys));
        }

        public void Dispose()
        {
            m_pads.RemoveAll(p => p.GetPad() == m_keys);
            m_fixture.Game.IsFixedTimeStep = true;
        }

        static IBTnode State(string p_field)
        {
            return (IBTnode)typeof(JumpGame).GetField(p_field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(JumpGame.instance);
        }

        // Runs frames until the state runs. A tapped key is down every other frame, a held key always.
        void RunUntil(string p_state, Keys p_key = Keys.None, bool p_hold = false, int p_max_frames = 5000)
        {
            IBTnode state = State(p_state);
            for (int i = 0; i < p_max_frames && !state.IsRunning(); i++)
            {
                m_keys.held = p_key != Keys.None && (p_hold || i % 2 == 0) ? new[] { (int)p_key } : new int[0];
                m_fixture.Frames(1);
            }
            m_keys.held = new int[0];
            Assert.True(state.IsRunning(), p_state + " did not start");
        }

        // From the logo (or a game left running) through the title's Continue to the intro, with the
        // king saved at p_position.
        void ContinueAt(Vector2 p_position)
        {
            if (State("m_game_loop").IsRunning())
            {
                PauseManager.instance.OnExitToMenu();
            }
            RunUntil("m_gallero_logo");
            for (int i = 0; i < 100 && !SaveManager.instance.IsSafe; i++)
            {
                Thread.Sleep(10);
            }
            SaveState save = SaveState.GetDefault();
            save.position = p_position;
            SaveLube.PlayerPosition = save;

            RunUntil("m_intro", Keys.Space);
        }

        [Theory]
        [InlineData(42, 340, "Normal")]
        [InlineData(99, 110, "NewBabePlus")]
        [InlineData(153, 260, "Ghost")]
        public void StandingAtTheWinSpotPlaysThatEndingThenPictureStatsAndLogo(int p_screen0, int p_x, string p_ending)
        {
            // standing on the ledge where the ending's actors stand
            ContinueAt(new Vector2(p_x, 144 - 26 - p_screen0 * Game1.HEIGHT));

            RunUntil("m_ending", p_max_frames: 1000);
            Assert.Equal(p_ending, GameEnding.GetEnding().ToString());

            // holding pause skips the cutscene and credits
            RunUntil("m_ending_picture", Keys.Escape, p_hold: true, p_max_frames: 100);
            RunUntil("m_stats_screen", Keys.Space);
            RunUntil("m_gallero_logo", Keys.Space);
            // the finished run's save is wiped
            Assert.True(SaveManager.instance.IsNewGame);
        }

        [Fact]
        public void SaveAndExitLeavesTheGameAndReturnsToTheLogoWithTheSaveKept()
        {
            Vector2 start = SaveState.GetDefault().position + new Vector2(-40, 0);
            ContinueAt(start);
            RunUntil("m_game_loop", p_max_frames: 1000);
            m_fixture.Frames(60);

            PauseManager.instance.OnExitToMenu();
            RunUntil("m_lose_game", p_max_frames: 2);
            RunUntil("m_gallero_logo", p_max_frames: 100);

            Assert.False(SaveManager.instance.IsNewGame);
            Assert.Equal(start.X, SaveLube.PlayerPosition.position.X, 0);
        }
    }
}
