/*
 * Cuts the babe's ground, floating, jump, kiss, laugh, crown and bird-grab frames from a region of
 * the shared texture. The region starts at pixel (416, 0) and uses 32 by 40 cells. MySampleSprites
 * fills a dictionary keyed by each SpriteKey's int value, and GetSprite reads single frames back.
 * Six helper methods bundle the three-frame idle loops into arrays. Every frame passes the same
 * feet center except the last crown frame, which spans a double-width rectangle with an adjusted
 * center.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace JumpKing.JKMemory.KingSpriteLayers
{
    public class NBPBabe : IKingSpriteGroup, IKingInterface<NBPBabe.SpriteKey>
    {
        /// <summary>
        /// The dictionary is keyed by each key's int value, not by its place in the texture, and
        /// the declaration order differs from the texture rows. Inserting a key renumbers every key
        /// after it.
        /// </summary>
        public enum SpriteKey : int
        {
            BabeGroundIdle_0, BabeGroundIdle_1, BabeGroundIdle_2,
            BabeFloatIdleCrown_0, BabeFloatIdleCrown_1, BabeFloatIdleCrown_2,
            
            BabeFloatIdle_0, BabeFloatIdle_1, BabeFloatIdle_2,
            BabeFloatIdleImpressed_0, BabeFloatIdleImpressed_1, BabeFloatIdleImpressed_2,
            BabeFloatIdleArm_0, BabeFloatIdleArm_1, BabeFloatIdleArm_2,
            BabeFloatIdleArm2_0, BabeFloatIdleArm2_1, BabeFloatIdleArm2_2,
            
            BabeJump_0, BabeJump_1, BabeJump_2,
            BabeKiss,
            BabeLaugh_0, BabeLaugh_1,
            BabeGiveCrown_0, BabeGiveCrown_1, BabeGiveCrown_2,
            BabeBirdGrabbed_0, BabeBirdGrabbed_1, BabeBirdGrabbed_2
        }
        /// <summary>
        /// Builds a new array on every call from keys _0 to _2 in order. The array is fresh but its
        /// elements are the stored sprite objects, and the five float helpers below work the same
        /// way.
        /// </summary>
        public Sprite[] GetGroundIdle()
        {
            return new Sprite[]
            {
                GetSprite(SpriteKey.BabeGroundIdle_0),
                GetSprite(SpriteKey.BabeGroundIdle_1),
                GetSprite(SpriteKey.BabeGroundIdle_2)
            };
        }
        public Sprite[] GetFloatIdleCrown()
        {
            return new Sprite[]
            {
                GetSprite(SpriteKey.BabeFloatIdleCrown_0),
                GetSprite(SpriteKey.BabeFloatIdleCrown_1),
                GetSprite(SpriteKey.BabeFloatIdleCrown_2)
            };
        }
        public Sprite[] GetFloatIdle()
        {
            return new Sprite[]
            {
                GetSprite(SpriteKey.BabeFloatIdle_0),
                GetSprite(SpriteKey.BabeFloatIdle_1),
                GetSprite(SpriteKey.BabeFloatIdle_2)
            };
        }
        public Sprite[] GetFloatIdleImpressed()
        {
            return new Sprite[]
            {
                GetSprite(SpriteKey.BabeFloatIdleImpressed_0),
                GetSprite(SpriteKey.BabeFloatIdleImpressed_1),
                GetSprite(SpriteKey.BabeFloatIdleImpressed_2)
            };
        }
        public Sprite[] GetFloatIdleArm()
        {
            return new Sprite[]
            {
                GetSprite(SpriteKey.BabeFloatIdleArm_0),
                GetSprite(SpriteKey.BabeFloatIdleArm_1),
                GetSprite(SpriteKey.BabeFloatIdleArm_2)
            };
        }
        public Sprite[] GetFloatIdleArm2()
        {
            return new Sprite[]
            {
                GetSprite(SpriteKey.BabeFloatIdleArm2_0),
                GetSprite(SpriteKey.BabeFloatIdleArm2_1),
                GetSprite(SpriteKey.BabeFloatIdleArm2_2)
            };
        }

        /// <summary>
        /// Returns the sprite MySampleSprites stored under this key.
        /// </summary>
        public Sprite GetSprite(SpriteKey p_key) { return _GetSprite(p_key); }
        protected override Dictionary<int, Sprite> MySampleSprites(Texture2D p_tex)
        {
            Dictionary<int, Sprite> ret = new Dictionary<int, Sprite>();

            

            // Every rectangle below passes this 32 by 40 cell size and this pixel origin, so the
            // whole region moves with bd_origin.
            Point bd_res = new Point(32, 40);
            Point bd_origin = new Point(416, 0);
            Vector2 cent_feet = new Vector2(0.5f, 1);

            // With first index 3, the kiss (second index 2) sits beside the laugh frames (second
            // indexes 0 and 1). The three-frame sets use first indexes 0 to 2.
            ret.Add((int)SpriteKey.BabeKiss, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(3, 2, bd_res, bd_origin), cent_feet));

            ret.Add((int)SpriteKey.BabeGroundIdle_0, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(0, 0, bd_res, bd_origin), cent_feet));
            ret.Add((int)SpriteKey.BabeGroundIdle_1, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(1, 0, bd_res, bd_origin), cent_feet));
            ret.Add((int)SpriteKey.BabeGroundIdle_2, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(2, 0, bd_res, bd_origin), cent_feet));

            ret.Add((int)SpriteKey.BabeLaugh_0, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(3, 0, bd_res, bd_origin), cent_feet));
            ret.Add((int)SpriteKey.BabeLaugh_1, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(3, 1, bd_res, bd_origin), cent_feet));

            ret.Add((int)SpriteKey.BabeJump_0, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(0, 1, bd_res, bd_origin), cent_feet));
            ret.Add((int)SpriteKey.BabeJump_1, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(1, 1, bd_res, bd_origin), cent_feet));
            ret.Add((int)SpriteKey.BabeJump_2, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(2, 1, bd_res, bd_origin), cent_feet));


            // Second index 2 holds the crown float loop, index 3 the crown hand-over and index 4
            // the plain float loop. This texture order does not follow the enum order.
            ret.Add((int)SpriteKey.BabeFloatIdleCrown_0, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(0, 2, bd_res, bd_origin), cent_feet));
            ret.Add((int)SpriteKey.BabeFloatIdleCrown_1, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(1, 2, bd_res, bd_origin), cent_feet));
            ret.Add((int)SpriteKey.BabeFloatIdleCrown_2, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(2, 2, bd_res, bd_origin), cent_feet));

            ret.Add((int)SpriteKey.BabeFloatIdle_0, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(0, 4, bd_res, bd_origin), cent_feet));
            ret.Add((int)SpriteKey.BabeFloatIdle_1, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(1, 4, bd_res, bd_origin), cent_feet));
            ret.Add((int)SpriteKey.BabeFloatIdle_2, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(2, 4, bd_res, bd_origin), cent_feet));

            ret.Add((int)SpriteKey.BabeGiveCrown_0, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(0, 3, bd_res, bd_origin), cent_feet));
            ret.Add((int)SpriteKey.BabeGiveCrown_1, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(1, 3, bd_res, bd_origin), cent_feet));
            {
                // The last crown frame takes a rectangle twice as wide, 64 pixels instead of 32.
                // Rectangle and Vector2 are structs, so widening wide_rect and halving
                // wide_cent_feet change local copies and leave cent_feet as it was for the frames
                // below.
                Rectangle wide_rect = ContentUtil.GetRect(2, 3, bd_res, bd_origin);
                wide_rect.Width *= 2;
                Vector2 wide_cent_feet = cent_feet;
                // Halving X offsets the doubled width: 0.5 × 32 and 0.25 × 64 both give 16. The
                // center therefore keeps the same pixel column as the single-width frames.
                wide_cent_feet.X /= 2;
                ret.Add((int)SpriteKey.BabeGiveCrown_2, Sprite.CreateSpriteWithCenter(p_tex, wide_rect, wide_cent_feet));
            }


            // Second indexes 5 to 8 carry the bird-grab, impressed, arm and second arm loops, each
            // on first indexes 0 to 2.
            ret.Add((int)SpriteKey.BabeBirdGrabbed_0, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(0, 5, bd_res, bd_origin), cent_feet));
            ret.Add((int)SpriteKey.BabeBirdGrabbed_1, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(1, 5, bd_res, bd_origin), cent_feet));
            ret.Add((int)SpriteKey.BabeBirdGrabbed_2, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(2, 5, bd_res, bd_origin), cent_feet));

            ret.Add((int)SpriteKey.BabeFloatIdleImpressed_0, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(0, 6, bd_res, bd_origin), cent_feet));
            ret.Add((int)SpriteKey.BabeFloatIdleImpressed_1, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(1, 6, bd_res, bd_origin), cent_feet));
            ret.Add((int)SpriteKey.BabeFloatIdleImpressed_2, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(2, 6, bd_res, bd_origin), cent_feet));

            ret.Add((int)SpriteKey.BabeFloatIdleArm_0, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(0, 7, bd_res, bd_origin), cent_feet));
            ret.Add((int)SpriteKey.BabeFloatIdleArm_1, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(1, 7, bd_res, bd_origin), cent_feet));
            ret.Add((int)SpriteKey.BabeFloatIdleArm_2, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(2, 7, bd_res, bd_origin), cent_feet));

            ret.Add((int)SpriteKey.BabeFloatIdleArm2_0, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(0, 8, bd_res, bd_origin), cent_feet));
            ret.Add((int)SpriteKey.BabeFloatIdleArm2_1, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(1, 8, bd_res, bd_origin), cent_feet));
            ret.Add((int)SpriteKey.BabeFloatIdleArm2_2, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(2, 8, bd_res, bd_origin), cent_feet));

            // All 30 keys are added once each; a repeated Add would throw.
            return ret;
        }
    }
}
