/*
 * Swaps the child's Success and Failure, passes Running through, and treats any other result as
 * Failure.
 */
namespace BehaviorTree
{
    class BTinvertor : IBTdecorator
    {
        public BTinvertor(IBTnode p_child)
            : base(p_child)
        {
        }

        protected override BTresult MyRun(TickData p_data)
        {
            var child_result = Child.Run(p_data);
            switch (child_result)
            {
                case BTresult.Running:
                    return BTresult.Running;
                case BTresult.Failure:
                    return BTresult.Success;
                case BTresult.Success:
                    return BTresult.Failure;
                default:
                    return BTresult.Failure;
            }
        }
    }
}
