/*
 * Cuts the OwlKing frames from two separate grid regions of the sprite sheet into one dictionary
 * keyed by SpriteKey, which GetSprite reads through the base class's _GetSprite. MySampleSprites
 * fills the dictionary in two steps. AddNormal adds the ten ground frames from a 48x48 grid, and
 * AddFlying adds the twelve flying frames from a 48x64 grid. Both steps use a bottom-centre origin
 * of (0.5, 1).
 */
using EntityComponent;
using Microsoft.Xna.Framework;
using System.Collections.Generic;

namespace JumpKing.JKMemory.KingSpriteLayers
{
    public class OwlKing : IKingSpriteGroup, IKingInterface<OwlKing.SpriteKey>
    {
        public enum SpriteKey
        {
            SpiritBomb,
            Hands,
            GrabSmear,
            CoupleIdle,
            CoupleWalkOne,
            CoupleWalkSmear,
            CoupleWalkTwo,
            CoupleCharge,
            CoupleJump,
            CoupleSquash,
            FlyingHolding_0,
            FlyingHolding_1,
            FlyingReposition_0,
            FlyingReposition_1,
            FlyingSitting_0,
            FlyingSitting_1,
            FlyingSittingBabeLook_0,
            FlyingSittingBabeLook_1,
            FlyingSittingCoupleLook_0,
            FlyingSittingCoupleLook_1,
            FlyingSittingBabeBlush_0,
            FlyingSittingBabeBlush_1
        }

        public Sprite GetSprite(SpriteKey p_key)
        {
            return _GetSprite(p_key);
        }

        /// <summary>
        /// Both helpers add to the same dictionary, so each key must be added by only one of them;
        /// Dictionary.Add throws ArgumentException if a key arrives twice.
        /// </summary>
        protected override Dictionary<int, Sprite> MySampleSprites(Microsoft.Xna.Framework.Graphics.Texture2D p_tex)
        {
            Dictionary<int, Sprite> res = new Dictionary<int, Sprite>();

            AddNormal(res, p_tex);
            AddFlying(res, p_tex);

            return res;
        }

        /// <summary>
        /// Row 0 holds SpiritBomb, Hands and GrabSmear; row 1 the idle frame and three walk frames;
        /// row 2 the charge, jump and squash frames.
        /// </summary>
        private void AddNormal(Dictionary<int, Sprite> p_dic, Microsoft.Xna.Framework.Graphics.Texture2D p_tex)
        {
            // Size: 48x48 Off: 544,0
            Point mySize = new Point(48, 48);
            Point myOffset = new Point(544, 0);
            var myOrigin = new Vector2(0.5f, 1);

            p_dic.Add((int)SpriteKey.SpiritBomb, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(0, 0, mySize, myOffset), myOrigin));
            p_dic.Add((int)SpriteKey.Hands, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(1, 0, mySize, myOffset), myOrigin));
            p_dic.Add((int)SpriteKey.GrabSmear, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(2, 0, mySize, myOffset), myOrigin));
            p_dic.Add((int)SpriteKey.CoupleIdle, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(0, 1, mySize, myOffset), myOrigin));
            p_dic.Add((int)SpriteKey.CoupleWalkOne, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(1, 1, mySize, myOffset), myOrigin));
            p_dic.Add((int)SpriteKey.CoupleWalkSmear, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(2, 1, mySize, myOffset), myOrigin));
            p_dic.Add((int)SpriteKey.CoupleWalkTwo, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(3, 1, mySize, myOffset), myOrigin));
            p_dic.Add((int)SpriteKey.CoupleCharge, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(0, 2, mySize, myOffset), myOrigin));
            p_dic.Add((int)SpriteKey.CoupleJump, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(1, 2, mySize, myOffset), myOrigin));
            p_dic.Add((int)SpriteKey.CoupleSquash, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(2, 2, mySize, myOffset), myOrigin));
        }

        private void AddFlying(Dictionary<int, Sprite> p_dic, Microsoft.Xna.Framework.Graphics.Texture2D p_tex)
        {
            // Size: 48x64 Off: 544,144
            Point mySize = new Point(48, 64);
            // The y offset of 144 equals three 48-pixel rows, so if cells are counted from the
            // offset by cell size, this region begins just below AddNormal's three rows.
            Point myOffset = new Point(544, 144);
            var myOrigin = new Vector2(0.5f, 1);

            // Flying frames are not laid out in enum order. Holding and reposition fill columns 0
            // and 1 of rows 0 and 1, sitting fills columns 2 and 3 of row 0, and blush takes
            // columns 0 and 1 of row 2.
            p_dic.Add((int)SpriteKey.FlyingHolding_0, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(0, 0, mySize, myOffset), myOrigin));
            p_dic.Add((int)SpriteKey.FlyingHolding_1, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(1, 0, mySize, myOffset), myOrigin));
            p_dic.Add((int)SpriteKey.FlyingReposition_0, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(0, 1, mySize, myOffset), myOrigin));
            p_dic.Add((int)SpriteKey.FlyingReposition_1, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(1, 1, mySize, myOffset), myOrigin));
            p_dic.Add((int)SpriteKey.FlyingSitting_0, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(2, 0, mySize, myOffset), myOrigin));
            p_dic.Add((int)SpriteKey.FlyingSitting_1, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(3, 0, mySize, myOffset), myOrigin));
            // The two-frame look animations run down a column, from row 1 to row 2, rather than
            // across a row as the other pairs do.
            p_dic.Add((int)SpriteKey.FlyingSittingBabeLook_0, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(2, 1, mySize, myOffset), myOrigin));
            p_dic.Add((int)SpriteKey.FlyingSittingBabeLook_1, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(2, 2, mySize, myOffset), myOrigin));
            p_dic.Add((int)SpriteKey.FlyingSittingCoupleLook_0, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(3, 1, mySize, myOffset), myOrigin));
            p_dic.Add((int)SpriteKey.FlyingSittingCoupleLook_1, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(3, 2, mySize, myOffset), myOrigin));
            p_dic.Add((int)SpriteKey.FlyingSittingBabeBlush_0, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(0, 2, mySize, myOffset), myOrigin));
            p_dic.Add((int)SpriteKey.FlyingSittingBabeBlush_1, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(1, 2, mySize, myOffset), myOrigin));
        }
    }
}
