/*
 * Plays a single bird dive. Once the start message arrives, the crow moves from the origin by
 * (240, 175) over 30 frames, and a second branch removes it when the kill message arrives. It
 * stays invisible until the dive starts.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace JumpKing.GameManager.MultiEnding.NewBabePlusEnding.Actors
{
    using BehaviorTree;
    using EntityComponent;
    using EntityComponent.BT;
    using JumpKing.JKMemory.KingSpriteLayers;

    using Util.DrawBT;
    using Util.BroadcastBT;
    using JumpKing.Level;

    class NBPCrow : ISpriteEntity
    {
        public const string MSG_NBP_CROW_PLAY = "MSG_NBP_CROW_PLAY";
        public const string MSG_NBP_CROW_KILL = "MSG_NBP_CROW_KILL";

        /// <summary>
        /// Draw reads this node so the crow stays hidden until MSG_NBP_CROW_PLAY.
        /// </summary>
        private RecieverWaitNode m_wait_until_start;
        public NBPCrow()
        {
            Position = new Vector2(0, 0);
            SetSprite(JKContentManager.PlayerSprites._CurrentSprites.nbp_king.GetSprite(NBPKing.SpriteKey.BirdDive));
            this.AddComponents(new Component[]
                {
                    new BlackBoardComp(),
                    MakeBT()
                }
            );
        }

        BehaviorTreeComp MakeBT()
        {
            m_wait_until_start = new RecieverWaitNode(MSG_NBP_CROW_PLAY);
            var allanims = new BTsimultaneous();
            {
                #region dive
                BTsequenceOnce diveSeq = new BTsequenceOnce();
                {
                    diveSeq.AddChild(m_wait_until_start); 

                    int timeTakenInFrames = 30;
                    // The per-frame step is the total offset divided by the frame count: (240,
                    // 175) / 30 = (8, about 5.83), which adds back up to (240, 175) after 30
                    // frames.
                    diveSeq.AddChild(new Util.DrawBT.MoveNode(this, timeTakenInFrames, new Vector2(240,175)/timeTakenInFrames));

                    diveSeq.AddChild(new EndNode());
                }
                allanims.AddChild(diveSeq);
                #endregion

                #region Kill
                // Runs alongside the dive, so the kill message removes the crow whether or not the
                // dive has finished.
                var allSuicide = new BTsequencor();
                allSuicide.AddChild(new RecieverWaitNode(MSG_NBP_CROW_KILL));
                allSuicide.AddChild(new SuicideNode(this));
                allanims.AddChild(allSuicide);
                #endregion
            }
            return new BehaviorTreeComp(allanims);
        }


        public override void Draw()
        {
            // Drawn at Position with no camera transform.
            if( !m_wait_until_start.IsRunning() )
                sprite.Draw(Position + new Vector2(0, 0));
        }
    }
}
