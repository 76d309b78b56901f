/*
 * Runs every child on every tick and combines the results: Running if any child is Running,
 * otherwise Success if at least one succeeded, otherwise Failure. For example, Success, Running,
 * Failure gives Running; Failure, Success gives Success; no children gives Failure.
 */
namespace BehaviorTree
{
    class BTsimultaneous : IBTcomposite
    {
        public BTsimultaneous(params IBTnode[] p_children) : base(p_children) { }

        protected override BTresult MyRun(TickData p_data)
        {
            BTresult result = BTresult.Failure;

            foreach (var child in Children)
            {
                var child_result = child.Run(p_data);
                // A Success can replace only a Failure, so it never hides a Running result from an
                // earlier child.
                if (child_result == BTresult.Success && result == BTresult.Failure)
                {
                    result = child_result;
                }
                else if (child_result == BTresult.Running)
                {
                    result = child_result;
                }
            }

            return result;
        }
    }
}
