/*
 * Serializable save record for one bird: its current perch index, whether it has fled past the
 * last perch, and whether its item has been spawned.
 */
using System;
using System.Linq;
using JumpKing.SaveThread;

namespace JumpKing.MiscEntities.Raven
{
    [Serializable]
    public struct RavenState : ISaveable<RavenState>
    {
        public int home_screen;
        public bool is_done;

        public bool picked_up_gold;

        public RavenState GetDefault()
        {
            RavenState state = new RavenState();
            state.home_screen = 0;
            state.is_done = false;

            return state;
        }

        public void GotoNextHomeScreen(RavenPosition[] p_positions)
        {
            // With 3 positions, fleeing from index 2 makes home_screen 3, which sets is_done, and
            // the value is then clamped back to 2.
            home_screen++;
            if (home_screen == p_positions.Length)
                is_done = true;

            home_screen = Math.Min(home_screen, p_positions.Length - 1);
        }

        public int TimesFled()
        {
            return home_screen;
        }
    }
}
