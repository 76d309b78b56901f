/*
 * Holds the per-run equipment flags stored inside the combined save file. The static fullRunSave
 * property reads them from SaveLube.CombinedSave and writes them by copying the file, replacing
 * its full_run entry and assigning the copy back.
 */
using System;

namespace JumpKing.SaveThread.SaveComponents
{
    [Serializable]
    public struct FullRunSave : ISaveable<FullRunSave>
    {
        public bool wear_giant_boots;
        public bool wear_snake_ring;

        public static FullRunSave fullRunSave
        {
            get
            {
                CombinedSaveFile combinedSaveFile = SaveLube.CombinedSave;
                return combinedSaveFile.full_run.Save;
            }
            set
            {
                CombinedSaveFile combinedSaveFile = SaveLube.CombinedSave;
                combinedSaveFile.full_run.Save = value;
                SaveLube.CombinedSave = combinedSaveFile;
            }
        }

        public FullRunSave GetDefault()
        {
            // A new run starts with neither item worn.
            return new FullRunSave
            {
                wear_giant_boots = false,
                wear_snake_ring = false
            };
        }
    }
}
