/*
 * Runs the normal ending: it decides when the player has won, spawns the babe, and on cutscene
 * start records the completion flag and creates the king and cherub. Its own tree plays the ending
 * music and pans the camera, then broadcasts BROADCAST_SCROLL_OVER to release the babe's sequence.
 * It then waits for the king's BROADCAST_NORMAL_ENDING_DONE. OnEndingQuit destroys whichever of
 * the three entities exist.
 */
using BehaviorTree;
using EntityComponent;
using JumpKing.Player;
using JumpKing.SaveThread;
using JumpKing.Util;
using JumpKing.Util.BroadcastBT;
using JumpKing.Util.DrawBT;
using Microsoft.Xna.Framework;

namespace JumpKing.GameManager.MultiEnding.NormalEnding
{
    class NormalEnding : IEnding
    {
        public const int ENDING_SCREEN0 = 42;

        public const string BROADCAST_SCROLL_OVER = "scroll over 123";
        public const string BROADCAST_NORMAL_ENDING_DONE = "BROADCAST_NORMAL_ENDING_DONE";

        private BTmanager m_bt;

        private EndingKing m_king;
        private EndingBabe m_babe;
        private EndingCherub m_cherub;

        
        public override int GetEndingScreen0()
        {
            return ENDING_SCREEN0;
        }
        /// <summary>
        /// Winning needs all three conditions: the camera on ENDING_SCREEN0, the hitbox centre at
        /// or right of the king's start X, and the body on the ground.
        /// </summary>
        public override bool CheckWin(PlayerEntity p_player)
        {
            BodyComp body = p_player.GetComponent<BodyComp>();

            if (Camera.CurrentScreen != ENDING_SCREEN0) { return false; }
            if (body.GetHitbox().Center.X < EndingKing.START_POSITION.X) { return false; }
            if (!body.IsOnGround) { return false; }
            return true;
        }

        public override EndingType GetBabeType()
        {
            return EndingType.Normal;
        }

        public override void SpawnBabe()
        {
            m_babe = new EndingBabe(ENDING_SCREEN0);
        }

        private BTmanager m_BT;

        private FadeNode m_fade;
        private PauseNode m_end_pause;

        protected override void OnCutsceneStart()
        {
            EventFlagsSave.AddFlag(StoryEventFlags.CompletedNormalGame);

            m_bt = MakeBT();
            m_king = new EndingKing();
            m_cherub = new EndingCherub();
        }
        protected override BTresult RunCutscene(TickData p_data)
        {
            // The cutscene continues while this tree runs, and it ends only after the king's done
            // broadcast.
            return m_bt.Run(p_data);
        }

        private BTmanager MakeBT()
        {
            var t_seq = new BTsequencor();

            t_seq
                .AddChild(new BTPlayMusic(JKContentManager.Audio.Music.Ending))
                .AddChild(EndingScroll.CreateStartPanCamera())
                .AddChild(new BroadcastNode(BROADCAST_SCROLL_OVER))
                .AddChild(new RecieverWaitNode(BROADCAST_NORMAL_ENDING_DONE));

            return new BTmanager(t_seq);
        }

        public override void OnEndingQuit()
        {
            TryDestroy(m_king);
            TryDestroy(m_babe);
            TryDestroy(m_cherub);
        }
        /// <summary>
        /// The null check lets quitting work when the cutscene never started, because m_king and
        /// m_cherub are set only in OnCutsceneStart and m_babe only in SpawnBabe.
        /// </summary>
        static void TryDestroy(Entity entity)
        {
            if (entity != null)
            {
                entity.Destroy();
            }
        }
    }
}
