/*
 * Cuts seven OwlGargoyle frames from a 32x32 grid region at (736, 88) of the sprite sheet.
 * GetSprite reads them by SpriteKey through the base class's _GetSprite, and each is anchored at
 * the bottom centre.
 */
using EntityComponent;
using Microsoft.Xna.Framework;
using System.Collections.Generic;

namespace JumpKing.JKMemory.KingSpriteLayers
{
    public class OwlGargoyle : IKingSpriteGroup, IKingInterface<OwlGargoyle.SpriteKey>
    {
        public enum SpriteKey
        {
            StepOnMe,
            Notice,
            Panic_0,
            Panic_1,
            Run_0,
            Run_1,
            Hide
        }

        public Sprite GetSprite(SpriteKey p_key)
        {
            return _GetSprite(p_key);
        }

        protected override Dictionary<int, Sprite> MySampleSprites(Microsoft.Xna.Framework.Graphics.Texture2D p_tex)
        {
            Dictionary<int, Sprite> res = new Dictionary<int, Sprite>();

            // Size: 32x32 Off: 736,88
            Point mySize = new Point(32, 32);
            Point myOffset = new Point(736, 88);
            var myOrigin = new Vector2(0.5f, 1);

            // StepOnMe is taken from column 2 of row 0. The remaining keys fill rows 1 and 2,
            // three per row, in enum order.
            res.Add((int)SpriteKey.StepOnMe, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(2, 0, mySize, myOffset), myOrigin));
            res.Add((int)SpriteKey.Notice, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(0, 1, mySize, myOffset), myOrigin));
            res.Add((int)SpriteKey.Panic_0, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(1, 1, mySize, myOffset), myOrigin));
            res.Add((int)SpriteKey.Panic_1, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(2, 1, mySize, myOffset), myOrigin));
            res.Add((int)SpriteKey.Run_0, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(0, 2, mySize, myOffset), myOrigin));
            res.Add((int)SpriteKey.Run_1, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(1, 2, mySize, myOffset), myOrigin));
            res.Add((int)SpriteKey.Hide, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(2, 2, mySize, myOffset), myOrigin));

            return res;
        }
    }
}
