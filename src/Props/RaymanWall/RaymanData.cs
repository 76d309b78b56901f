/*
 * Describes a hidden wall or achievement area: its texture, top-left position, hitboxes, sounds
 * and any achievements. Content entries are copied before CorrectPosition moves them from
 * screen-relative to world coordinates, and each wall entity receives its own copy.
 */
using JumpKing.MiscSystems.Achievements;
using JumpKing.XnaWrappers;
using Microsoft.Xna.Framework;
using System;

namespace JumpKing.Props.RaymanWall
{
    [Serializable]
    public class RayManSFX
    {
        public enum PlayMode
        {
            PlayOnce, PlayEveryTime
        }

        /// <summary>
        /// Names of sounds looked up in the event music for the moments the wall is touched and
        /// left; null keeps the entity's default.
        /// </summary>
        public string sfx_name_enable;
        public string sfx_name_disable;
        public PlayMode play_mode;
    }

    [Serializable]
    // Holds information for settings achievements hitboxes
    // Can also be used for hidden walls
    public class RaymanData
    {
        public RayManSFX sfx_info;
        public string texture_name;
        public bool use_screen_coords;
        public Point Position; // Top left
        public Rectangle[] hitboxes;
        public AchievementCode[] achievements;

        /// <summary>
        /// The arrays are copied element by element, but sfx_info is shared with the original.
        /// </summary>
        public RaymanData CreateCopy()
        {
            var copy = new RaymanData();
            copy.texture_name = texture_name;
            copy.Position = Position;
            copy.use_screen_coords = use_screen_coords;
            copy.sfx_info = sfx_info;

            if (achievements != null)
            {
                copy.achievements = new AchievementCode[achievements.Length];
                for (int i = 0; i < achievements.Length; i++)
                {
                    copy.achievements[i] = achievements[i];
                }
            }


            if (hitboxes == null)
            {
                copy.hitboxes = null;
            }
            else
            {
                copy.hitboxes = new Rectangle[hitboxes.Length];
                for (int i = 0; i < hitboxes.Length; i++)
                {
                    copy.hitboxes[i] = hitboxes[i];
                }
            }

            return copy;
        }

        public void CorrectPosition(Sprite p_sprite, int screen_index1)
        {
            // Screens stack upward by the game height; for example, screen 2 moves everything up
            // by one GAME_RECT.Height.
            Vector2 top_left_corner = new Vector2(0, -(screen_index1 - 1) * JumpGame.GAME_RECT.Height);
            Vector2 pos = Position.ToVector2();
            pos += top_left_corner;

            if (hitboxes == null)
            {
                // With no hitboxes listed, the sprite's source rectangle is used and then offset
                // like any other hitbox.
                hitboxes = new Rectangle[] { p_sprite.source };
            }

            for (int i = 0; i < hitboxes.Length; i++)
            {
                // Screen-coordinate hitboxes move only by the screen offset. Others are relative
                // to the wall, so Position (10, 20) on screen 1 moves a hitbox at (0, 0) to (10,
                // 20).
                if (use_screen_coords)
                {
                    hitboxes[i].Location += top_left_corner.ToPoint();
                }
                else
                {
                    hitboxes[i].Location += pos.ToPoint();
                }
            }
            
            // Each call shifts the data again, so call it once per copy.
            Position = pos.ToPoint();
        }

        public static void CreateInstance(RaymanData p_data, int screen)
        {
            _ = new RaymanWallEntity(p_data.CreateCopy(), screen);
        }
    }
}
