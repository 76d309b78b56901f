/*
 * Fading location title drawn with a short horizontal rule on each side. The base class supplies
 * the current alpha through DrawAlpha, which arms one draw. ForegroundDraw then renders once and
 * disarms, and it skips drawing while the game is paused.
 */
using System;
using JumpKing.MiscEntities;
using Microsoft.Xna.Framework;
using JumpKing.Util.Tags;
using Microsoft.Xna.Framework.Graphics;
using JumpKing.Util;
using JumpKing.GameManager;
using JumpKing.PauseMenu;

namespace JumpKing.MiscSystems.LocationText
{
    class LocationFadeText : IFadePopupEntity, IForeground
    {
        Vector2 m_center;
        string m_text;
        TextStyle m_style;
        Color m_color;
        SpriteFont m_font;
        AlphaObj m_alpha;
        bool m_do_draw;

        private int LINE_WIDTH = 32;
        private int LINE_SPACING = 6;

        public LocationFadeText(Vector2 p_position, TimeSections p_timing, TextStyle p_style,
            String p_text, Vector2 p_center, SpriteFont p_font) : base(p_position, p_timing)
        {
            m_center = p_center;
            m_text = p_text;
            m_style = p_style;
            m_color = p_style.color;
            m_font = p_font;
        }

        public void ForegroundDraw()
        {
            if (!m_do_draw)
                return;

            if (PauseManager.instance != null && PauseManager.instance.IsPaused)
                return;

            MyDraw();

            m_do_draw = false;
        }

        private void MyDraw()
        {
            // Alpha is applied to the stored original color each time, so repeated frames do not
            // compound the fade.
            m_style.color = m_alpha.ModifyColor(m_color);
            TextHelper.DrawStyleString(m_font, m_text, Position, m_center, m_style);

            Vector2 size = m_font.MeasureString(m_text);
            Sprite s = JKContentManager.Pixel.sprite;
             
            // Left edge of the text: with anchor 0.5, Position.X 240 and text width 100, this is
            // 190; the rules sit one pixel above Position.Y.
            Rectangle rect = new Rectangle((int)(Position.X - m_center.X * size.X), (int)Position.Y - 1, LINE_WIDTH, 1);

            Color col = s.GetColor();

            s.SetAlpha(m_alpha.alpha);

            // The left rule spans 152–184, ending 6 pixels before the text; the next step moves it
            // to 296, 6 pixels past the text's right edge at 290.
            rect.X -= rect.Width + LINE_SPACING;
            s.Draw(rect, SpriteEffects.None);

            rect.X += (int)(rect.Width + size.X + LINE_SPACING * 2);
            s.Draw(rect, SpriteEffects.None);

            // The pixel sprite is shared content, so its original color is put back.
            s.SetColor(col);
        }

        protected override void DrawAlpha(AlphaObj p_alpha)
        {
            m_do_draw = true;
            m_alpha = p_alpha;
        }
    }
}
