using System;
using System.IO;
using System.Linq;
using JumpKing.GogGalaxy;
using JumpKing.MiscSystems.Achievements;
using JumpKing.Player;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Tests in one xUnit collection do not run in parallel, so they share the single fixture one
    /// at a time.
    /// </summary>
    [Collection("Game")]
    public class AchievementTests
    {
        private readonly GameFixture m_fixture;

        public AchievementTests(GameFixture p_fixture)
        {
            m_fixture = p_fixture;
            // a frame lets the offline Galaxy stand-in finish the sign-in GalaxyManager started
            m_fixture.Frames(1);
        }

        [Fact]
        public void JumpsAndFallsAreCountedInTheCurrentStats()
        {
            PlayerStats before = AchievementManager.instance.GetCurrentStats();

            // Two jumps and one splat should raise jumps by 2 and falls by 1.
            PlayerEntity.OnJumpCall();
            PlayerEntity.OnJumpCall();
            PlayerEntity.OnSplatCall();

            PlayerStats after = AchievementManager.instance.GetCurrentStats();
            Assert.Equal(before.jumps + 2, after.jumps);
            Assert.Equal(before.falls + 1, after.falls);
        }

        [Fact]
        public void ThousandthJumpUnlocksItsAchievementOnce()
        {
            // stopped and started again, the stats are a new object, not the disposed one
            GalaxyManager galaxy = GalaxyManager.Instance;
            StatsAndAchievements stopped = galaxy.StatsAndAchievements;
            galaxy.ShutdownStatsAndAchievements();
            galaxy.StartStatsAndAchievements();
            Assert.NotSame(stopped, galaxy.StatsAndAchievements);

            AchievementRegister.CLEAR_ACHIEVEMENT_DEBUG();
            TextWriter stdout = Console.Out;
            StringWriter output = new StringWriter();
            // Standard output is redirected here and restored in the finally block, even if a call
            // throws.
            Console.SetOut(output);
            try
            {
                while (AchievementManager.instance.GetAllTimeStats().jumps < 1000)
                {
                    PlayerEntity.OnJumpCall();
                }
                // Two jumps past 1000 check that the unlock is not printed a second time.
                PlayerEntity.OnJumpCall();
                PlayerEntity.OnJumpCall();
                while (AchievementManager.instance.GetAllTimeStats().jumps < 20000)
                {
                    PlayerEntity.OnJumpCall();
                }
            }
            finally
            {
                Console.SetOut(stdout);
            }

            string[] lines = output.ToString().Split('\n');
            // Exactly one line must end with a space and the JUMP_1000 code. TrimEnd drops the
            // '\r' that splitting on '\n' leaves on Windows line ends.
            Assert.Single(lines, l => l.TrimEnd().EndsWith(" " + AchievementCode.JUMP_1000));
            // A JUMP_100000 line is expected only when the all-time count, carried over from
            // earlier play, has reached 100000.
            Assert.Equal(AchievementManager.instance.GetAllTimeStats().jumps >= 100000,
                lines.Any(l => l.TrimEnd().EndsWith(" " + AchievementCode.JUMP_100000)));
        }
    }
}
