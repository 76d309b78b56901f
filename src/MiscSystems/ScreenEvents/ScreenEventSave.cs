/*
 * Saved list of screen numbers on which screen events have been registered, with static helpers
 * that read and update it inside SaveLube's combined save.
 */
using JumpKing.SaveThread;
using System;
using System.Collections.Generic;
using System.Linq;

namespace JumpKing.MiscSystems.ScreenEvents
{
    [Serializable]
    public struct ScreenEventSave : ISaveable<ScreenEventSave>
    {
        public List<int> registered_screens;

        public static List<int> GetRegisteredScreens()
        {
            CombinedSaveFile save = SaveLube.CombinedSave;
            return save.screen_events.Save.registered_screens;
        }

        public static bool ContainsScreen(int p_screen1)
        {
            return GetRegisteredScreens().Contains(p_screen1);
        }

        public static void AddScreen(int p_screen1)
        {
            // The list is added to, then each level is assigned back so SaveLube's setter receives
            // the updated save; a screen already present is added again unless ContainsScreen is
            // checked first.
            var combined_save = SaveLube.CombinedSave;
            var save = combined_save.screen_events.Save;
            save.registered_screens.Add(p_screen1);
            combined_save.screen_events.Save = save;
            SaveLube.CombinedSave = combined_save;
        }

        public ScreenEventSave GetDefault()
        {
            // A fresh empty list keeps ContainsScreen and AddScreen from meeting a null list.
            return new ScreenEventSave
            {
                registered_screens = new List<int>(),
            };
        }
    }
}
