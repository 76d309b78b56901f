using JumpKing;
using JumpKing.MiscSystems;
using JumpKing.XnaWrappers;
using Microsoft.Xna.Framework.Audio;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The game's timers and routines as CallbackManager runs them, one Update a frame. (The jump
    /// height and slope slide that rest on SolvonoMaths, and the content folders UltraContent loads,
    /// are checked in WorldTests and ContentTests.)
    /// </summary>
    [Collection("Game")]
    public class LibsTests
    {
        public LibsTests(GameFixture p_fixture)
        {
        }

        // One second of silence.
        static JKSound Silence(SoundType p_type)
        {
            return new JKSound(new SoundEffect(new byte[44100 * 2], 44100, AudioChannels.Mono), p_type);
        }

        static void Frames(int p_count)
        {
            for (int i = 0; i < p_count; i++)
            {
                Game1.callbackManager.Update(1f / 60f);
            }
        }

        [Fact]
        public void IntroMusicStartsItsLoopWhenTheIntroEndsUnlessPaused()
        {
            JKSound intro = Silence(SoundType.Music), loop = Silence(SoundType.Music);
            IntroLoopSFX music = new IntroLoopSFX(intro, loop);

            music.Play();
            Frames(55);
            Assert.Equal(JKSoundState.Stopped, loop.State);
            Frames(10);
            Assert.Equal(JKSoundState.Playing, loop.State);

            // a paused timer holds
            music.Stop();
            music.Play();
            music.Pause();
            Frames(90);
            Assert.Equal(JKSoundState.Stopped, loop.State);
            music.Stop();
        }

        [Fact]
        public void OneShotSoundPlaysEachSoundOfALargerPool()
        {
            var sound = new OneShotSound(new SoundEffect(new byte[44100 * 2], 44100, AudioChannels.Mono), SoundType.SFX, 5);
            for (int i = 0; i < 5; i++)
            {
                sound.PlayOneShot();
            }
            sound.Stop();
        }

        [Fact]
        public void AmbienceFadesInAndFadesOutToAStop()
        {
            JKSound wind = Silence(SoundType.Ambience);
            FadeAmbience ambience = new FadeAmbience(wind, 0.5f, 0.5f);

            ambience.Play();
            ambience.Volume = 1f;
            Frames(15);
            Assert.Equal(0.5f, wind.Volume, 0.001f);
            Frames(15);
            Assert.Equal(1f, wind.Volume);

            // the fade out ends at exactly 0, which stops the sound
            ambience.Stop();
            Frames(29);
            Assert.Equal(JKSoundState.Playing, wind.State);
            Frames(1);
            Assert.Equal(0f, wind.Volume);
            Assert.Equal(JKSoundState.Stopped, wind.State);
        }
    }
}
