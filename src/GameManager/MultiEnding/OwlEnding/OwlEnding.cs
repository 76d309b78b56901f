/*
 * The owl ending. At registration it spawns the gargoyle and the babe. It counts as won when the
 * player stands on the ground on screen 153, at or right of the king's start x, and no more than 1
 * unit below its start y. Starting the cutscene sets the ghost story flag, builds the tree, and
 * spawns the bird with its saved done state and the king. The tree plays music, scrolls the view,
 * tells the babe to start and then waits for the king's `CUTSCENE_DONE`. Quitting destroys
 * whichever of the four entities exist.
 */
using BehaviorTree;
using BehaviorTree.Util;

using EntityComponent;

using JumpKing.SaveThread;
using JumpKing.Player;
using Microsoft.Xna.Framework;
using JumpKing.MiscEntities.WorldItems.Inventory;
using JumpKing.MiscEntities.WorldItems;
using JumpKing.Util;

namespace JumpKing.GameManager.MultiEnding.OwlEnding
{
    class OwlEnding : IEnding
    {
        public const int ENDING_SCREEN0 = 153;

        BTmanager m_bt;
        OwlKingEntity m_king;
        OwlBabeEntity m_babe;
        OwlGargoyleEntity m_gargoyle;
        OwlBirdEntity m_bird;

        public override bool CheckWin(PlayerEntity p_player)
        {
            var player_body = p_player.GetComponent<BodyComp>();

            if (Camera.CurrentScreen != ENDING_SCREEN0)
                return false;

            // Example: a hitbox centre with x below the king's start x, or more than 1 unit below
            // its start y, fails. This includes standing on the floor just left of the king.
            if (player_body.GetHitbox().Center.X < OwlKingEntity.START_POSITION.X)
                return false;

            if (player_body.GetHitbox().Center.Y > OwlKingEntity.START_POSITION.Y+1)
                return false;

            if (!player_body.IsOnGround)
                return false;

            return true;
        }

        public override EndingType GetBabeType()
        {
            return EndingType.Ghost;
        }

        public override int GetEndingScreen0()
        {
            return ENDING_SCREEN0;
        }

        public override void OnEndingQuit()
        {
            TryDestroy(m_king);
            TryDestroy(m_babe);
            TryDestroy(m_gargoyle);
            TryDestroy(m_bird);
        }

        public override void SpawnBabe()
        {
            m_gargoyle = new OwlGargoyleEntity();
            m_babe = new OwlBabeEntity();
        }

        protected override void OnCutsceneStart()
        {
            // The flag is recorded as soon as the cutscene starts, whether or not the player later
            // skips the credits.
            EventFlagsSave.AddFlag(StoryEventFlags.CompletedGhost);

            m_bt = MakeBT();
            // Reads `save`, which `OnPick` fills, so `GameEnding.SetEnding` must run before this
            // cutscene starts.
            m_bird = new OwlBirdEntity(save.raven_states.m_save._GetState(OwlBirdEntity.BIRDNAME).is_done);
            m_king = new OwlKingEntity();
        }

        protected override BTresult RunCutscene(TickData p_data)
        {
            return m_bt.Run(p_data);
        }

        private BTmanager MakeBT()
        {
            var root = new BTsequencor();
            root.AddChild(new BTPlayMusic(JKContentManager.Audio.Music.Ending3));
            root.AddChild(new NormalEnding.EndingScroll(new Vector2(0, NormalEnding.EndingScroll.SCROLL_LENGTH), 0.5f));
            root.AddChild(new BroadcastBT.BroadcastNode(OwlBabeEntity.OWL_BABE_ON_PLAY));
            root.AddChild(new BroadcastBT.RecieverWaitNode(OwlKingEntity.CUTSCENE_DONE));

            return new BTmanager(root);
        }

        /// <summary>
        /// Skips entities that were never created. For example, the bird and the king are null
        /// until the cutscene has started.
        /// </summary>
        private static void TryDestroy(Entity entity)
        {
            if (entity != null)
                entity.Destroy();
        }
    }
}
