/*
 * Serializable speech-bubble layout plus text helpers. FormatString replaces typographic quote
 * marks with plain ones and removes a space before a period. ChopString splits text into lines
 * that fit a pixel width, breaking at separator characters, and when the language setting allows,
 * it also cuts mid-word. DrawText chops the full line rather than the typed part, so wrapping
 * stays fixed while text appears. It then draws only as many characters as have been typed, with
 * lines LINE_PADDING pixels apart.
 */
using JumpKing.Util;
using LanguageJK;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;

namespace JumpKing.MiscEntities.OldMan
{
    [Serializable]
    public struct SpeechBubbleFormat
    {
        [Serializable]
        public struct Vector
        {
            public DirectionX X;
            public DirectionY Y;


            public Vector ( DirectionX x, DirectionY y)
            {
                X = x;
                Y = y;
            }

            public Vector2 ToVector2Anchor ()
            {
                return new Vector2((X == DirectionX.Left ? 0 : 1), (Y == DirectionY.Up ? 0 : 1));
            }
        }

        public enum DirectionX
        {
            Left = 0,
            Right,
        }

        public enum DirectionY
        {
            Up = 0,
            Down
        }

        const int LINE_PADDING = 12;

        public DirectionX direction;
        public Vector anchor;
        public int width;

        private readonly static Vector2 TEXT_OFFSET = new Vector2(-10, -40);

        public static string FormatString (string p_string)
        {
            p_string = p_string.Replace('’', '\'');
            p_string = p_string.Replace('‘', '\'');
            p_string = p_string.Replace('’', '\'');
            p_string = p_string.Replace(" .", ".");
            p_string = p_string.Replace("“", "\"");
            p_string = p_string.Replace("”", "\"");

            return p_string;
        }

        public static List<string> ChopString (string full_str, SpriteFont p_font, int p_width)
        {
            return ChopString(full_str, p_font, p_width, ' ');
        }

        public static List<string> ChopString (string full_str, SpriteFont p_font, int p_width, params char[] separators)
        {
            var ret = new List<string>();

            string full_string = full_str;

            bool new_line;
            do
            {
                new_line = false;

                string str = full_string;
                // Each pass cuts at the last separator before the final character, repeating until
                // the text fits or no usable break is left.
                while (p_font.MeasureString(str).X > p_width)
                {
                    // Searching from Length - 2 skips a separator in the last position. For 'ab cd
                    // ef', the search starts at index 6 and breaks at the space at index 5.
                    int break_index = str.LastIndexOfAny(separators, Math.Max(0, str.Length - 2));

                    // No separator, or one at index 0, leaves the text whole, since cutting there
                    // would give an empty line.
                    if (break_index == -1 || break_index == 0)
                        break;

                    // A non-space separator stays at the end of the current line by cutting after
                    // it; a space is cut before, so it begins the next line.
                    if (break_index >= 0 && break_index < str.Length && !char.IsWhiteSpace(str[break_index]))
                    {
                        break_index++;
                    }

                    if (break_index >= 0 && break_index < str.Length)
                    {
                        str = str.Substring(0, break_index);
                        new_line = true;
                    }
                    else
                    {
                        break;
                    }
                    
                }

                //truncate all INVALID line breaks
                if (LanguageJK.Util.ShouldTruncateWild() && p_font.MeasureString(str).X > p_width)
                {
                    // Drops the last character until the rest fits, breaking mid-word; the dropped
                    // text begins the next line.
                    for (; p_font.MeasureString(str).X > p_width; str = str.Substring(0, str.Length - 1))
                        ;

                    new_line = true;
                }
                ret.Add(str);
                // Removes exactly the emitted characters, so the next line starts with the cut-off
                // text. The loop ends after a piece that needed no cut.
                full_string = full_string.Remove(0, str.Length);
            } while (new_line);

            return ret;
        }

        public void DrawText (Vector2 position, SpeechBubbleFormat p_format, string full_line, string current_line, SpriteFont p_font)
        {
            // Converts the world position to screen space before any offsets are added.
            position = Camera.TransformVector2(position);

            var anchor_temp = p_format.anchor.ToVector2Anchor();
            // The vertical anchor is always 1; the format's vertical direction acts through
            // line_offset instead.
            anchor_temp.Y = 1;

            Vector2 offset = TEXT_OFFSET;
            // Mirrors the horizontal offset for bubbles facing right.
            if (p_format.direction == DirectionX.Right)
                offset.X *= -1;

            var lines = ChopString(full_line, p_font, width, LanguageJK.Util.GetNewlineChars());
            Vector2 line_offset = Vector2.Zero;

            // Downward bubbles start one LINE_PADDING higher for each completed line. For example,
            // 30 typed characters over lines of 12, 14 and 10 lift the text 24 pixels, so the
            // third, partial line sits at the anchor.
            if (p_format.anchor.Y == DirectionY.Down)
            {
                int chars_left = current_line.Length;
                foreach (var line in lines)
                {
                    if (chars_left <= line.Length)
                        break;
                    
                    chars_left -= line.Length;
                    line_offset.Y -= LINE_PADDING;
                }
            }

            int chars_remaining = current_line.Length;
            foreach (var line in lines)
            {
                string substring = line;
                // The line holding the last typed character is cut to the typed count, and drawing
                // stops after it.
                if (chars_remaining <= line.Length)
                {
                    substring = substring.Substring(0, chars_remaining);
                }
                chars_remaining -= line.Length;

                // TrimStart hides the space that starts a line after a break at a space.
                JumpKing.Util.TextHelper.DrawString(p_font, substring.TrimStart(), position + offset + line_offset, Color.White, anchor_temp);

                if (line != substring)
                    break;

                line_offset.Y += LINE_PADDING;
            }
            
        }
    }
}
