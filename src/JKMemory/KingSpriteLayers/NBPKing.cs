/*
 * Cuts the NBPKing frames out of one sprite sheet texture and exposes each one by enum key.
 * MySampleSprites builds a dictionary from SpriteKey, cast to int, to Sprite. It takes frames from
 * three grid regions with different cell sizes, plus one frame placed on its own. GetSprite then
 * looks frames up through the base class's _GetSprite.
 */
using EntityComponent;
using Microsoft.Xna.Framework;
using System.Collections.Generic;

namespace JumpKing.JKMemory.KingSpriteLayers
{
    public class NBPKing : IKingSpriteGroup, IKingInterface<NBPKing.SpriteKey>
    {
        /// <summary>
        /// Each member's integer key is its position in this enum, but MySampleSprites refers to
        /// members by name, so reordering them keeps every name mapped to the same frame.
        /// </summary>
        public enum SpriteKey
        {
            LookUpGrab_0,
            LookUpGrab_1,
            CoupleIdleLeft,
            CoupleIdleRight,
            CoupleWalkOne,
            CoupleWalkSmear,
            CoupleWalkTwo,
            CoupleCharge,
            CouplePantyLook_0,
            CouplePantyLook_1,
            CoupleJump_0,
            CoupleJump_1,
            CoupleJump_2,
            CoupleFlying_idle,
            CoupleFlyingFlap_0,
            CoupleFlyingFlap_1,
            CoupleFlyingFlap_2,

            BirdDive,
            CherubDeliver_0,
            CherubDeliver_1,
            CherubEscape_0,
            CherubEscape_1,
            LookDown
        }

        public Sprite GetSprite(SpriteKey p_key)
        {
            return _GetSprite(p_key);
        }

        /// <summary>
        /// Each key is added once; Dictionary.Add throws ArgumentException on a repeated key, so a
        /// new enum member needs its own Add line with a distinct key.
        /// </summary>
        protected override Dictionary<int, Sprite> MySampleSprites(Microsoft.Xna.Framework.Graphics.Texture2D p_tex)
        {
            Dictionary<int, Sprite> res = new Dictionary<int, Sprite>();

            // Dim: 48x48 Off: 224,144
            Point mySize = new Point(48, 48);
            // The layout comment above gives the region: cells of mySize counted from myOffset.
            Point myOffset = new Point(224, 144);
            // Origin (0.5, 1) is given as a fraction of the frame, half the width across and the
            // full height down. It is reused for the flying and cherub regions below too.
            var myOrigin = new Vector2(0.5f, 1);

            // The first two GetRect arguments are a column and a row within the region; read as
            // offset plus index times size, LookUpGrab_0 at (0, 1) starts at (224, 192).
            res.Add((int)SpriteKey.LookUpGrab_0, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(0, 1, mySize, myOffset), myOrigin));
            res.Add((int)SpriteKey.LookUpGrab_1, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(1, 1, mySize, myOffset), myOrigin));

            // Frames are added out of enum order; only the key given to Add decides which frame a
            // key returns.
            res.Add((int)SpriteKey.CoupleCharge, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(3, 2, mySize, myOffset), myOrigin));
            res.Add((int)SpriteKey.CouplePantyLook_0, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(1, 3, mySize, myOffset), myOrigin));
            res.Add((int)SpriteKey.CouplePantyLook_1, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(2, 3, mySize, myOffset), myOrigin));
            res.Add((int)SpriteKey.CoupleIdleLeft, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(2, 1, mySize, myOffset), myOrigin));
            res.Add((int)SpriteKey.CoupleIdleRight, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(3, 1, mySize, myOffset), myOrigin));
            res.Add((int)SpriteKey.CoupleJump_0, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(1, 0, mySize, myOffset), myOrigin));
            res.Add((int)SpriteKey.CoupleJump_1, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(2, 0, mySize, myOffset), myOrigin));
            res.Add((int)SpriteKey.CoupleJump_2, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(3, 0, mySize, myOffset), myOrigin));
            res.Add((int)SpriteKey.CoupleWalkOne, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(0, 2, mySize, myOffset), myOrigin));
            res.Add((int)SpriteKey.CoupleWalkSmear, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(1, 2, mySize, myOffset), myOrigin));
            res.Add((int)SpriteKey.CoupleWalkTwo, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(2, 2, mySize, myOffset), myOrigin));
            res.Add((int)SpriteKey.LookDown, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(3, 3, mySize, myOffset), myOrigin));

            // BirdDive is cut from its own 64x32 cell at (256, 352) and built with
            // CreateCenteredSprite, so neither the shared size, offset nor myOrigin applies to it.
            res.Add((int)SpriteKey.BirdDive, Sprite.CreateCenteredSprite(p_tex, ContentUtil.GetRect(0, 0, new Point(64, 32), new Point(256, 352))));

            // Size: 64x96 Off: 0,288
            mySize = new Point(64, 96);
            // Reassigning mySize and myOffset moves the grid to the taller flying region; myOrigin
            // keeps its bottom-centre value.
            myOffset = new Point(0, 288);
            // The idle and three flap frames run across row 0 of this region, columns 0 to 3.
            res.Add((int)SpriteKey.CoupleFlying_idle, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(0, 0, mySize, myOffset), myOrigin));
            res.Add((int)SpriteKey.CoupleFlyingFlap_0, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(1, 0, mySize, myOffset), myOrigin));
            res.Add((int)SpriteKey.CoupleFlyingFlap_1, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(2, 0, mySize, myOffset), myOrigin));
            res.Add((int)SpriteKey.CoupleFlyingFlap_2, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(3, 0, mySize, myOffset), myOrigin));

            // Size: 32x32 Off: 192,128
            mySize = new Point(32, 32);
            // The cherub frames run down a single column: the row index changes from 0 to 3 while
            // the column stays 0.
            myOffset = new Point(192, 128);
            res.Add((int)SpriteKey.CherubDeliver_0, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(0, 0, mySize, myOffset), myOrigin));
            res.Add((int)SpriteKey.CherubDeliver_1, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(0, 1, mySize, myOffset), myOrigin));
            res.Add((int)SpriteKey.CherubEscape_0, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(0, 2, mySize, myOffset), myOrigin));
            res.Add((int)SpriteKey.CherubEscape_1, Sprite.CreateSpriteWithCenter(p_tex, ContentUtil.GetRect(0, 3, mySize, myOffset), myOrigin));

            return res;
        }
    }
}
