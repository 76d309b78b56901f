/*
 * Central static access point for everything the game persists. Permanent data (event flags,
 * general settings, inventory, attempt and permanent player stats) each map to one file in
 * SavesPerma, and every property get or set goes straight to Load or Save. Playthrough data lives
 * in one in-memory CombinedSaveFile that the old man, merchant, location and world item helpers
 * edit; it reaches disk only when SaveCombinedSaveFile runs. Controller bindings are plain XML
 * files named after their identifier. Load and Save share the loaded_objects cache, so a value
 * written once is served from memory afterwards.
 */
using JumpKing.Controller;
using JumpKing.MiscEntities.Merchant;
using JumpKing.MiscEntities.OldMan;
using JumpKing.MiscEntities.WorldItems;
using JumpKing.MiscEntities.WorldItems.Inventory;
using JumpKing.MiscSystems.Achievements;
using JumpKing.MiscSystems.LocationText;
using System.Collections.Generic;

namespace JumpKing.SaveThread
{
    static class SaveLube
    {
        public static string SAVE_FOLDER = "Saves";
        public static string PERMANENT_FOLDER = "SavesPerma";

        public static string CONTROLLER_BIND_FOLDER = "ControllerBinds";

        const string _event_flags = "event_flags.set";
        const string _general_settings = "general_settings.set";
        const string _inventory = "inventory.inv";
        const string _attempt_stats = "attempt_stats.stat";
        const string _perma_player_stats = "perma_player_stats.stat";
        /// <summary>
        /// Each access re-enters Load, so until a Save has placed the value in the cache, every
        /// read deserializes the file again.
        /// </summary>
        public static EventFlagsSave eventFlags
        {
            get => Load<EventFlagsSave>(PERMANENT_FOLDER, _event_flags, EncryptMode.Encrypt);
            set => Save(PERMANENT_FOLDER, _event_flags, value, EncryptMode.Encrypt);
        }
        public static GeneralSettings generalSettings
        {
            get => Load<GeneralSettings>(PERMANENT_FOLDER, _general_settings,
                EncryptMode.None);
            set => Save(PERMANENT_FOLDER, _general_settings, value, 
                EncryptMode.None);
        }

        public static Inventory inventory
        {
            get => Load<Inventory>(PERMANENT_FOLDER, _inventory, EncryptMode.Encrypt);
            set => Save(PERMANENT_FOLDER, _inventory, value, EncryptMode.Encrypt);
        }

        public static PlayerStats PlayerStatsAttemptSnapshot
        {
            get => Load<PlayerStats>(PERMANENT_FOLDER, _attempt_stats,
                EncryptMode.Encrypt);
            set => Save(PERMANENT_FOLDER, _attempt_stats, value,
                EncryptMode.Encrypt);
        }

        public static PlayerStats PermanentPlayerStats
        {
            get => Load<PlayerStats>(PERMANENT_FOLDER, _perma_player_stats, 
                EncryptMode.Encrypt);
            set => Save(PERMANENT_FOLDER, _perma_player_stats, value,
                EncryptMode.Encrypt);
        }
        #region SaveFile_stuff

        #region OldMan
            public static void SaveOldMan(string p_name, OldManState p_state)
            {
                _COMBINED_SAVE.SetOldMan(p_name, p_state);
            }
            public static OldManState LoadOldMan(string p_name)
            {
                return _COMBINED_SAVE.GetOldMan(p_name);
            }
        #endregion

        #region Merchant

            public static void SaveMerchant(string p_name, MerchantState p_state)
            {
                _COMBINED_SAVE.SetMerchant(p_name, p_state);
            }
            public static MerchantState LoadMerchant(string p_name)
            {
                return _COMBINED_SAVE.GetMerchant(p_name);
            }
        #endregion

        #region Location_stuff
        /// <summary>
        /// Assigning through _COMBINED_SAVE edits the static field in place; no file is written
        /// until SaveCombinedSaveFile.
        /// </summary>
        public static LocationState locationState
        {
            get => _COMBINED_SAVE.location_state;
            set => _COMBINED_SAVE.location_state = value;
        }

        public static SaveState PlayerPosition
        {
            get => _COMBINED_SAVE.player_position;
            set => _COMBINED_SAVE.player_position = value;
        }
        #endregion

        #region world_items

        public static List<WorldItemState> GetWorldItems()
        {
            return _COMBINED_SAVE.world_items.Save.items;
        }
        public static void AddWorldItem(WorldItemState p_item)
        {
            // Read, change, assign back to the cushion: the same read-modify-write pattern
            // EventFlagsSave uses. Nothing reaches disk here.
            var temp = _COMBINED_SAVE.world_items.Save;
            temp.items.Add(p_item);
            _COMBINED_SAVE.world_items.Save = temp;
        }

        public static void RemoveWorldItem(WorldItemState p_item)
        {
            var temp = _COMBINED_SAVE.world_items.Save;
            temp.items.Remove(p_item);
            _COMBINED_SAVE.world_items.Save = temp;
        }

        #endregion


        const string _combined_save_file_name = "combined.sav";
        public static void SaveCombinedSaveFile()
        {
            Save(SAVE_FOLDER, _combined_save_file_name, _COMBINED_SAVE, EncryptMode.Encrypt);
        }


        /// <summary>
        /// Only resets memory. The combined save returns to defaults and the cache is emptied, so
        /// later Loads reread files from disk; no file is deleted or written.
        /// </summary>
        public static void DeleteSaves()
        {
            CombinedSaveFile file = new CombinedSaveFile();
            _COMBINED_SAVE = file.GetDefault();
            loaded_objects = new Dictionary<string, object>();
        }

        public static CombinedSaveFile CombinedSave
        {
            get => _COMBINED_SAVE;
            set { _COMBINED_SAVE = value; }
        }
        private static CombinedSaveFile _COMBINED_SAVE;
        public static void ProgramStartInitialize()
        {
            // Creating the Saves folder first matters because Save skips writes to SAVE_FOLDER
            // when it does not exist.
            SaveHelper.GetOrCreateDirectory(SAVE_FOLDER);
            _COMBINED_SAVE = Load<CombinedSaveFile>(SAVE_FOLDER, _combined_save_file_name, EncryptMode.Encrypt);
            // A missing or unreadable combined.sav has already become GetDefault here.
            // ConvertLegacy runs on the stored field and also reads and rewrites the inventory and
            // general settings files.
            _COMBINED_SAVE.ConvertLegacy();
        }
        #endregion


        const string CONTROLLER_BIND_EXTENSION = ".xml";
        public static PadBinding LoadControllerBinding(string p_identifier)
        {
            // The file name is the identifier plus .xml; identifier pad0, for example, reads
            // Content/ControllerBinds/pad0.xml.
            return Load<PadBinding>(CONTROLLER_BIND_FOLDER,
                p_identifier + CONTROLLER_BIND_EXTENSION,
                EncryptMode.None);
        }
        public static void SaveControllerBinding(PadBinding p_binding, string p_identifier)
        {
            Save(CONTROLLER_BIND_FOLDER,
                p_identifier + CONTROLLER_BIND_EXTENSION,
                p_binding,
                EncryptMode.None);
        }

        /// <summary>
        /// Keyed by folder + file with no separator, so SavesPerma and inventory.inv give
        /// SavesPermainventory.inv. Entries are only added by Save and SaveWithoutWrite.
        /// </summary>
        private static Dictionary<string, object> loaded_objects = new Dictionary<string, object>();

        public enum EncryptMode
        {
            None,
            Encrypt,
        }

        public static T Load<T>(string folder, string file, EncryptMode p_mode) where T : ISaveable<T>
        {
            // A cached entry wins over the file, so once something was saved this run, later reads
            // see that object even if the file changed.
            if (loaded_objects.ContainsKey(folder + file))
            {
                return (T)loaded_objects[folder + file];
            }

            try
            {
                T temp = (p_mode == EncryptMode.Encrypt) ?
                    SaveHelper.LoadEncrypted<T>(folder, file, out bool loaded) :
                    SaveHelper.Load<T>(folder, file, out loaded);

                if (!loaded)
                {
                    T fallback = default(T);
                    // For a value type, default(T) is never null, so its GetDefault supplies fresh
                    // values; for a reference type, default is null and null is returned. The
                    // loaded result is not cached.
                    return fallback == null ? fallback : fallback.GetDefault();
                }
                return temp;
            }
            catch
            {
                T fallback = default(T);
                return fallback == null ? fallback : fallback.GetDefault();
            }
        }
        public static void Save<T>(string folder, string file, T p_object, EncryptMode p_mode) where T : ISaveable<T>
        {
            // When the Saves folder does not exist, the call returns before caching or writing, so
            // the object is simply dropped.
            if (folder == SAVE_FOLDER && !SaveHelper.DirectoryExists(folder))
            {
                return;
            }

            // The cache is updated before the write, so even if the write throws, later reads
            // already see p_object.
            if (loaded_objects.ContainsKey(folder + file))
            {
                loaded_objects[folder + file] = p_object;
            }
            else
            {
                loaded_objects.Add(folder + file, p_object);
            }

            if (p_mode == EncryptMode.Encrypt)
            {
                SaveHelper.SaveEncrypted<T>(folder, file, p_object);
            }
            else
            {
                SaveHelper.Save<T>(folder, file, p_object);
            }
        }

        /// <summary>
        /// Like Save but updates only the cache, leaving the file as it was; later Loads in this
        /// run return the new value.
        /// </summary>
        private static void SaveWithoutWrite<T>(string folder, string file,
            T p_object) where T : ISaveable<T>
        {
            if (folder == SAVE_FOLDER && !SaveHelper.DirectoryExists(folder))
            {
                return;
            }

            if (loaded_objects.ContainsKey(folder + file))
            {
                loaded_objects[folder + file] = p_object;
            }
            else
            {
                loaded_objects.Add(folder + file, p_object);
            }
        }
    }
}
