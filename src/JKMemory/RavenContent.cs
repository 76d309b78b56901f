/*
 * Loads the bird flight sound from the audio folder and wraps it as an SFX-category JKSound for
 * later playback.
 */
using JumpKing.XnaWrappers;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace JumpKing.JKMemory
{
	class RavenContent : IJKContent
	{
		public JKSound BirdFly;

		protected override void MyLoad(ContentManager p_loader)
		{
			BirdFly = new JKSound(p_loader.Load<SoundEffect>(@"audio/bird_fly"), SoundType.SFX);
		}
	}
}
