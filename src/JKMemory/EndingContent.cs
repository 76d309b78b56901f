/*
 * Loads the ending cutscene's music and babe sound effects, and cuts all of its sprites out of one
 * shared texture. MyLoad loads the song and the ending_animations sheet, then calls LoadBabe,
 * LoadKing, LoadCouple and LoadCherubs. Each of those fills public fields or arrays for one group
 * of characters. In every multi-frame array, the frames take decreasing first arguments to
 * ContentUtil.GetRect, so index 0 holds the highest of those values.
 */
using JumpKing.XnaWrappers;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace JumpKing.JKMemory
{
    class EndingContent : IJKContent
    {
        /// <summary>
        /// Music track for the ending, loaded before anything else in MyLoad.
        /// </summary>
        public JKSound EndingSong;

        /// <summary>
        /// Shared ending sheet; every sprite in this class is a region of it.
        /// </summary>
        Texture2D _end_sheet;
        /// <summary>
        /// Frame size in pixels for the ordinary frames passed to ContentUtil.GetRect.
        /// </summary>
        const int RES = 32;
        /// <summary>
        /// Larger frame size, three times RES; it is used alone, or paired with RES in a Point for
        /// tall 32-by-96 and wide 96-by-32 regions.
        /// </summary>
        const int BIG_RES = 96;

        // Babe
        public Sprite[] babe_idle;
        public Sprite[] babe_jump;
        public Sprite babe_kiss;

        public JKSound babesfx_Jump;
        public JKSound babesfx_Kiss;
        public JKSound babesfx_Mou;
        public JKSound babesfx_Pickup;
        public JKSound babesfx_Scream;
        public JKSound babesfx_Surprised;

        //King
        public Sprite king_crown_attach;
        public Sprite king_fall_down;
        public Sprite[] king_snatch;

        //Couple
        public Sprite couple_idle_left;
        public Sprite couple_idle_right;
        public Sprite couple_charge;
        public Sprite[] couple_walk_left;
        public Sprite[] couple_walk_right;
        public Sprite couple_jump_dunk;
        public Sprite couple_jump_parasol;
        public Sprite[] couple_flying;
        public Sprite[] couple_flying_upskirt;

        //Cherub
        public Sprite[] cherub_deliver;
        public Sprite[] cherub_escape;

        protected override void MyLoad(ContentManager p_loader)
        {
            EndingSong = new JKSound(p_loader.Load<SoundEffect>("audio/music/ending"), SoundType.Music);

            // Must come before the calls below, because every sprite helper except LoadBabeAudio
            // passes _end_sheet to the Sprite factories.
            _end_sheet = p_loader.Load<Texture2D>("ending/ending_animations");

            LoadBabe(p_loader);
            LoadKing(p_loader);
            LoadCouple(p_loader);
            LoadCherubs(p_loader);
        }

        /// <summary>
        /// Loads six babe sound effects from one folder. This method is public and is also called
        /// from LoadBabe; it needs no sheet, so it can run on its own to load only the audio.
        /// </summary>
        public void LoadBabeAudio(ContentManager p_loader)
        {
            const string root = "audio/babe/";

            babesfx_Jump = new JKSound(p_loader.Load<SoundEffect>(root + "babe jump"), SoundType.SFX);
            babesfx_Kiss = new JKSound(p_loader.Load<SoundEffect>(root + "babe kiss"), SoundType.SFX);
            babesfx_Mou = new JKSound(p_loader.Load<SoundEffect>(root + "babe mou"), SoundType.SFX);
            babesfx_Pickup = new JKSound(p_loader.Load<SoundEffect>(root + "babe pickup"), SoundType.SFX);
            babesfx_Scream = new JKSound(p_loader.Load<SoundEffect>(root + "babe scream"), SoundType.SFX);
            babesfx_Surprised = new JKSound(p_loader.Load<SoundEffect>(root + "babe surprised2"), SoundType.SFX);
        }

        /// <summary>
        /// Loads the babe audio first, then the idle, kiss and jump frames, all made with
        /// CreateCenteredSprite.
        /// </summary>
        public void LoadBabe(ContentManager p_loader)
        {
            LoadBabeAudio(p_loader);

            // Idle frames use first arguments 8, 7 and 6 with second argument 0; the kiss frame is
            // the next one in that sequence, at 5.
            babe_idle = new Sprite[3];
            babe_idle[0] = Sprite.CreateCenteredSprite(_end_sheet, ContentUtil.GetRect(8, 0, RES));
            babe_idle[1] = Sprite.CreateCenteredSprite(_end_sheet, ContentUtil.GetRect(7, 0, RES));
            babe_idle[2] = Sprite.CreateCenteredSprite(_end_sheet, ContentUtil.GetRect(6, 0, RES));
            babe_kiss = Sprite.CreateCenteredSprite(_end_sheet, ContentUtil.GetRect(5, 0, RES));

            // Jump frames repeat the idle pattern with second argument 1 and add a fourth frame at
            // 5.
            babe_jump = new Sprite[4];
            babe_jump[0] = Sprite.CreateCenteredSprite(_end_sheet, ContentUtil.GetRect(8, 1, RES));
            babe_jump[1] = Sprite.CreateCenteredSprite(_end_sheet, ContentUtil.GetRect(7, 1, RES));
            babe_jump[2] = Sprite.CreateCenteredSprite(_end_sheet, ContentUtil.GetRect(6, 1, RES));
            babe_jump[3] = Sprite.CreateCenteredSprite(_end_sheet, ContentUtil.GetRect(5, 1, RES));
        }

        /// <summary>
        /// King sprites use two anchors: center_y for the 32-pixel frames and a pixel-based center
        /// for the 32-by-96 frames.
        /// </summary>
        public void LoadKing(ContentManager p_loader)
        {
            // A fraction of the frame size: half the width across and the full height down. The
            // sprite therefore stands with its bottom middle on its position.
            Vector2 center_y = new Vector2(.5f, 1f);
            // Built by Sprite.MakePixelCenter from the midpoint (0.5, 0.5), an offset of (0, 16)
            // and the 32-by-96 frame size; LoadCouple rebuilds the same value.
            Vector2 center = Sprite.MakePixelCenter(Vector2.One / 2f, new Point(0, 16), new Point(RES, BIG_RES));

            king_crown_attach = Sprite.CreateSpriteWithCenter(_end_sheet, ContentUtil.GetRect(1, 0, new Point(RES, BIG_RES)), center);
            king_fall_down = Sprite.CreateSpriteWithCenter(_end_sheet, ContentUtil.GetRect(0, 0, new Point(RES, BIG_RES)), center);
            king_snatch = new Sprite[3];
            king_snatch[0] = Sprite.CreateSpriteWithCenter(_end_sheet, ContentUtil.GetRect(3, 0, RES), center_y);
            king_snatch[1] = Sprite.CreateSpriteWithCenter(_end_sheet, ContentUtil.GetRect(2, 0, RES), center_y);
            // Unlike the first two snatch frames, this one is a 96-wide, 32-tall region, though it
            // is still anchored at the bottom middle.
            king_snatch[2] = Sprite.CreateSpriteWithCenter(_end_sheet, ContentUtil.GetRect(2, 4, new Point(BIG_RES, RES)), center_y);
        }

        /// <summary>
        /// Small couple frames (idle, charge and walking) use the bottom-middle anchor; the jump
        /// and flying frames are BIG_RES regions and use the pixel-based center.
        /// </summary>
        public void LoadCouple(ContentManager p_loader)
        {
            Vector2 center_y = new Vector2(.5f, 1f);
            Vector2 center = Sprite.MakePixelCenter(Vector2.One / 2f, new Point(0, 16), new Point(RES, BIG_RES));

            couple_idle_left = Sprite.CreateSpriteWithCenter(_end_sheet, ContentUtil.GetRect(2, 1, RES), center_y);
            couple_idle_right = Sprite.CreateSpriteWithCenter(_end_sheet, ContentUtil.GetRect(3, 1, RES), center_y);
            couple_charge = Sprite.CreateSpriteWithCenter(_end_sheet, ContentUtil.GetRect(4, 1, RES), center_y);
            couple_jump_dunk = Sprite.CreateSpriteWithCenter(_end_sheet, ContentUtil.GetRect(1, 1, BIG_RES), center);
            couple_jump_parasol = Sprite.CreateSpriteWithCenter(_end_sheet, ContentUtil.GetRect(0, 1, BIG_RES), center);
            // Both walk cycles use second argument 2, running from higher to lower first
            // arguments: left uses 5, 4, 3 and right uses 8, 7, 6.
            couple_walk_left = new Sprite[3];
            couple_walk_left[0] = Sprite.CreateSpriteWithCenter(_end_sheet, ContentUtil.GetRect(5, 2, RES), center_y);
            couple_walk_left[1] = Sprite.CreateSpriteWithCenter(_end_sheet, ContentUtil.GetRect(4, 2, RES), center_y);
            couple_walk_left[2] = Sprite.CreateSpriteWithCenter(_end_sheet, ContentUtil.GetRect(3, 2, RES), center_y);

            couple_walk_right = new Sprite[3];
            couple_walk_right[0] = Sprite.CreateSpriteWithCenter(_end_sheet, ContentUtil.GetRect(8, 2, RES), center_y);
            couple_walk_right[1] = Sprite.CreateSpriteWithCenter(_end_sheet, ContentUtil.GetRect(7, 2, RES), center_y);
            couple_walk_right[2] = Sprite.CreateSpriteWithCenter(_end_sheet, ContentUtil.GetRect(6, 2, RES), center_y);

            // The flying and upskirt cycles both use first arguments 2, 1, 0, with second argument
            // 2 for flying and 3 for upskirt.
            couple_flying = new Sprite[3];
            couple_flying[0] = Sprite.CreateSpriteWithCenter(_end_sheet, ContentUtil.GetRect(2, 2, BIG_RES), center);
            couple_flying[1] = Sprite.CreateSpriteWithCenter(_end_sheet, ContentUtil.GetRect(1, 2, BIG_RES), center);
            couple_flying[2] = Sprite.CreateSpriteWithCenter(_end_sheet, ContentUtil.GetRect(0, 2, BIG_RES), center);

            couple_flying_upskirt = new Sprite[3];
            couple_flying_upskirt[0] = Sprite.CreateSpriteWithCenter(_end_sheet, ContentUtil.GetRect(2, 3, BIG_RES), center);
            couple_flying_upskirt[1] = Sprite.CreateSpriteWithCenter(_end_sheet, ContentUtil.GetRect(1, 3, BIG_RES), center);
            couple_flying_upskirt[2] = Sprite.CreateSpriteWithCenter(_end_sheet, ContentUtil.GetRect(0, 3, BIG_RES), center);
        }

        /// <summary>
        /// Cherub frames use CreateCenteredSprite. Delivery frames have second argument 3 and
        /// escape frames have 5, each at first arguments 8 and then 7.
        /// </summary>
        public void LoadCherubs(ContentManager p_loader)
        {
            cherub_deliver = new Sprite[2];
            cherub_deliver[0] = Sprite.CreateCenteredSprite(_end_sheet, ContentUtil.GetRect(8, 3, RES));
            cherub_deliver[1] = Sprite.CreateCenteredSprite(_end_sheet, ContentUtil.GetRect(7, 3, RES));

            cherub_escape = new Sprite[2];
            cherub_escape[0] = Sprite.CreateCenteredSprite(_end_sheet, ContentUtil.GetRect(8, 5, RES));
            cherub_escape[1] = Sprite.CreateCenteredSprite(_end_sheet, ContentUtil.GetRect(7, 5, RES));
        }
    }
}
