/*
 * Outcome of running a node. NULL marks a manager that has not run yet.
 */
namespace BehaviorTree
{
    public enum BTresult
    {
        Running,
        Success,
        Failure,
        NULL
    }
}
