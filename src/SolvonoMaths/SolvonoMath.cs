/*
 * Small number helpers: the sums PlayerValues derives gravity and jump speed from, clamping,
 * stepping a value towards a target, and linear interpolation.
 */
using System;

namespace SolvonoMaths
{
    public static class SolvonoMath
    {
        /// <summary>
        /// 1 + 2 + ... + n: the height a jump of speed n climbs under gravity 1, so 17 gives 153.
        /// </summary>
        public static int SigmaSum1(int p_n)
        {
            return p_n * (p_n + 1) / 2;
        }

        /// <summary>
        /// p_top + (p_top - p_step) + (p_top - 2 * p_step) + ... for every term not below p_bottom:
        /// the height a jump of speed p_top climbs while it loses p_step a frame. (34, 1, 1) gives 595.
        /// </summary>
        public static float SigmaSumf(float p_top, float p_bottom, float p_step)
        {
            float sum = 0;
            for (float term = p_top; term >= p_bottom; term -= p_step)
            {
                sum += term;
            }
            return sum;
        }

        public static T Clamp<T>(T p_value, T p_min, T p_max) where T : IComparable<T>
        {
            if (p_value.CompareTo(p_min) < 0)
            {
                return p_min;
            }
            if (p_value.CompareTo(p_max) > 0)
            {
                return p_max;
            }
            return p_value;
        }

        /// <summary>
        /// Steps p_current towards p_target by at most p_max_delta, never past it.
        /// </summary>
        public static float MoveTowards(float p_current, float p_target, float p_max_delta)
        {
            if (Math.Abs(p_target - p_current) <= p_max_delta)
            {
                return p_target;
            }
            return p_current + Math.Sign(p_target - p_current) * p_max_delta;
        }

        public static float Lerpf(float p_a, float p_b, float p_t)
        {
            return p_a + (p_b - p_a) * p_t;
        }
    }
}
