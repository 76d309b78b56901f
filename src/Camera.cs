/*
 * Tracks which vertical screen of the level is shown and shifts draw coordinates into it. The
 * update methods derive a screen index from a point's Y, may veto the switch based on vertical
 * velocity, clamp the index and step back off the screen just above a win screen. The Transform
 * methods then add that screen's height plus the shared Offset to rectangles and vectors. All
 * state is static, so every caller sees the same screen.
 */
using JumpKing.Level;
using Microsoft.Xna.Framework;
using System;
using System.Linq;
using JumpKing.GameManager.MultiEnding;

namespace JumpKing
{
    public static class Camera
    {
        private static int _current_screen          = 0;
        public static Vector2 Offset                = Vector2.Zero;

        public static void UpdateCamera(Point p_center)
        {
            UpdateCameraWithVelocity(p_center, Vector2.Zero, true);
        }

        public static void UpdateCameraWithVelocity(Point p_center, Vector2 p_velocity)
        {
            UpdateCameraWithVelocity(p_center, p_velocity, false);
        }

        private static void UpdateCameraWithVelocity(Point p_center, Vector2 p_velocity, bool p_force)
        {
            // Screens stack upward from Y 0: a Y of -100 gives floor(-0.28) = -1, which negates to
            // screen 1, while a Y of 200 gives screen 0.
            int target_screen = -(int)Math.Floor(p_center.Y / (float)Game1.HEIGHT);

            // Reading CurrentScreen clamps the stored index before the comparison.
            if (CurrentScreen == target_screen) return;

            if (!p_force)
            {
                if (p_velocity.Y == 0)
                {
                    return;
                }

                int screen_change       = target_screen - _current_screen;
                int screen_direction    = Math.Sign(screen_change);
                int velocity_direction  = Math.Sign(-p_velocity.Y);
                // A switch only happens when it points the way the body moves, where a negative Y
                // velocity means upward, and a slow upward drift below 3 is ignored; for example,
                // with current 4, target 5 and velocity Y -2, the camera stays on 4.
                bool should_not_change  = screen_direction != velocity_direction || (p_velocity.Y < 0 && Math.Abs(p_velocity.Y) < 3);

                //Screen up up down down hard fix
                if (should_not_change)
                {
                    return;
                }
            }

            _current_screen = target_screen;
            _current_screen = Math.Min(_current_screen, LevelManager.TotalScreens - 1);

            // Hide starting scene if on babe plus end screen


            if (EndingManager.instance != null)
            {
                // For a win screen of 10, a computed screen of 11 is pulled back to 10.
                foreach (var screen in EndingManager.instance.GetWinScreens0())
                {
                    //If the screen index is over the win screen, go back
                    if (_current_screen == screen + 1)
                    {
                        _current_screen -= 1;
                    }
                }
            }
            
        }

        public static int CurrentScreen
        {
            get
            {
                if (_current_screen < 0)
                {
                    _current_screen = 0;
                }

                if (_current_screen > LevelManager.TotalScreens)
                {
                    _current_screen = LevelManager.TotalScreens;
                }

                return _current_screen;
            }
        }

        public static int CurrentScreenIndex1
        {
            get { return _current_screen + 1; }
        }

        public static void TransformRect(ref Rectangle draw_dst)
        {
            draw_dst.Location   += Offset.ToPoint();
            // Uses the raw field rather than the clamped property; on screen 2 the rectangle moves
            // down by 720.
            draw_dst.Y          += _current_screen * Game1.HEIGHT;
        }

        public static Rectangle TransformRect(Rectangle draw_dst)
        {
            draw_dst.Y          += _current_screen * Game1.HEIGHT;
            draw_dst.Location   += Offset.ToPoint();
            return draw_dst;
        }

        public static Vector2 TransformVector2(Vector2 vector)
        {
            vector.Y            += _current_screen * Game1.HEIGHT;
            return vector + Offset;
        }

        // Used by the platforms when on the level background.
        public static Rectangle OnlyOffsetRect(Rectangle draw_dst)
        {
            Point temp          = draw_dst.Location;
            // Rounds the offset instead of truncating it, and adds no screen shift.
            temp.X              += (int)Math.Round(Offset.X);
            temp.Y              += (int)Math.Round(Offset.Y);
            draw_dst.Location   = temp;
            return draw_dst;
        }
    }
}
