/*
 * A blinking "press start" prompt on the title screen. It broadcasts `WAIT_FOR_INIT`, then waits
 * for `ON_START` while idling: shown for 0.5 s, then hidden for 0.5 s. After the start broadcast
 * it switches to press mode, blinks five times in steps of about a fifteenth of a second and then
 * destroys itself. Both blinks work through the pause nodes kept in fields. `Draw` hides the text
 * on any tick where one of those nodes is running. Each visible pause is a separate node, which is
 * why the text shows in the first half of each pair.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using JumpKing.Controller;
using JumpKing.Util;
using BehaviorTree;
using EntityComponent;
using EntityComponent.BT;

namespace JumpKing.GameManager.TitleScreen
{
    class PressStartEntity : Entity
    {
        private const string BB_MODE_KEY = "BB_MODE_KEY";
        public const string BROADCAST_WAIT_FOR_INIT = "BROADCAST_WAIT_FOR_INIT ksdu98as";
        public const string BROADCAST_ON_START      = "BROADCAST_ON_START 9d98d98";
        BehaviorTreeComp m_BT;

        const float IDLE_STEP = 0.5f;
        const float PRESS_STEP = 0.06666667f;//4 frames
        JumpKing.Util.PauseNode m_pause_idle;
        JumpKing.Util.PauseNode m_pause_press;

        string PROMPT_TEXT { get {
            return LanguageManager.PRESS_START_PROMPT;
        } }

        public PressStartEntity()
        {
            m_BT = MakeBT();
            AddComponents(new BlackBoardComp(), m_BT);
            GetComponent<BlackBoardComp>().Set(BB_MODE_KEY, State.Idle);
        }

        private BehaviorTreeComp MakeBT()
        {
            m_pause_idle = new JumpKing.Util.PauseNode(IDLE_STEP);
            m_pause_press = new JumpKing.Util.PauseNode(PRESS_STEP);

            //Idle loop
            var idle_node = new BTsequencor();
            idle_node.AddChild(new PauseNode(IDLE_STEP));
            // This is the same instance that `Draw` checks, so the second half of each idle cycle
            // is the hidden phase.
            idle_node.AddChild(m_pause_idle);

            //Pressing Sequence
            var when_pressing = new BTsequencor();
            // Five pairs of 1/15 s give 10 * 0.0667 ≈ 0.67 s of fast blinking before the entity
            // removes itself.
            for (int i=0; i<5; i++)
            {
                when_pressing.AddChild(new PauseNode(PRESS_STEP));
                // The one `m_pause_press` instance is added five times, so a single running check
                // in `Draw` covers every hidden phase.
                when_pressing.AddChild(m_pause_press);
            }
            when_pressing.AddChild(new SuicideNode(this));

            //Tree
            var if_not_press = new BTevaluator(new CheckBBKey<State>(this, BB_MODE_KEY, State.Idle), idle_node);
            var animations = new BTselector();
            animations.AddChild(if_not_press);
            animations.AddChild(when_pressing);

            var wait_for_start = new BTsequencor();
            wait_for_start.AddChild(new BroadcastBT.BroadcastNode(BROADCAST_WAIT_FOR_INIT));
            wait_for_start.AddChild(new BroadcastBT.RecieverWaitNode(BROADCAST_ON_START));
            wait_for_start.AddChild(new SetBBKeyNode<State>(this, BB_MODE_KEY, State.Press));

            // Runs the waiting and the animation side by side, so the prompt keeps blinking while
            // it waits for the start broadcast.
            var root = new BTsimultaneous();
            root.AddChild(wait_for_start);
            root.AddChild(animations);

            return new BehaviorTreeComp(root);
        }

        public override void Draw()
        {
            int tick = m_BT.GetRaw().GetTick();
            // Returns without drawing while either hidden-phase pause is running on the tree's
            // current tick.
            if (m_pause_idle.IsRunningAccurate(tick) || m_pause_press.IsRunningAccurate(tick))
                return;

            TextHelper.DrawString(JKContentManager.Font.MenuFont
                , PROMPT_TEXT
                , JumpGame.GAME_RECT.Center.ToVector2() + new Vector2(0,50)
                , Color.White
                , Vector2.One/2f);
        }

        private enum State
        {
            Idle,
            Press
        }
    }
}
