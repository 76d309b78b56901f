/*
 * Three durations summed: 1 + 2 + 0.5 gives a TotalTime of 3.5.
 */
namespace JumpKing.MiscEntities.DisplayTextEntity
{
    public struct TimeSections
    {
        public float TotalTime => fade_in_time + stay_time + fade_out_time;

        public float fade_in_time;
        public float stay_time;
        public float fade_out_time;
    }
}
