/*
 * Manages one sound asset. Load fetches the SoundEffect through an IMicroContent holder and wraps
 * it in a JKSound of the stored type; Unload reverses both steps.
 */
using System;
using Microsoft.Xna.Framework.Audio;
using JumpKing.XnaWrappers;

namespace JumpKing.JKMemory.ManagedAssets
{
    public class ManagedSound : IManagedAsset
    {
        private XnaWrappers.JKSound m_jksound;
        private IMicroContent<SoundEffect> m_content;
        private XnaWrappers.SoundType m_type;
        public JumpKing.XnaWrappers.JKSound sound { get { return m_jksound; } }
        public ManagedSound(string assetName, XnaWrappers.SoundType p_type)
        {
            m_content = new IMicroContent<SoundEffect>(assetName);
            m_type = p_type;
        }

        public void Load()
        {
            // A second Load without an Unload in between throws.
            if (m_jksound != null) throw new Exception("bad management");
            m_content.Load();
            m_jksound = new XnaWrappers.JKSound(m_content.Asset, m_type);
        }

        public void Unload()
        {
            m_content.Unload();
            m_jksound.Dispose();
            m_jksound = null;
        }

        public bool IsLoaded()
        {
            // Reports the content holder's state, not whether the JKSound wrapper exists.
            return m_content != null && m_content.IsLoaded();
        }
    }
}
