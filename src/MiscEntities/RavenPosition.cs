/*
 * Placement data for a raven. RealPosition lifts the stored point by one level height per screen,
 * so screen 3 subtracts 2 × PIXEL_HEIGHT from y.
 */
using JumpKing.Level;
using Microsoft.Xna.Framework;

namespace JumpKing.MiscEntities
{
    public struct RavenPosition
    {
        public enum Direction
        {
            Left,
            Right
        }
        public int screen;
        public Point position;
        public bool treasure;
        public Direction look_direction;
        public Direction fly_direction;

        public int ScreenIndex0
        {
            get { return screen - 1; }
        }

        public Point RealPosition
        {
            get { return position + new Point(0, -(ScreenIndex0 * LevelManager.PIXEL_HEIGHT)); }
        }
    }
}
