/*
 * Sequence that walks its children in order on every call. It stops at the first Failure or
 * Running and succeeds only when every child succeeds.
 */
namespace BehaviorTree
{
    // Restart sequencer.
    class BT_RestartSequencor : IBTcomposite
    {
        public BT_RestartSequencor()
            : base(new IBTnode[0]) { }

        protected override BTresult MyRun(TickData p_data)
        {
            // Each call starts again at index zero, so children that already succeeded run again.
            // For example, with A Success and B Running, the next tick runs A before B. With no
            // children the loop is skipped and the result is Success.
            for (int i = 0; i < Children.Length; i++)
            {
                switch (Children[i].Run(p_data))
                {
                    case BTresult.Failure:
                        return BTresult.Failure;

                    case BTresult.Running:
                        return BTresult.Running;
                }
            }

            return BTresult.Success;
        }
    }
}
