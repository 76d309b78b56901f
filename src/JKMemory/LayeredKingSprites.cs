/*
 * KingSprites samples ten sprite groups from one texture and keeps them in a fixed-order list.
 * LayeredKingSprites replaces every sampled sprite with a LayeredSprite wrapper so other
 * KingSprites sets can be stacked onto it. AddLayer and RemoveLayer walk both instances' group
 * lists in parallel, pairing group g and sprite i, and add or remove the other set's sprite in the
 * wrapper's Sprites list. UpdateArrays exposes animation sequences as arrays built from those
 * wrappers. IMicroContent holds one ContentManager asset behind the IJKContent loading hook.
 */
using System.Collections.Generic;
using JumpKing.XnaWrappers;
using Microsoft.Xna.Framework.Graphics;

namespace JumpKing.JKMemory
{
    /// <summary>
    /// Stores the asset name at construction and fills Asset only when MyLoad runs; until then
    /// Asset is default(T).
    /// </summary>
    internal class IMicroContent<T> : IJKContent
    {
        public IMicroContent(string assetName)
        {
            m_path = assetName;
        }
        protected override void MyLoad(Microsoft.Xna.Framework.Content.ContentManager p_loader)
        {
            m_asset = p_loader.Load<T>(m_path);
        }

        public T Asset { get { return m_asset; }}

        private string m_path;
        private T m_asset;
    }

    public class KingSprites
    {
        /// <summary>
        /// Groups are created, listed and then sampled, in that order. The field initializer
        /// creates m_groups before this body runs, so the list already exists for the Adds.
        /// </summary>
        public KingSprites(Texture2D p_tex)
        {
            regular = new JumpKing.JKMemory.KingSpriteLayers.Regular();
            babe = new JumpKing.JKMemory.KingSpriteLayers.Babe();
            babe_couple = new JumpKing.JKMemory.KingSpriteLayers.BabeCouple();
            regular_ending = new JumpKing.JKMemory.KingSpriteLayers.Ending1Misc();
            nbp_king = new JumpKing.JKMemory.KingSpriteLayers.NBPKing();
            nbp_babe = new JumpKing.JKMemory.KingSpriteLayers.NBPBabe();
            owl_king = new JumpKing.JKMemory.KingSpriteLayers.OwlKing();
            owl_babe = new JumpKing.JKMemory.KingSpriteLayers.OwlBabe();
            owl_gargoyle = new JumpKing.JKMemory.KingSpriteLayers.OwlGargoyle();
            owl_bird = new KingSpriteLayers.OwlBird();

            // AddLayer and RemoveLayer match groups between two instances by index in this list.
            // Both instances must therefore be built by this constructor in this same order.
            m_groups.Add(regular);
            m_groups.Add(babe);
            m_groups.Add(babe_couple);
            m_groups.Add(regular_ending);
            m_groups.Add(nbp_king);
            m_groups.Add(nbp_babe);
            m_groups.Add(owl_king);
            m_groups.Add(owl_babe);
            m_groups.Add(owl_gargoyle);
            m_groups.Add(owl_bird);

            // Every group of one instance samples the same texture, p_tex.
            foreach (IKingSpriteGroup g in m_groups)
            {
                g.SampleSprites(p_tex);
            }
        }

        public readonly KingSpriteLayers.Regular regular;
        public readonly KingSpriteLayers.Babe babe;
        public readonly KingSpriteLayers.BabeCouple babe_couple;
        public readonly KingSpriteLayers.Ending1Misc regular_ending;
        public readonly KingSpriteLayers.NBPKing nbp_king;
        public readonly KingSpriteLayers.NBPBabe nbp_babe;
        public readonly KingSpriteLayers.OwlKing owl_king;
        public readonly KingSpriteLayers.OwlBabe owl_babe;
        public readonly KingSpriteLayers.OwlGargoyle owl_gargoyle;

        public readonly KingSpriteLayers.OwlBird owl_bird;

        /// <summary>
        /// Public and mutable, because AddLayer and RemoveLayer read another instance's list
        /// through it by index.
        /// </summary>
        public List<IKingSpriteGroup> m_groups = new List<IKingSpriteGroup>();

    }

    public class LayeredKingSprites : KingSprites
    {
        public Sprite[] BabeIdle;
        public Sprite[] BabeJump;
        public Sprite[] KingSnatch;
        public Sprite[] CherubsDeliver;
        public Sprite[] CherubsEscape;
        public Sprite[] NBPCherubsDeliver;
        public Sprite[] NBPCherubsEscape;

        public Sprite[] Flying;
        public Sprite[] FlyingUpskirt;

        /// <summary>
        /// Copies the current sprite references into the arrays. It must run after the constructor
        /// wraps the sprites; otherwise the arrays would hold the plain sprites and would not see
        /// layers added to the wrappers.
        /// </summary>
        protected void UpdateArrays()
        {
            BabeIdle = new Sprite[] {
                    babe.GetSprite(KingSpriteLayers.Babe.SpriteKey.BabeIdle_0),
                    babe.GetSprite(KingSpriteLayers.Babe.SpriteKey.BabeIdle_1),
                    babe.GetSprite(KingSpriteLayers.Babe.SpriteKey.BabeIdle_2)
                };

            BabeJump = new Sprite[]
                {
                    babe.GetSprite(KingSpriteLayers.Babe.SpriteKey.BabeJump_0),
                    babe.GetSprite(KingSpriteLayers.Babe.SpriteKey.BabeJump_1),
                    babe.GetSprite(KingSpriteLayers.Babe.SpriteKey.BabeJump_2),
                    babe.GetSprite(KingSpriteLayers.Babe.SpriteKey.BabeJump_3)
                };

            // The snatch sequence starts with the regular idle frame and continues with the two
            // Ending1Misc snatch frames.
            KingSnatch = new Sprite[] {
                    regular._GetSprite(KingSpriteLayers.Regular.SpriteKey.idle),
                    regular_ending.GetSprite(KingSpriteLayers.Ending1Misc.SpriteKey.KingSnatch_0),
                    regular_ending.GetSprite(KingSpriteLayers.Ending1Misc.SpriteKey.KingSnatch_1)
                };

            CherubsDeliver = new Sprite[] {
                    regular_ending.GetSprite(KingSpriteLayers.Ending1Misc.SpriteKey.CherubsDeliver_0),
                    regular_ending.GetSprite(KingSpriteLayers.Ending1Misc.SpriteKey.CherubsDeliver_1)
                };

            CherubsEscape = new Sprite[] {
                    regular_ending.GetSprite(KingSpriteLayers.Ending1Misc.SpriteKey.CherubsEscape_0),
                    regular_ending.GetSprite(KingSpriteLayers.Ending1Misc.SpriteKey.CherubsEscape_1)
                };

            Flying = new Sprite[]
                {
                    babe_couple.GetSprite(KingSpriteLayers.BabeCouple.SpriteKey.Flying_0),
                    babe_couple.GetSprite(KingSpriteLayers.BabeCouple.SpriteKey.Flying_1),
                    babe_couple.GetSprite(KingSpriteLayers.BabeCouple.SpriteKey.Flying_2)
                };

            FlyingUpskirt = new Sprite[]
                {
                    babe_couple.GetSprite(KingSpriteLayers.BabeCouple.SpriteKey.FlyingUpskirt_0),
                    babe_couple.GetSprite(KingSpriteLayers.BabeCouple.SpriteKey.FlyingUpskirt_1),
                    babe_couple.GetSprite(KingSpriteLayers.BabeCouple.SpriteKey.FlyingUpskirt_2)
                };

            // These cherub arrays take nbp_king's keys, not regular_ending's.
            NBPCherubsDeliver = new Sprite[] {
                    nbp_king.GetSprite(KingSpriteLayers.NBPKing.SpriteKey.CherubDeliver_0),
                    nbp_king.GetSprite(KingSpriteLayers.NBPKing.SpriteKey.CherubDeliver_1)
                };

            NBPCherubsEscape = new Sprite[] {
                    nbp_king.GetSprite(KingSpriteLayers.NBPKing.SpriteKey.CherubEscape_0),
                    nbp_king.GetSprite(KingSpriteLayers.NBPKing.SpriteKey.CherubEscape_1)
                };
        }

        public LayeredKingSprites(Texture2D p_tex) : base(p_tex)
        {
            // The base constructor has already sampled every group here. Each slot i from 0 to
            // Count - 1 holds a plain sprite, which is replaced by a LayeredSprite built around
            // it.
            foreach (IKingSpriteGroup m in m_groups)
            {
                for (int i = 0; i < m.Count; ++i)
                {
                    m._SetSprite(i, new XnaWrappers.LayeredSprite(m._GetSprite(i)));
                }
            }
            UpdateArrays();
        }

        private XnaWrappers.LayeredSprite Copy(Sprite p_copy)
        {
            return new XnaWrappers.LayeredSprite(p_copy);
        }
        /// <summary>
        /// Wraps each element in a new LayeredSprite, returning an array of the same length and
        /// order.
        /// </summary>
        private XnaWrappers.LayeredSprite[] Copy(Sprite[] p_copy)
        {
            XnaWrappers.LayeredSprite[] ret = new XnaWrappers.LayeredSprite[p_copy.Length];
            for (int i = 0; i < ret.Length; ++i)
            {
                ret[i] = Copy(p_copy[i]);
            }
            return ret;
        }

        /// <summary>
        /// Appends sprite i of group g in p_layer to the Sprites list of this instance's matching
        /// wrapper. p_layer needs the same group order and at least as many sprites per group.
        /// Adding the same set twice appends it twice.
        /// </summary>
        internal void AddLayer(KingSprites p_layer)
        {
            for (int g = 0; g < m_groups.Count; ++g)
            {
                IKingSpriteGroup m = m_groups[g];
                IKingSpriteGroup l = p_layer.m_groups[g];
                for (int i = 0; i < m.Count; ++i)
                {
                    (m._GetSprite(i) as LayeredSprite).Sprites.Add(l._GetSprite(i));
                }
            }
        }

        private void Remove(Sprite p_add_to, Sprite p_remove)
        {
            (p_add_to as LayeredSprite).Sprites.Remove(p_remove);
        }
        /// <summary>
        /// Pairs the two arrays by index, so p_remove must be at least as long as p_add_to.
        /// </summary>
        private void Remove(Sprite[] p_add_to, Sprite[] p_remove)
        {
            for (int i = 0; i < p_add_to.Length; ++i)
            {
                (p_add_to[i] as LayeredSprite).Sprites.Remove(p_remove[i]);
            }
        }

        /// <summary>
        /// Reverses AddLayer. List.Remove drops only the first matching entry, so a set added twice
        /// needs two removals. Removing a set that was never added leaves the lists unchanged.
        /// </summary>
        internal void RemoveLayer(KingSprites p_layer)
        {
            for (int g = 0; g < m_groups.Count; ++g)
            {
                IKingSpriteGroup m = m_groups[g];
                IKingSpriteGroup l = p_layer.m_groups[g];
                for (int i = 0; i < m.Count; ++i)
                {
                    (m._GetSprite(i) as LayeredSprite).Sprites.Remove(l._GetSprite(i));
                }
            }
        }

    }
}
