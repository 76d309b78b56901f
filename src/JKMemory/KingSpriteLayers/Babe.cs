/*
 * Maps each Babe sprite key to a centered frame cut from a shared texture with a 32-pixel cell
 * size. The frames go into a dictionary keyed by each key's int value, and callers fetch them
 * through GetSprite.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;

namespace JumpKing.JKMemory.KingSpriteLayers
{
    public class Babe : IKingSpriteGroup, IKingInterface<Babe.SpriteKey>
    {
        public enum SpriteKey : int
        {
            BabeIdle_0,
            BabeIdle_1,
            BabeIdle_2,
            BabeJump_0,
            BabeJump_1,
            BabeJump_2,
            BabeJump_3,
            BabeKiss
        }

        /// <summary>
        /// Cell size passed to ContentUtil.GetRect for every frame below.
        /// </summary>
        private const int RES = 32;
        /// <summary>
        /// Casts the key to its int value, the same value MySampleSprites used as the dictionary
        /// key. For example, BabeIdle_0 is 0 and BabeKiss is 7.
        /// </summary>
        public Sprite GetSprite(Babe.SpriteKey p_key) { return _GetSprite((int)p_key); }
        protected override Dictionary<int, Sprite> MySampleSprites(Texture2D p_tex)
        {
            // Idle frames step the first index from 3 to 5 on second index 0. Jump frames use
            // second index 1 and step the first index from 5 down to 2, the reverse of the key
            // order. A repeated key would make this initializer throw.
            return new Dictionary<int, Sprite>()
            {
                { (int)SpriteKey.BabeKiss, Sprite.CreateCenteredSprite(p_tex, ContentUtil.GetRect(2, 0, RES))},
                { (int)SpriteKey.BabeIdle_0, Sprite.CreateCenteredSprite(p_tex, ContentUtil.GetRect(3, 0, RES))},
                { (int)SpriteKey.BabeIdle_1, Sprite.CreateCenteredSprite(p_tex, ContentUtil.GetRect(4, 0, RES))},
                { (int)SpriteKey.BabeIdle_2, Sprite.CreateCenteredSprite(p_tex, ContentUtil.GetRect(5, 0, RES))},
                { (int)SpriteKey.BabeJump_0, Sprite.CreateCenteredSprite(p_tex, ContentUtil.GetRect(5, 1, RES))},
                { (int)SpriteKey.BabeJump_1, Sprite.CreateCenteredSprite(p_tex, ContentUtil.GetRect(4, 1, RES))},
                { (int)SpriteKey.BabeJump_2, Sprite.CreateCenteredSprite(p_tex, ContentUtil.GetRect(3, 1, RES))},
                { (int)SpriteKey.BabeJump_3, Sprite.CreateCenteredSprite(p_tex, ContentUtil.GetRect(2, 1, RES))},
            };
        }
    }
}
