/*
 * A non-interactive text line for menus: it never runs a child, and the cursor skips it.
 * CreateFittedInfo splits long text into several lines, each of which fits inside a format's
 * content width.
 */
using BehaviorTree;
using JumpKing.MiscEntities.OldMan;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
namespace JumpKing.PauseMenu.BT
{
    class TextInfo : TextButton, UnSelectable
    {
        /// <summary>
        /// A separate copy of the color, because the TextButton field is private; Draw uses this
        /// one.
        /// </summary>
        Color m_color;
        public TextInfo(string p_text, Color p_color) : this(p_text, p_color, JKContentManager.Font.MenuFont)
        {
            m_color = p_color;
        }
        /// <summary>
        /// Passes a null child, because Run is overridden and never reaches the child.
        /// </summary>
        public TextInfo(string p_text, Color p_color, SpriteFont p_font) : base(p_text, null, p_font)
        {
            m_color = p_color;
        }
        public static TextInfo[] CreateFittedInfo(GuiFormat p_format, string p_text, Color p_color)
        {
            return CreateFittedInfo(p_format, p_text, p_color, JKContentManager.Font.MenuFont);
        }
        public static TextInfo[] CreateFittedInfo(GuiFormat p_format, string p_text, Color p_color, SpriteFont p_font, char separator = ' ')
        {
            // Content width is the anchor width minus the left and right padding and margin; for
            // example, a width of 480 with 16 on each of the four gives 480 - 64 = 416.
            int width =
                        p_format.anchor_bounds.Width - (
                        p_format.padding.left +
                        p_format.padding.right +
                        p_format.margin.left +
                        p_format.margin.right
                        );
            var chopped_string = SpeechBubbleFormat.ChopString(p_text, p_font, width, separator);

            var info = new TextInfo[chopped_string.Count];
            int info_index = 0;

            foreach (var line in chopped_string)
            {
                // One TextInfo for each chopped line, kept in order.
                info[info_index++] = new TextInfo(line, p_color, p_font);
            }

            return info;
        }
        public override BTresult Run(TickData p_data)
        {
            return BTresult.Failure;
        }
        public override void Draw(int x, int y, bool selected)
        {
            Game1.spriteBatch.DrawString(Font, Text, new Vector2(x, y), m_color);
        }
    }
}
