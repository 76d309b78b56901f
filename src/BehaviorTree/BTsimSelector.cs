namespace BehaviorTree
{
    /// <summary>
    /// Runs children in order on every tick and returns Success at the first child that succeeds;
    /// children after it do not run that tick. If none succeed, it returns Running when any child
    /// ran Running, otherwise Failure. Unlike BTselector, a Running child does not stop the later
    /// children from running.
    /// </summary>
    class BTsimSelector : IBTcomposite
    {
        public BTsimSelector(params IBTnode[] p_children) : base(p_children) { }

        protected override BTresult MyRun(TickData p_data)
        {
            BTresult result = BTresult.Failure;

            foreach (var child in Children)
            {
                var child_result = child.Run(p_data);
                if (child_result == BTresult.Success)
                {
                    return BTresult.Success;
                }
                
                if (child_result == BTresult.Running)
                {
                    result = BTresult.Running;
                }
            }

            return result;
        }
    }
}
