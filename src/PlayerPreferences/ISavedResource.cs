/*
 * Holds one setting struct tied to a folder and file under the content root. Acquire loads it,
 * encrypted or plain, and returns both the holder and the loaded value. SetResource replaces the
 * value and writes it back only when IsSame reports a difference.
 */
using JumpKing.SaveThread;

namespace JumpKing.PlayerPreferences
{
    internal class ISavedResource<Setting> where Setting : struct, ISetting<Setting>
    {
        private static string GetFolderPath(string p_folder) => Game1.instance.Content.RootDirectory + "/" + p_folder + "/";
        private static string GetFullPath(string p_folder, string p_name) => GetFolderPath(p_folder) + p_name;

        private readonly string Folder = "";
        private readonly string FileName = "";

        private Setting m_settings;

        private ISavedResource(string p_folder, string p_file_name, bool p_encrypted, Setting p_settings)
        {
            this.Folder = p_folder;
            this.FileName = p_file_name;
            this.UseEncryption = p_encrypted;
            this.m_settings = p_settings;
        }

        public static ISavedResource<Setting> Acquire(string p_folder, string p_file_name, bool p_encrypted, out Setting p_loaded_settings)
        {
            // Loading happens before construction, so the caller receives the value through the
            // out parameter alongside the holder.
            p_loaded_settings = Load<Setting>(p_folder, p_file_name, p_encrypted);
            return new ISavedResource<Setting>(p_folder, p_file_name, p_encrypted, p_loaded_settings);
        }


        /// <summary>
        /// Loads the setting file in a directory.
        /// </summary>
        /// <typeparam name="T">deserialize type</typeparam>
        /// <param name="p_folder">folder to search in from the Content directory</param>
        /// <param name="p_file">filename</param>
        /// <returns></returns>
        private static T Load<T>(string p_folder, string p_file, bool p_encrypted) where T : struct, ISetting<T>
        {
            bool loaded = false;
            T loaded_data;
            if (p_encrypted)
            {
                loaded_data = SaveHelper.LoadEncrypted<T>(p_folder, p_file, out loaded);
            }
            else
            {
                loaded_data = SaveHelper.Load<T>(p_folder, p_file, out loaded);
            }

            // When the helper reports nothing loaded, the struct's GetDefault is returned instead.
            if (!loaded) return new T().GetDefault();
            return loaded_data;
        }


        private void Save()
        {
            try
            {
                // Encrypted saves go through SaveHelper with folder and file; plain saves
                // serialize XML to the content root, folder and file path.
                if (UseEncryption)
                    SaveHelper.SaveEncrypted(Folder, FileName, m_settings);
                else
                    XmlSerializerHelper.SerializeWithPath(GetFullPath(Folder, FileName), m_settings);
            }
            catch
            {
                // Any exception is caught and logged to the crash log. A failed save leaves the
                // in-memory value updated and throws nothing to the caller.
                Program.crashLog.AddErrorMessage("Save failed - " + FileName);
            }
        }


        
        protected Setting Settings
        { get { return m_settings; } set { m_settings = value; } }
        
        public Setting GetResource() => m_settings;

        readonly bool UseEncryption;
        public void SetResource(Setting p_settings)
        {
            if (!m_settings.IsSame(p_settings))
            {
                m_settings = p_settings;
                Save();
            }
        }
    }
}
