/*
 * Cuts the eight OwlBabe frames from a 32x40 grid region at (736, 0) of the sprite sheet. It
 * stores them in a dictionary keyed by SpriteKey, which GetSprite reads through the base class's
 * _GetSprite. Each frame shares a bottom-centre origin of (0.5, 1).
 */
using EntityComponent;
using Microsoft.Xna.Framework;
using System.Collections.Generic;

namespace JumpKing.JKMemory.KingSpriteLayers
{
    public class OwlBabe : IKingSpriteGroup, IKingInterface<OwlBabe.SpriteKey>
    {
        public enum SpriteKey
        {
            Step_0,
            Step_1,
            Notice,
            Panic_0,
            Panic_1,
            InLove,
            Anticipating_0,
            Anticipating_1
        }

        public Sprite GetSprite(SpriteKey p_key)
        {
            return _GetSprite(p_key);
        }

        /// <summary>
        /// Frames fill rows of three cells: Step and Notice on row 0, Panic and InLove on row 1,
        /// and the two Anticipating frames on row 2. Each key is added once, since Dictionary.Add
        /// throws on a repeat.
        /// </summary>
        protected override Dictionary<int, Sprite> MySampleSprites(Microsoft.Xna.Framework.Graphics.Texture2D p_tex)
        {
            Dictionary<int, Sprite> res = new Dictionary<int, Sprite>();

            // Size: 32x40 Off: 736,0
            Point mySize = new Point(32, 40);
            Point myOffset = new Point(736, 0);
            var myOrigin = new Vector2(0.5f, 1);

            res.Add((int)SpriteKey.Step_0, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(0, 0, mySize, myOffset), myOrigin));
            res.Add((int)SpriteKey.Step_1, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(1, 0, mySize, myOffset), myOrigin));
            res.Add((int)SpriteKey.Notice, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(2, 0, mySize, myOffset), myOrigin));
            res.Add((int)SpriteKey.Panic_0, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(0, 1, mySize, myOffset), myOrigin));
            res.Add((int)SpriteKey.Panic_1, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(1, 1, mySize, myOffset), myOrigin));
            res.Add((int)SpriteKey.InLove, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(2, 1, mySize, myOffset), myOrigin));
            res.Add((int)SpriteKey.Anticipating_0, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(0, 2, mySize, myOffset), myOrigin));
            res.Add((int)SpriteKey.Anticipating_1, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(1, 2, mySize, myOffset), myOrigin));

            return res;
        }
    }
}
