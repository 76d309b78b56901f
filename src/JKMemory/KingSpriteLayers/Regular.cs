/*
 * Cuts the thirteen Regular frames from a 48x48 grid region at (224, 0) of the sprite sheet. It
 * exposes them by SpriteKey through the base class's _GetSprite, and each frame is anchored at its
 * bottom centre.
 */
using EntityComponent;
using Microsoft.Xna.Framework;
using System.Collections.Generic;

namespace JumpKing.JKMemory.KingSpriteLayers
{
    public class Regular : IKingSpriteGroup, IKingInterface<Regular.SpriteKey>
    {
        public enum SpriteKey
        {
            idle,
            walk_one,
            walk_smear,
            walk_two,
            jump_charge,
            jump_up,
            jump_fall,
            jump_bounce,
            splat,
            stretch_one,
            stretch_smear,
            stretch_two,
            look_up
        }

        /// <summary>
        /// The add order follows neither enum nor sheet order; jump_bounce and splat are added last
        /// but come from cells (0, 2) and (3, 1). Only the key passed to Add decides which frame
        /// each key returns.
        /// </summary>
        protected override Dictionary<int, Sprite> MySampleSprites(Microsoft.Xna.Framework.Graphics.Texture2D p_tex)
        {
            Dictionary<int, Sprite> res = new Dictionary<int, Sprite>();
            Point mySize = new Point(48, 48);
            Vector2 myOrigin = new Vector2(0.5f, 1);
            Point myOffset = new Point(224, 0);

            // Row 0 holds idle and the three walk frames, in columns 0 to 3.
            res.Add((int)SpriteKey.idle, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(0, 0, mySize, myOffset), myOrigin));
            res.Add((int)SpriteKey.walk_one, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(1, 0, mySize, myOffset), myOrigin));
            res.Add((int)SpriteKey.walk_smear, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(2, 0, mySize, myOffset), myOrigin));
            res.Add((int)SpriteKey.walk_two, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(3, 0, mySize, myOffset), myOrigin));
            res.Add((int)SpriteKey.jump_charge, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(0, 1, mySize, myOffset), myOrigin));
            res.Add((int)SpriteKey.jump_up, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(1, 1, mySize, myOffset), myOrigin));
            res.Add((int)SpriteKey.jump_fall, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(2, 1, mySize, myOffset), myOrigin));
            res.Add((int)SpriteKey.stretch_one, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(1, 2, mySize, myOffset), myOrigin));
            res.Add((int)SpriteKey.stretch_smear, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(2, 2, mySize, myOffset), myOrigin));
            res.Add((int)SpriteKey.stretch_two, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(3, 2, mySize, myOffset), myOrigin));
            res.Add((int)SpriteKey.jump_bounce, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(0, 2, mySize, myOffset), myOrigin));
            res.Add((int)SpriteKey.splat, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(3, 1, mySize, myOffset), myOrigin));
            // look_up is the only frame taken from row 3, at column 0.
            res.Add((int)SpriteKey.look_up, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(0, 3, mySize, myOffset), myOrigin));

            return res;
        }

        public Sprite GetSprite(SpriteKey p_key)
        {
            return _GetSprite(p_key);
        }
    }
}
