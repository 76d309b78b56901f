/*
 * Serializable record of a world item's type and stored coordinates. Reading position returns the
 * raw coordinates when screen is 0, and otherwise moves y up by (screen - 1) screen heights.
 * Setting position stores x and y directly and leaves screen unchanged.
 */
using System;

namespace JumpKing.MiscEntities.WorldItems
{
    [Serializable]
    public struct WorldItemState
    {
        public Microsoft.Xna.Framework.Point position
        {
            get
            {
                if (screen == 0)
                    return new Microsoft.Xna.Framework.Point(_x, _y);

                // With screen 3 and a screen height of 360, a stored y of 100 reads as 100 - 720,
                // which is -620.
                return new Microsoft.Xna.Framework.Point(_x, _y - (screen - 1) * JumpGame.GAME_RECT.Height);
            }
            set
            {
                _x = value.X;
                _y = value.Y;
            }
        }


        public Items item;
        public int screen;
        public int _x;
        public int _y;
    }
}
