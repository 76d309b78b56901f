/*
 * Plays the cherub delivery for this ending. A behavior tree loops the cherub animation named on
 * the blackboard, while a sequence waits for the babe's start message, runs the delivery,
 * announces it, waits for a leave message, runs the escape and removes the entity. Nothing is
 * drawn until the start message arrives.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace JumpKing.GameManager.MultiEnding.NewBabePlusEnding.Actors
{
    using BehaviorTree;
    using EntityComponent;
    using EntityComponent.BT;

    using Util.DrawBT;
    using Util.BroadcastBT;
    using JumpKing.Level;
    using Microsoft.Xna.Framework.Audio;

    class NBPCherubs : ISpriteEntity
    {
        /// <summary>
        /// Sent by NBPBabeEntity to start the delivery; the babe in turn waits on
        /// MSG_NBP_CHERUB_DELIVERED.
        /// </summary>
        public const string MSG_NBP_CHERUB_PLAY = "MSG_NBP_CHERUB_PLAY";
        public const string MSG_NBP_CHERUB_DELIVERED = "MSG_NBP_CHERUB_DELIVERED";
        public const string MSG_NBP_CHERUB_LEAVE_NOW = "MSG_NBP_CHERUB_LEAVE_NOW";
        public const string BB_CHERUB_ANIM = "cherub animation";

        /// <summary>
        /// Kept as a field because Draw checks whether this node is still waiting.
        /// </summary>
        private RecieverWaitNode m_wait_until_start;
        public NBPCherubs()
        {
            Position = new Vector2(480f, 0f);
            SetSprite(JKContentManager.PlayerSprites._CurrentSprites.CherubsDeliver[0]);
            
            this.AddComponents(new Component[]
                {
                    new BlackBoardComp(),
                    MakeBT()
                }
            );
            

            
            // Seeds the animation mode so the selector has a matching loop from the first tick.
            this.GetComponent<BlackBoardComp>().Set(BB_CHERUB_ANIM, CherubAnimMode.Deliver);
        }

        enum CherubAnimMode
        {
            Deliver,
            Escape,
        }

        BehaviorTreeComp MakeBT()
        {
            m_wait_until_start = new RecieverWaitNode(MSG_NBP_CHERUB_PLAY);
            var mainAnimSequence = new BehaviorTree.BTsequencor();
            var anims = new BTsimultaneous();
            {
                #region AnimBT
                // With _IsRaven false, the cherub deliver and escape sheets and a 1/30 frame time
                // are chosen.
                bool _IsRaven = false;
                Sprite[] deliver = _IsRaven ? JKContentManager.RavenSprites.CarryCrown : JKContentManager.PlayerSprites._CurrentSprites.NBPCherubsDeliver ;
                float time = _IsRaven ? 0.1f : 1f / 30; 
                Sprite[] escape = _IsRaven ? JKContentManager.RavenSprites.FlyEnding : JKContentManager.PlayerSprites._CurrentSprites.NBPCherubsEscape;
                var deliverAnim = new BTevaluator(
                    new CheckBBKey<CherubAnimMode>(this, BB_CHERUB_ANIM, CherubAnimMode.Deliver),
                    new LoopingAnimNode(this, deliver ,time)
                        );

                var escapeAnim = new BTevaluator(
                    new CheckBBKey<CherubAnimMode>(this, BB_CHERUB_ANIM, CherubAnimMode.Escape),
                    new LoopingAnimNode(this,escape, time)
                        );

                var animSelector = new BTselector(
                    deliverAnim, escapeAnim
                    );

                #endregion

                var setDeliver = new SetBBKeyNode<CherubAnimMode>(this, BB_CHERUB_ANIM, CherubAnimMode.Deliver);
                var setEscape = new SetBBKeyNode<CherubAnimMode>(this, BB_CHERUB_ANIM, CherubAnimMode.Escape);


                // The animation selector and the main sequence run side by side; the sequence
                // switches loops only by writing BB_CHERUB_ANIM.
                anims.AddChild(animSelector);
                anims.AddChild(mainAnimSequence);

                mainAnimSequence.AddChild(m_wait_until_start);
                mainAnimSequence.AddChild(setDeliver);
                mainAnimSequence.AddChild(new Cherubs.CherubsDeliver(this));
                mainAnimSequence.AddChild(new BroadcastNode(MSG_NBP_CHERUB_DELIVERED));

                // After announcing delivery the cherubs hold until MSG_NBP_CHERUB_LEAVE_NOW, then
                // switch to the escape loop and movement.
                mainAnimSequence.AddChild(new RecieverWaitNode(MSG_NBP_CHERUB_LEAVE_NOW));
                mainAnimSequence.AddChild(setEscape);
                mainAnimSequence.AddChild(new Cherubs.CherubsEscape(this));

                mainAnimSequence.AddChild(new SuicideNode(this));

            }
            return new BehaviorTreeComp(anims);
        }

        public override void Draw()
        {
            // Hidden while still waiting for the start message; drawn without a camera transform
            // at Position offset by (20, 115), so (480, 0) draws at (500, 115).
            if (!m_wait_until_start.IsRunning())
                sprite.Draw(Position + new Vector2(20f, 115f));
        }
    }
}
