/*
 * Reads and writes save objects under a Content/ directory, either as plain XML through
 * XmlSerializerHelper or through Encryption, creating folders as needed. Paths are built as
 * Content/ + folder + / + file, so folder Saves and file combined.sav map to
 * Content/Saves/combined.sav. Load failures never throw: they report false and return default.
 */
using FileUtil.Encryption;
using System.IO;

namespace JumpKing.SaveThread
{
    static class SaveHelper
    {
        /// <summary>
        /// loads the file in the given mode, then deletes the old file if it was loaded
        /// </summary>
        public static T TryLoadLegacy<T>(string p_folder, string p_file, out bool p_file_exists, SaveLube.EncryptMode p_mode)
        {
            T temp = default;
            if (p_mode == SaveLube.EncryptMode.Encrypt)
            {
                temp = LoadEncrypted<T>(p_folder, p_file, out p_file_exists);
            }
            else
            {
                temp = Load<T>(p_folder, p_file, out p_file_exists);
            }
            string path = PREFIX + p_folder + "/" + p_file;
            // p_file_exists is true only when deserialization succeeded, so a file that exists but
            // fails to load is kept rather than deleted.
            if (p_file_exists)
            {
                File.Delete(path);
            }
            return temp;
        }
        public static void SaveEncrypted<T>(string p_folder, string p_file, T p_object)
        {
            GetOrCreateDirectory(p_folder);
            Encryption.SaveFile<T>(PREFIX + p_folder + "/" + p_file, p_object);
        }

        public static void Save<T>(string p_folder, string p_file, T p_object)
        {
            GetOrCreateDirectory(p_folder);
            XmlSerializerHelper.Serialize(PREFIX + p_folder + "/" + p_file, p_object);
        }

        public static void DeleteDirectory(string p_folder)
        {
            string folder_path = PREFIX + p_folder;
            if (Directory.Exists(folder_path))
            {
                // Recursive, so every file in the folder goes with it; a missing folder is
                // silently skipped.
                Directory.Delete(folder_path, true);
            }
        }

        public static T LoadEncrypted<T>(string p_folder, string p_file, out bool p_file_exists)
        {
            // Even a read creates the folder, so probing for a save leaves an empty directory
            // behind.
            GetOrCreateDirectory(p_folder);
            string file_path = PREFIX + p_folder + "/" + p_file;
            if (File.Exists(file_path))
            {
                try
                {
                    // Set before the load call. If the load throws, the empty catch falls through
                    // and the flag is reset to false below, so the out value means loaded, not
                    // merely present.
                    p_file_exists = true;
                    return Encryption.LoadFile<T>(file_path);
                }
                catch
                {

                }
            }
            p_file_exists = false;
            return default;
        }

        public static T Load<T>(string p_folder, string p_file, out bool p_file_exists)
        {
            GetOrCreateDirectory(p_folder);
            string file_path = PREFIX + p_folder + "/" + p_file;
            if (File.Exists(file_path))
            {
                try
                {
                    p_file_exists = true;
                    return XmlSerializerHelper.Deserialize<T>(file_path);
                }
                catch
                {

                }
            }
            p_file_exists = false;
            return default;
        }

        public static bool SaveExists(string p_folder, string p_file)
        {
            return File.Exists(PREFIX + p_folder + "/" + p_file);
        }

        private static string PREFIX { get => "Content/"; }

        public static bool DirectoryExists(string p_dir)
        {
            p_dir = PREFIX + p_dir;
            return Directory.Exists(p_dir);
        }

        public static DirectoryInfo GetOrCreateDirectory(string p_dir)
        {
            p_dir = PREFIX + p_dir;
            if (!Directory.Exists(p_dir))
            {
                Directory.CreateDirectory(p_dir);
            }
            return new DirectoryInfo(p_dir);
        }
    }
}
