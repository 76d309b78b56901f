/*
 * Groups the hidden-wall entries loaded for one screen.
 */
using System;


namespace JumpKing.Props.RaymanWall
{
    [Serializable]
    // Holds information for settings achievements
    public class RaymanCollection
    {
        public RaymanData[] walls;
    }
}
