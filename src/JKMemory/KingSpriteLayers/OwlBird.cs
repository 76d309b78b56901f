/*
 * Cuts the three GivingCrown frames, one row of 64x48 cells starting at (544, 336), and returns
 * them by SpriteKey through _GetSprite.
 */
using EntityComponent;
using Microsoft.Xna.Framework;
using System.Collections.Generic;

namespace JumpKing.JKMemory.KingSpriteLayers
{
    public class OwlBird : IKingSpriteGroup, IKingInterface<OwlBird.SpriteKey>
    {
        public enum SpriteKey
        {
            GivingCrown_0,
            GivingCrown_1,
            GivingCrown_2
        }

        public Sprite GetSprite(SpriteKey p_key)
        {
            return _GetSprite(p_key);
        }

        protected override Dictionary<int, Sprite> MySampleSprites(Microsoft.Xna.Framework.Graphics.Texture2D p_tex)
        {
            Dictionary<int, Sprite> res = new Dictionary<int, Sprite>();

            // Size: 64x48 Off: 544, 336
            Point mySize = new Point(64, 48);
            Point myOffset = new Point(544, 336);
            // Unlike the other groups shown, the origin here is the frame centre (0.5, 0.5) rather
            // than the bottom edge.
            var myOrigin = new Vector2(0.5f, 0.5f);

            res.Add((int)SpriteKey.GivingCrown_0, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(0, 0, mySize, myOffset), myOrigin));
            res.Add((int)SpriteKey.GivingCrown_1, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(1, 0, mySize, myOffset), myOrigin));
            res.Add((int)SpriteKey.GivingCrown_2, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(2, 0, mySize, myOffset), myOrigin));
            return res;
        }
    }
}
