/*
 * Composite that picks one child at random and keeps ticking that same child until a new run
 * begins. It returns whatever that child returns.
 */
using JumpKing;

namespace BehaviorTree.Util
{
    // Picks one random child per run and keeps running it.
    class BTrandomSelector : IBTcomposite
    {
        /// <summary>
        /// Holds the chosen child. Null means none has been picked yet; it is cleared whenever a
        /// new run starts, so the next run picks again.
        /// </summary>
        IBTnode last_child = null;

        public BTrandomSelector(params IBTnode[] p_children)
            : base(p_children) { }

        protected override void OnNewRun()
        {
            base.OnNewRun();

            last_child = null;
        }

        protected override BTresult MyRun(TickData p_data)
        {
            if (last_child == null)
            {
                int index = Game1.random.Next(0, Children.Length);
                last_child = Children[index];
            }

            BTresult result = last_child.Run(p_data);

            return result;
        }
    }
}
