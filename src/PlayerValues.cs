/*
 * Holds player movement constants tuned for 30 frames per second and converts them for the FPS the
 * game runs at. Per-frame speeds are multiplied by FPS_SCALE, frame counts are divided by it, and
 * times in seconds pass through unchanged. Gravity and jump strength are derived from the 30-fps
 * jump height.
 */
using SolvonoMaths;
using System;

namespace JumpKing
{
    class PlayerValues
    {
        public static class FPS30_Values
        {
            public const float WALK_SPEED = 3f;
            public const float SPEED = 7f;
            public const float BOUNCE = 0.5f;

            public const float JUMP = -17;
            public const float JUMP_TIME = 0.6f;

            public const float ANIM_STILL = 5;
            public const float ANIM_SMEAR = 2;

            public const float MAX_FALL = 20;
            public const float MAX_SLIDE = 15;

            public const float SPLAT_TIME = 0.5f;

            public const float ICE_FRICTION = 0.2f;

            public const float FADE_STEPS = 4;

            public const float SCROLL_LENGTH = 96;

            public static float JUMP_HEIGHT { get { return SolvonoMath.SigmaSum1((int)Math.Abs(JUMP)); } }
            public static float CalculateJumpHeight(int velocity, float gravity)
            {
                return SolvonoMath.SigmaSumf(Math.Abs(velocity), 1, Math.Abs(gravity));
            }
     
            /// <summary>
            /// Builds up a jump step by step: each frame velocity grows by p_step and is added to
            /// the height until the target is reached, and the final velocity is returned. With
            /// target 6 and step 1 the heights go 1, 3, 6, so it returns 3.
            /// </summary>
            public static float CalculateJumpStrength(int p_target_height, float p_step)
            {
                float height = 0;
                float velocity = 0;
                int iterations = 0;
                while (height < p_target_height)
                {
                    velocity += p_step;
                    height += velocity;
                    ++iterations;
                }
                return iterations * p_step;
            }
        }
        public const int FPS = 60;

        /// <summary>
        /// At 60 FPS this is 0.5: WALK_SPEED 3 becomes 1.5 per frame, and ANIM_STILL 5 becomes 10
        /// frames.
        /// </summary>
        static float FPS_SCALE { get { return 30.0f / FPS; }}

        /// <summary>
        /// Divides the 30-fps jump height by the height of a jump with speed (int)(-17 / 0.5) = -34
        /// at gravity 1.
        /// </summary>
        public static float GRAVITY { get { return 1.0f * FPS30_Values.JUMP_HEIGHT / FPS30_Values.CalculateJumpHeight((int)(FPS30_Values.JUMP / FPS_SCALE), 1.0f); } }
        public static float WALK_SPEED { get { return FPS30_Values.WALK_SPEED * FPS_SCALE; } }
        public static float SPEED { get { return FPS30_Values.SPEED * FPS_SCALE; } }
        public static float BOUNCE { get { return FPS30_Values.BOUNCE; } }
        /// <summary>
        /// Negated because upward velocity is negative, as in FPS30_Values.JUMP.
        /// </summary>
        public static float JUMP { get { return -FPS30_Values.CalculateJumpStrength((int)FPS30_Values.JUMP_HEIGHT, GRAVITY); } }
        public static float MAX_FALL { get { return FPS30_Values.MAX_FALL * FPS_SCALE; } }
        public static float MAX_SLIDE { get { return FPS30_Values.MAX_SLIDE * FPS_SCALE; } }

        public static float ICE_FRICTION { get { return FPS30_Values.ICE_FRICTION * FPS_SCALE; } }
        public static float JUMP_TIME { get { return FPS30_Values.JUMP_TIME; } }
        public static float ANIM_STILL { get { return FPS30_Values.ANIM_STILL / FPS_SCALE; } }
        public static float ANIM_SMEAR { get { return FPS30_Values.ANIM_SMEAR / FPS_SCALE; } }
        public static float SPLAT_TIME { get { return FPS30_Values.SPLAT_TIME; } }

        public const float SAND_FALL_SPEED = 0.75f;
        public const float SAND_MOVE_MULTIPLIER = 0.25f;
        public const float SAND_JUMP_MULTIPLIER = 0.5f;

        public const int PLAYER_WIDTH = 18;
        public const int PLAYER_HEIGHT = 26;       
    }
}
