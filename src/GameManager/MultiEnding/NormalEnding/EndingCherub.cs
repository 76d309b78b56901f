/*
 * Builds the entity that flies in to deliver an item once the babe broadcasts BROADCAST_PLAY, and
 * then flies away. A behaviour tree runs an animation selector next to a scripted sequence. The
 * sequence switches the BB_CHERUB_ANIM blackboard value between Deliver and Escape to choose which
 * looping animation plays. It broadcasts BROADCAST_DELIVERED after the delivery motion, then waits
 * for the king's BROADCAST_LEAVE_NOW before escaping and removing itself. Draw keeps the entity
 * hidden until the start broadcast arrives.
 */
using BehaviorTree;
using EntityComponent;
using EntityComponent.BT;
using JumpKing.GameManager.MultiEnding.NormalEnding.Cherubs;
using JumpKing.SaveThread;
using JumpKing.SaveThread.SaveComponents;
using JumpKing.Util;
using JumpKing.Util.BroadcastBT;
using JumpKing.Util.DrawBT;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace JumpKing.GameManager.MultiEnding.NormalEnding
{
    class EndingCherub : ISpriteEntity
    {
        public const string BROADCAST_PLAY = "cherub play";
        public const string BROADCAST_DELIVERED = "cherub delivered";
        public const string BROADCAST_LEAVE_NOW = "cherub leave now";
        public const string BB_CHERUB_ANIM = "cherub animation";

        /// <summary>
        /// Kept as a field so that Draw can check whether the sequence is still waiting on its
        /// first step.
        /// </summary>
        private RecieverWaitNode m_wait_until_start;

        public EndingCherub()
        {
            // Draw uses this Position without a camera transform, so it is a screen position
            // rather than a world position.
            Position = new Vector2(480, 0);
            SetSprite(JKContentManager.PlayerSprites._CurrentSprites.CherubsDeliver[0]);
            AddComponents(
                new BlackBoardComp(),
                MakeBT()
            );
            GetComponent<BlackBoardComp>().Set(BB_CHERUB_ANIM, CherubAnimMode.Deliver);
        }

        enum CherubAnimMode
        {
            Deliver,
            Escape
        }

        private BehaviorTreeComp MakeBT()
        {
            m_wait_until_start = new RecieverWaitNode(BROADCAST_PLAY);

            var t_sequence = new BTsequencor();

            // When the "raven" save state is done, the raven sprite sets replace the cherub ones.
            // The frame interval is then 0.1 s for the raven sets or 0.2 / 6 ≈ 0.033 s for the
            // cherub sets.
            bool have_crown = RavenSaves.GetState("raven").is_done;

            Sprite[] t_deliver_sprites = have_crown ? JKContentManager.RavenSprites.CarryCrown : JKContentManager.PlayerSprites._CurrentSprites.CherubsDeliver;
            Sprite[] t_escape_sprites = have_crown ? JKContentManager.RavenSprites.FlyEnding : JKContentManager.PlayerSprites._CurrentSprites.CherubsEscape;
            float t_interval = have_crown ? 0.1f : (0.2f / 6);

            var t_deliver_anim = new BTevaluator(
                    new CheckBBKey<CherubAnimMode>(this, BB_CHERUB_ANIM, CherubAnimMode.Deliver),
                    new LoopingAnimNode(this, t_deliver_sprites, t_interval)
                );
            var t_escape_anim = new BTevaluator(
                    new CheckBBKey<CherubAnimMode>(this, BB_CHERUB_ANIM, CherubAnimMode.Escape),
                    new LoopingAnimNode(this, t_escape_sprites, t_interval)
                );
            var t_selector = new BTselector()
                .AddChild(t_deliver_anim)
                .AddChild(t_escape_anim);

            var t_setanim_deliver = new SetBBKeyNode<CherubAnimMode>(this, BB_CHERUB_ANIM, CherubAnimMode.Deliver);
            var t_setanim_escape = new SetBBKeyNode<CherubAnimMode>(this, BB_CHERUB_ANIM, CherubAnimMode.Escape);

            var t_animate = new BTsimultaneous()
                .AddChild(t_selector)
                .AddChild(t_sequence);

            // The sequence is filled after being placed in t_animate; run order follows the
            // AddChild order. It ends with SuicideNode, so the entity removes itself after
            // escaping.
            t_sequence
                .AddChild(m_wait_until_start)
                .AddChild(t_setanim_deliver)
                .AddChild(new CherubsDeliver(this))
                .AddChild(new BroadcastNode(BROADCAST_DELIVERED))
                .AddChild(new RecieverWaitNode(BROADCAST_LEAVE_NOW))
                .AddChild(t_setanim_escape)
                .AddChild(new CherubsEscape(this))
                .AddChild(new SuicideNode(this));

            return new BehaviorTreeComp(t_animate);
        }
        public override void Draw()
        {
            // The entity stays invisible until BROADCAST_PLAY arrives. It is drawn with a fixed
            // (-1, 2) offset and no camera transform.
            if (!m_wait_until_start.IsRunning())
            { 
                sprite.Draw(Position + new Vector2(-1, 2), SpriteEffects.None);
            }
        }
    }
}
