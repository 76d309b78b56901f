/*
 * Behaviour-tree condition fixed at construction to one item. Each run succeeds while SkinManager
 * has a skin for that item applied, and fails otherwise.
 */
using JumpKing.MiscEntities.WorldItems;

namespace JumpKing.Player.Skins
{
    internal class IsWearingSkin : BehaviorTree.IBTnode
    {
        private Items m_skin;
        public IsWearingSkin(Items p_skin) : base()
        {
            m_skin = p_skin;
        }

        protected override BehaviorTree.BTresult MyRun(BehaviorTree.TickData p_data)
        {
            if (!SkinManager.IsWearingSkin(m_skin)) return BehaviorTree.BTresult.Failure;
            return BehaviorTree.BTresult.Success;
        }

    }
}
