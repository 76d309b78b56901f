/*
 * Loads two shared sound effects, NewLocation and Plink, as SFX-type JKSound objects when this
 * content is loaded.
 */
using JumpKing.JKMemory;
using JumpKing.XnaWrappers;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;

namespace JumpKing.JKMemory
{
    class GlobalAudio : IJKContent
    {
        public JKSound NewLocation;
        public JKSound Plink;

        protected override void MyLoad(ContentManager p_loader)
        {
            NewLocation = new JKSound(p_loader.Load<SoundEffect>("audio/new_location"), SoundType.SFX);
            Plink = new JKSound(p_loader.Load<SoundEffect>("audio/plink"), SoundType.SFX);
        }
    }
}
