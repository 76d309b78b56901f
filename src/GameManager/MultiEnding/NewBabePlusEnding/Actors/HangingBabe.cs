/*
 * Entity for the ending's bird-grabbed babe, drawn relative to a king entity's position rather
 * than its own. Its behavior tree waits for the MSG_NBP_HANGING_BABE_PLAY message and then sets a
 * still frame. It pauses, plays a sound, and then loops a four-frame animation. Until that message
 * arrives, Draw renders nothing, so the entity stays invisible while the wait node runs.
 */
using BehaviorTree;
using EntityComponent;
using EntityComponent.BT;
using JumpKing.GameManager.MultiEnding.NormalEnding.Babe;
using JumpKing.Util;
using JumpKing.Util.BroadcastBT;
using JumpKing.Util.DrawBT;

namespace JumpKing.GameManager.MultiEnding.NewBabePlusEnding.Actors
{
    internal class HangingBabe : ISpriteEntity
    {
        /// <summary>
        /// Message name the wait node listens for; the sequence does not advance until this exact
        /// string is received.
        /// </summary>
        public const string MSG_NBP_HANGING_BABE_PLAY = "MSG_NBP_HANGING_BABE_PLAY";

        private NBPKingEntity m_king;
        /// <summary>
        /// Kept as a field so Draw can ask whether the tree is still waiting.
        /// </summary>
        private RecieverWaitNode m_wait_until_start;

        public HangingBabe(NBPKingEntity p_king)
        {
            m_king = p_king;

            SetSprite(JKContentManager.PlayerSprites._CurrentSprites.nbp_babe.GetSprite(JKMemory.KingSpriteLayers.NBPBabe.SpriteKey.BabeBirdGrabbed_0));
            AddComponents(new BlackBoardComp(), MakeBT());
        }

        private BehaviorTreeComp MakeBT()
        {
            m_wait_until_start = new RecieverWaitNode(MSG_NBP_HANGING_BABE_PLAY);

            // The frame order 0, 1, 2, 1 loops back to 0, giving a back-and-forth cycle with each
            // frame held for the 0.2 time step.
            LoopingAnimNode anim = new LoopingAnimNode(
                this,
                new Sprite[]
                {
                    JKContentManager.PlayerSprites._CurrentSprites.nbp_babe.GetSprite(JKMemory.KingSpriteLayers.NBPBabe.SpriteKey.BabeBirdGrabbed_0),
                    JKContentManager.PlayerSprites._CurrentSprites.nbp_babe.GetSprite(JKMemory.KingSpriteLayers.NBPBabe.SpriteKey.BabeBirdGrabbed_1),
                    JKContentManager.PlayerSprites._CurrentSprites.nbp_babe.GetSprite(JKMemory.KingSpriteLayers.NBPBabe.SpriteKey.BabeBirdGrabbed_2),

                    JKContentManager.PlayerSprites._CurrentSprites.nbp_babe.GetSprite(JKMemory.KingSpriteLayers.NBPBabe.SpriteKey.BabeBirdGrabbed_1),
                },
                0.2f
            );

            BTsequencor bt_sequencor = new BTsequencor();
            bt_sequencor.AddChild(m_wait_until_start);
            bt_sequencor.AddChild(new SetSpriteNode(this, JKContentManager.PlayerSprites._CurrentSprites.nbp_babe.GetSprite(JKMemory.KingSpriteLayers.NBPBabe.SpriteKey.BabeBirdGrabbed_1)));
            // Holds the still frame for the pause node's duration of 3 before the sound plays.
            bt_sequencor.AddChild(new PauseNode(3));
            bt_sequencor.AddChild(new PlaySFX(JKContentManager.Audio.Babe.Mou));
            bt_sequencor.AddChild(anim);

            return new BehaviorTreeComp(bt_sequencor);
        }

        public override void Draw()
        {
            // The (-10, 3) offset from the king's camera-transformed position is applied on every
            // draw, so the babe follows the king without its own Position being updated.
            if (!m_wait_until_start.IsRunning())
            {
                // cant set offset on the sprite cause they are shared across hole game
                sprite.Draw(Camera.TransformVector2(m_king.Position) + new Microsoft.Xna.Framework.Vector2(-10, 3), Microsoft.Xna.Framework.Graphics.SpriteEffects.None);
            }
        }
    }
}
