/*
 * Parallel composite: every child runs on each tick, whatever the others return.
 */
namespace BehaviorTree.Util
{
    // Named this way because I want it to signal to me what I use it for. But it is just parallel
    class RunAllAnySuccess : IBTcomposite
    {
        public RunAllAnySuccess(params IBTnode[] p_children)
            : base(p_children) { }

        protected override BTresult MyRun(TickData p_data)
        {
            // Starts at Failure and is only ever raised. Any Success wins, and Running beats
            // Failure. For example, Failure, Running, Success gives Success; Failure, Running
            // gives Running; no children gives Failure.
            BTresult result = BTresult.Failure;
            foreach (var child in Children)
            {
                switch (child.Run(p_data))
                {
                    case BTresult.Success:
                        result = BTresult.Success;
                        break;

                    case BTresult.Running:
                        if (result == BTresult.Failure)
                            result = BTresult.Running;
                        break;
                }
            }

            return result;
        }
    }
}
