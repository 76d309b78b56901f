/*
 * Ending variant on screen 99. CheckWin accepts the player only when on the ground, at or left of
 * the king's start X, and no lower than one unit below its start Y. SpawnBabe creates the babe
 * first. When the cutscene starts, the class records the completion flag, builds the tree, and
 * creates the king, cherub, crow and hanging-babe entities. The tree plays music, pans the camera,
 * broadcasts that the scroll is over, and then waits for the done broadcast. OnEndingQuit destroys
 * whichever of these entities exist.
 */
using BehaviorTree;
using EntityComponent;
using JumpKing.GameManager.MultiEnding.NewBabePlusEnding.Actors;
using JumpKing.GameManager.MultiEnding.NormalEnding;
using JumpKing.Player;
using JumpKing.SaveThread;
using JumpKing.Util.BroadcastBT;
using LanguageJK;
using System.Runtime.CompilerServices;

namespace JumpKing.GameManager.MultiEnding.NewBabePlusEnding
{
    internal class NewBabePlusEnding : IEnding
    {
        public const string BROADCAST_SCROLL_OVER_NBP = "BROADCAST_SCROLL_OVER_NBP";
        public const string BROADCAST_ENDING_DONE_NBP = "BROADCAST_ENDING_DONE_NBP";
        /// <summary>
        /// Screen index of this ending; it is compared with Camera.CurrentScreen and also passed to
        /// the babe.
        /// </summary>
        public const int ENDING_SCREEN0 = 99;

        private BTmanager m_bt;
        private NBPKingEntity m_king;
        private NBPBabeEntity m_babe;
        private NBPCherubs m_cherub;
        private NBPCrow m_crow;
        private HangingBabe m_hanging_babe;

        public override bool CheckWin(PlayerEntity p_player)
        {
            BodyComp body_comp = p_player.GetComponent<BodyComp>();
            if (Camera.CurrentScreen != ENDING_SCREEN0)
            {
                return false;
            }

            if (body_comp.GetHitbox().Center.X > NBPKingEntity.START_POSITION.X)
            {
                return false;
            }

            // Screen Y grows downward, so the hitbox center must be no lower than START_POSITION.Y
            // + 1. For example, a start Y of 100 accepts a center Y of 101 but not 101.5.
            if (body_comp.GetHitbox().Center.Y > NBPKingEntity.START_POSITION.Y + 1)
            {
                return false;
            }

            if (!body_comp.IsOnGround)
            {
                return false;
            }

            return true;
        }

        public override EndingType GetBabeType()
        {
            return EndingType.NewBabePlus;
        }

        public override void SpawnBabe()
        {
            m_babe = new NBPBabeEntity(ENDING_SCREEN0);
        }

        protected override void OnCutsceneStart()
        {
            // The flag is saved as soon as the cutscene begins, before any of it plays.
            EventFlagsSave.AddFlag(StoryEventFlags.CompletedNBP);

            m_bt = MakeBT();

            m_king = new NBPKingEntity();
            m_cherub = new NBPCherubs();
            m_crow = new NBPCrow();
            // The hanging babe receives the king so it can draw itself relative to him.
            m_hanging_babe = new HangingBabe(m_king);
        }

        protected override BTresult RunCutscene(TickData p_data)
        {
            return m_bt.Run(p_data);
        }

        private BTmanager MakeBT()
        {
            BTsequencor sequence = new BTsequencor();
            sequence.AddChild(new BTPlayMusic(JKContentManager.Audio.Music.Ending2));
            sequence.AddChild(EndingScroll.CreateStartPanCameraNBP());
            // Tells listeners that the camera pan has finished. The next node blocks until
            // BROADCAST_ENDING_DONE_NBP arrives, so the cutscene keeps returning Running until
            // then.
            sequence.AddChild(new BroadcastNode(BROADCAST_SCROLL_OVER_NBP));
            sequence.AddChild(new RecieverWaitNode(BROADCAST_ENDING_DONE_NBP));
            
            return new BTmanager(sequence);
        }

        public override void OnEndingQuit()
        {
            TryDestroy(m_king);
            TryDestroy(m_babe);
            TryDestroy(m_cherub);
            TryDestroy(m_crow);
            TryDestroy(m_hanging_babe);
        }

        /// <summary>
        /// The null check covers quitting before SpawnBabe or OnCutsceneStart has created these
        /// entities.
        /// </summary>
        private static void TryDestroy(Entity entity)
        {
            if (entity != null) { entity.Destroy(); }
        }

        public override int GetEndingScreen0()
        {
            return ENDING_SCREEN0;
        }
    }
}
