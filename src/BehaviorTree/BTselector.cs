/*
 * Tries children in order from the first on every tick and returns the first result that is not
 * Failure, so a Running child is returned as Running; it fails when all children fail or there are
 * none.
 */
using System.Linq;

namespace BehaviorTree
{
    /// <summary>
    /// Runs the children from top to bottom. This returns on the first child that does not fail.
    /// </summary>
    class BTselector : IBTcomposite
    {
        public BTselector(params IBTnode[] p_children) : base(p_children) { }

        protected override BTresult MyRun(TickData p_data)
        {
            foreach (var child in Children)
            {
                var child_result = child.Run(p_data);
                if (child_result != BTresult.Failure)
                {
                    return child_result;
                }
            }
            return BTresult.Failure;
        }
    }
}
