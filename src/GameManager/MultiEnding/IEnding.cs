/*
 * Base class for each ending. An ending reports its babe type and ending screen, spawns its babe
 * when registered and tests whether the player has won. As a behaviour tree node, a new run calls
 * `OnCutsceneStart` and each tick calls `RunCutscene`.
 */
using BehaviorTree;

using JumpKing.Player;
using JumpKing.SaveThread;

namespace JumpKing.GameManager.MultiEnding
{
    abstract class IEnding : IBTnode
    {
        /// <summary>
        /// Stays null until `OnPick` runs. `OwlEnding` reads it when its cutscene starts.
        /// </summary>
        protected CombinedSaveFile save;

        public abstract EndingType GetBabeType();

        public abstract int GetEndingScreen0(); 

        public abstract void SpawnBabe();
        public abstract bool CheckWin(PlayerEntity p_player);

        public void OnPick()
        {
            save = SaveLube.CombinedSave;
        }
        protected override BTresult MyRun(TickData p_data)
        {
            return RunCutscene(p_data);
        }
        protected override void OnNewRun()
        {
            OnCutsceneStart();
        }

        protected abstract BTresult RunCutscene(TickData p_data);
        protected abstract void OnCutsceneStart();
        public abstract void OnEndingQuit();
        
    }
}
