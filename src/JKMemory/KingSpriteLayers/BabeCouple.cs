/*
 * Builds the couple's idle, walk, charge, jump and flight frames from a shared texture, keyed by
 * the int value of each SpriteKey. Small frames use 32-pixel cells and share one center. Jump and
 * flight frames use 64-pixel cells and share a center computed once by Sprite.MakePixelCenter.
 * GetSprite then reads frames back by key.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace JumpKing.JKMemory.KingSpriteLayers
{
    public class BabeCouple : IKingSpriteGroup, IKingInterface<BabeCouple.SpriteKey>
    {
        public enum SpriteKey : int
        {
            IdleLeft,
            IdleRight,
            Charge,

            WalkLeft_0,
            WalkLeft_1,
            WalkLeft_2,

            WalkRight_0,
            WalkRight_1,
            WalkRight_2,

            JumpDunk,
            JumpParasol,

            Flying_0,
            Flying_1,
            Flying_2,

            FlyingUpskirt_0,
            FlyingUpskirt_1,
            FlyingUpskirt_2
        }
        /// <summary>
        /// Looks up by the key's int value, matching the keys MySampleSprites adds; all 17 keys are
        /// added there.
        /// </summary>
        public Sprite GetSprite(BabeCouple.SpriteKey p_key) { return _GetSprite((int)p_key); }
        protected override Dictionary<int, Sprite> MySampleSprites(Texture2D p_tex)
        {
            Dictionary<int, Sprite> ret = new Dictionary<int, Sprite>();

            const int RES = 32;
            const int RES_BIG = 64;
            // Shared by every 32-pixel frame, so all of them pass the same center (0.5, 1).
            Vector2 cent_feet = new Vector2(0.5f, 1);
            // Built from a (0.5, 0.5) point, a (0, 16) pixel offset and a 32 by 96 size (RES by
            // RES * 3). All eight 64-pixel frames share this center.
            Vector2 cent_feet_big = Sprite.MakePixelCenter(new Vector2(0.5f, 0.5f), new Point(0, 16), new Point(RES, RES * 3));

            ret.Add((int)SpriteKey.IdleLeft, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(0, 1, RES), cent_feet));
            ret.Add((int)SpriteKey.IdleRight, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(1, 1, RES), cent_feet));
            ret.Add((int)SpriteKey.Charge, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(1, 0, RES), cent_feet));

            // Big frames pass half-step second indexes (1.5, 2.5 and 3.5) together with the
            // 64-pixel size instead of whole indexes.
            ret.Add((int)SpriteKey.JumpDunk, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(1, 1.5f, RES_BIG), cent_feet_big));
            ret.Add((int)SpriteKey.JumpParasol, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(0, 1.5f, RES_BIG), cent_feet_big));

            // Walk-left frames use first index 2, 1, 0 and walk-right frames use 5, 4, 3, both on
            // second index 2. Each runs downward while the key suffix runs upward.
            ret.Add((int)SpriteKey.WalkLeft_0, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(2, 2, RES), cent_feet));
            ret.Add((int)SpriteKey.WalkLeft_1, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(1, 2, RES), cent_feet));
            ret.Add((int)SpriteKey.WalkLeft_2, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(0, 2, RES), cent_feet));

            ret.Add((int)SpriteKey.WalkRight_0, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(5, 2, RES), cent_feet));
            ret.Add((int)SpriteKey.WalkRight_1, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(4, 2, RES), cent_feet));
            ret.Add((int)SpriteKey.WalkRight_2, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(3, 2, RES), cent_feet));

            ret.Add((int)SpriteKey.Flying_0, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(0, 2.5f, RES_BIG), cent_feet_big));
            ret.Add((int)SpriteKey.Flying_1, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(1, 2.5f, RES_BIG), cent_feet_big));
            ret.Add((int)SpriteKey.Flying_2, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(2, 2.5f, RES_BIG), cent_feet_big));

            ret.Add((int)SpriteKey.FlyingUpskirt_0, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(0, 3.5f, RES_BIG), cent_feet_big));
            ret.Add((int)SpriteKey.FlyingUpskirt_1, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(1, 3.5f, RES_BIG), cent_feet_big));
            ret.Add((int)SpriteKey.FlyingUpskirt_2, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(2, 3.5f, RES_BIG), cent_feet_big));

            // Dictionary.Add throws on a repeated key, so each SpriteKey must be added only once
            // above.
            return ret;
        }
    }
}
