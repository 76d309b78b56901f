/*
 * Computes wind for the current screen from total play time, as a wave that holds at 0.1 and -0.1
 * with ramps between them. Screens without wind get 0.
 */
using JumpKing.MiscSystems;
using System;

namespace JumpKing
{
    static class WindManager
    {
        const float STRENGTH = 0.1f;
        const float VAL_SPEEDRUN_IGT_TO_RTA = 1.088f;
        const float SPEED = 0.48124886f;
        public const float SHADER_SPEED = (-10.0f/15.0f);

        public const int SNOW_FPS = 12;
        public const int RAIN_FPS = 12;

        const float RAD_TO_DEG = (float)(180.0 / Math.PI);
        public static float CurrentVelocity
        {
            get
            {
                return CurrentVelocityRaw;
            }
        }

        public static float CurrentVelocityRaw
        {
            get
            {
                if (!JumpKing.Level.LevelManager.CurrentScreen.WindEnabled) return 0;
                float x = (float)MiscSystems.Achievements.AchievementManager.instance.GetCurrentStats().timeSpan.TotalSeconds * SPEED;
                float b = (float)Math.Sin(x);
               
                // At x=0 the sine is 0 and the cosine positive, giving 1; at x=π the cosine is
                // negative, giving -1. Clamping holds these plateaus for quarter cycles, and one
                // full cycle takes 2π/SPEED seconds of play time.
                if (Math.Cos(x) > 0)
                {
                    b = b * 2.0f + 1.0f;
                }
                else
                {
                    b = b * 2.0f - 1.0f;
                }

                if (b < -1.0f) b = -1.0f;
                if (b > 1.0f) b = 1.0f;
                return b * STRENGTH;
            }
        }
    }
}
