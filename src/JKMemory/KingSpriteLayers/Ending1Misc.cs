/*
 * Supplies the ending's king-snatch and cherub frames from a shared texture. Frames are keyed by
 * each SpriteKey's int value and looked up through GetSprite.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace JumpKing.JKMemory.KingSpriteLayers
{
    public class Ending1Misc : IKingSpriteGroup, IKingInterface<Ending1Misc.SpriteKey>
    {
        public enum SpriteKey : int
        {
            KingSnatch_0,
            KingSnatch_1,

            CherubsDeliver_0,
            CherubsDeliver_1,
            CherubsEscape_0,
            CherubsEscape_1
        }

        private const int RES = 32;
        public Sprite GetSprite(Ending1Misc.SpriteKey p_key) { return _GetSprite((int)p_key); }
        protected override Dictionary<int, Sprite> MySampleSprites(Texture2D p_tex)
        {
            Dictionary<int, Sprite> ret = new Dictionary<int, Sprite>();

            // Only the two snatch frames pass this center; the cherub frames are built with
            // CreateCenteredSprite instead.
            Vector2 cent_feet = new Vector2(0.5f, 1f);

            ret.Add((int)SpriteKey.KingSnatch_0, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(0, 0, RES), cent_feet));
            // The second snatch frame uses a 64 by 32 size, twice as wide as the 32-pixel square
            // of KingSnatch_0, taken at indexes (2, 3).
            ret.Add((int)SpriteKey.KingSnatch_1, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(2, 3, new Point(64, RES)), cent_feet));
            //cherub thingies
            ret.Add((int)SpriteKey.CherubsDeliver_0, Sprite.CreateCenteredSprite(p_tex, ContentUtil.GetRect(6, 0, RES)));
            // Together with the line above, the four cherub frames all use first index 6, with
            // second indexes 0 to 3 in key order.
            ret.Add((int)SpriteKey.CherubsDeliver_1, Sprite.CreateCenteredSprite(p_tex, ContentUtil.GetRect(6, 1, RES)));
            ret.Add((int)SpriteKey.CherubsEscape_0, Sprite.CreateCenteredSprite(p_tex, ContentUtil.GetRect(6, 2, RES)));
            ret.Add((int)SpriteKey.CherubsEscape_1, Sprite.CreateCenteredSprite(p_tex, ContentUtil.GetRect(6, 3, RES)));
            return ret;
        }
    }
}
