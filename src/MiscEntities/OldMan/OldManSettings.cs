/*
 * Serializable configuration for an old man: placement, drawing layers, timing, trigger hitbox,
 * achievements, per-screen quote sets, looping lines and flag-gated quotes. Helpers convert the
 * configured position from its home screen into world space and look up quote sets by screen
 * number. The hitbox either uses a fixed screen rectangle shifted to the screen the entity is on,
 * or a width and height placed around the entity position by fractional center offsets.
 */
using EntityComponent;
using JumpKing.SaveThread;
using Microsoft.Xna.Framework;
using System;
using System.Collections.Generic;

namespace JumpKing.MiscEntities.OldMan
{
    [Serializable]
    public struct OldManHitbox
    {
        public int width;
        public int height;

        public float center_x;
        public float center_y;

        public Rectangle screen_rect;

        public Rectangle GetRect (Point p_position)
        {
            if (screen_rect.Width != 0)
            {
                var rect = screen_rect;

                int screen_height = JumpGame.GAME_RECT.Height;
                
                // Integer division truncates toward zero. If the height were 360 and the entity
                // sat at Y = -500, then (-860) / 360 = -2, times 360 gives -720, so the rectangle
                // moves up two screens.
                rect.Y += (p_position.Y - screen_height) / screen_height * screen_height;

                return rect;
            }

            // center_x and center_y are fractions of the size. For example, width 20 with center_x
            // 0.5 at X 100 gives a left edge of 90.
            return new Rectangle((int)(p_position.X - width * center_x), (int)(p_position.Y - height * center_y), width, height);
        }
    }

    [Serializable]
    public struct OldManFlagQuote
    {
        public StoryEventFlags flag;
        public List<OldManQuote> quotes;

        public OldManFlagQuote CreateCopy()
        {
            var ret = new OldManFlagQuote();

            ret.flag = flag;
            // A new list holds the same quote entries, so removing from the copy leaves the
            // configured list intact.
            ret.quotes = new List<OldManQuote>();

            foreach (var quote in quotes)
                ret.quotes.Add(quote);

            return ret;
        }
    }

    [Serializable]
    public struct OldManSettings
    {
        public string name;
        public Point sprite_cells;
        public Point position;
        public int home_screen;
        public OldManFont font;

        public OldManRenderingLayer text_layer;
        public PersonRenderingLayer oldman_layer;

        public int random_count;

        public OldManAnimation talk_animation;
        public OldManAnimation busy_animation;

        public OldManHitbox trigger_box;

        public OldManQuote intro_quote;

        public SpeechBubbleFormat bubble_format;
        public float talk_delay;

        public OldmanTalkAchievement[] achievements;

        public float talking_speed;

        public OldManScreen[] screens;

        public OldManQuote[] looping_lines;

        public OldManFlagQuote[] flag_quotes; 

        public Point GetRealPosition ()
        {
            var ret = position;

            // Moves the point up one screen height for each screen above the first: home_screen 1
            // leaves Y unchanged, and home_screen 3 subtracts two heights.
            ret.Y -= (home_screen - 1) * JumpGame.GAME_RECT.Height;

            return ret;
        }

        public bool ContainsScreen (int p_number)
        {
            foreach (var screen in screens) if (screen.screen == p_number) return true;
            return false;
        }
        public OldManScreen GetFromScreenNumber (int p_number)
        {
            foreach (var screen in screens) if (screen.screen == p_number) return screen;
            // Returns the default value when no screen matches; OldManComp checks ContainsScreen
            // first.
            return default(OldManScreen);
        }
    }
}
