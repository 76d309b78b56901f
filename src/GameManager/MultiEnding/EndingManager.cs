/*
 * Registers the three endings once, on construction, and then picks which one the player has
 * reached. Each registration appends that ending's screen index to a growing array and spawns its
 * babe. `CheckWin` then tests the player against the endings in the order they were registered.
 * The constructor also stores itself as the static instance, so a later construction replaces it.
 */
using System.Collections.Generic;

using JumpKing.Player;
using JumpKing.SaveThread;
using JumpKing.JKMemory;

using EntityComponent;

namespace JumpKing.GameManager.MultiEnding
{
    class EndingManager
    {
        static EndingManager _instance;
        public static EndingManager instance { get { return _instance; } }

        public int[] GetWinScreens0() { return WIN_SCREENS0; }
        /// <summary>
        /// Holds the ending screen indices in registration order: normal, then New Babe Plus, then
        /// owl. It starts empty and grows by one per ending.
        /// </summary>
        int[] WIN_SCREENS0 = new int[0];
        List<IEnding> m_endings = new List<IEnding>();

        public EndingManager()
        {
            _instance = this;
            SetUpEndings();
        }

        private void SetUpEndings()
        {
            AddEnding(new NormalEnding.NormalEnding());
            AddEnding(new NewBabePlusEnding.NewBabePlusEnding());
            AddEnding(new OwlEnding.OwlEnding());
        }

        /// <summary>
        /// Copies the old array into one that is one slot longer, puts this ending's screen in the
        /// last slot, then spawns the babe and keeps the ending for `CheckWin`.
        /// </summary>
        private void AddEnding(IEnding p_ending)
        {
            int[] old_screens = WIN_SCREENS0;
            WIN_SCREENS0 = new int[WIN_SCREENS0.Length + 1];
            for(int i=0; i<old_screens.Length; i++)
            {
                WIN_SCREENS0[i] = old_screens[i];
            }
            WIN_SCREENS0[WIN_SCREENS0.Length - 1] = p_ending.GetEndingScreen0();
            
            p_ending.SpawnBabe();
            m_endings.Add(p_ending);
        }

        /// <summary>
        /// Returns false with a null ending when no `PlayerEntity` exists. Otherwise the first
        /// ending whose own `CheckWin` accepts the player wins, so registration order decides
        /// between endings that could both match.
        /// </summary>
        public bool CheckWin(out IEnding p_ending)
        {
            p_ending = null;

            var player = EntityManager.instance.Find<PlayerEntity>();
            if (player == null)
                return false;

            foreach(var ending in m_endings)
            {
                if (ending.CheckWin(player))
                {
                    p_ending = ending;
                    return true;
                }
            }

            return false;
        }

        
    }
}
