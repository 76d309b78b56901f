/*
 * Decorator that creates a new DisplayTextEntity on each new run and drives it with an inner tree.
 * That tree waits the fade-in time, waits until the exit-condition child succeeds, starts the
 * fade-out, then waits the fade-out time.
 */
using BehaviorTree;
using EntityComponent.BT;
using JumpKing.Util;

namespace JumpKing.MiscEntities.DisplayTextEntity
{
    class SpawnControlledDisplayText : IBTdecorator
    {
        DisplayTextArguments m_args;

        BTmanager m_BT;

        DisplayTextEntity m_display_text;

        KillDisplayTextNode m_kill;

        public SpawnControlledDisplayText(IBTnode p_exit_condition, DisplayTextArguments p_args) 
            : base(p_exit_condition)
        {
            m_args = p_args;
            m_BT = MakeBT();
        }

        /// <summary>
        /// m_kill is created in MakeBT, which the constructor calls, so it exists here. Rebinding
        /// it points the kill step at this run's entity.
        /// </summary>
        protected override void OnNewRun()
        {
            m_display_text = m_args.CreateEntity();
            m_kill.SetEntity(m_display_text);
        }

        private BTmanager MakeBT()
        {
            m_kill = new KillDisplayTextNode();

            BTsequencor simul = new BTsequencor();
            simul.AddChild(
                new PauseNode(m_args.fade_in_time));
            simul.AddChild(new BTWaitForSuccess(Child));
            simul.AddChild(m_kill);
            simul.AddChild(new PauseNode(m_args.fade_out_time));

            return new BTmanager(simul);
        }

        protected override BTresult MyRun(TickData p_data)
        {
            return m_BT.Run(p_data.delta_time);
        }

        public override void ResetResult()
        {
            base.ResetResult();
            m_BT.Reset();
        }
    }
}
