/*
 * Pairs a MenuSelector with a sequence of setup nodes that run each time the menu is entered,
 * before the menu itself. Items and setup steps are collected first. GetFinalMenuNode then joins
 * both in one sequence and initializes the selector, so call it only after every child has been
 * added.
 */
using BehaviorTree;
namespace JumpKing.PauseMenu.BT
{
    class InittableMenuSelector
    {
        MenuSelector m_selector;
        BTsequencor m_start_sequence;
        public MenuSelector GetSelector()
        {
            return m_selector;
        }
        public InittableMenuSelector(MenuSelector p_selector)
        {
            m_selector = p_selector;
            m_start_sequence = new BTsequencor();
        }
        public void AddChild<T>(T p_child) where T : IBTnode, IMenuItem
        {
            m_selector.AddChild(p_child);
        }
        public void AddStartSequenceChild<T>(T p_child) where T : IBTnode
        {
            // Each setup step is wrapped to report Success, so a failing step stops neither the
            // remaining steps nor the menu.
            m_start_sequence.AddChild(new StaticNode(p_child, BTresult.Success));
        }
        public IBTnode GetFinalMenuNode()
        {
            var node = new BTsequencor();
            node.AddChild(new StaticNode(m_start_sequence, BTresult.Success));
            node.AddChild(m_selector);
            m_selector.Initialize();
            return node;
        }
    }
}
