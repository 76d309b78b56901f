/*
 * The king's saved place in the world: position, velocity, time stamp, ground flag, facing
 * direction and whether he lies splatted. GetDefault is where a new game starts, standing on the
 * floor of the first screen; IsSame compares every field, so a game counts as new only while
 * nothing of it has changed.
 */
using Microsoft.Xna.Framework;
using System;

namespace JumpKing.SaveThread
{
    [Serializable]
    public struct SaveState
    {
        public enum PlayerState
        {
            Idle,
            Splat,
        }

        public Vector2 position;
        public Vector2 velocity;
        public int time_stamp;
        public bool is_on_ground;
        public int direction;
        public PlayerState state;

        public static SaveState GetDefault()
        {
            return new SaveState()
            {
                position = new Vector2(231, 302),
                velocity = Vector2.Zero,
                time_stamp = 0,
                is_on_ground = true,
                direction = 1,
                state = PlayerState.Idle
            };
        }

        public bool IsSame(SaveState p_other)
        {
            return position == p_other.position &&
                velocity == p_other.velocity &&
                time_stamp == p_other.time_stamp &&
                is_on_ground == p_other.is_on_ground &&
                direction == p_other.direction &&
                state == p_other.state;
        }
    }
}
