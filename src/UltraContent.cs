/*
 * Loads every file of a content folder, keyed by file name without extension. Only the folder's own
 * files count, not those in its sub-folders. A folder that isn't there gives nothing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace JumpKing
{
    public static class UltraContent
    {
        /// <summary>
        /// Loads each file matching p_ext (".*" for any) through the content manager. A name met
        /// twice (e.g. x.png and x.xnb) is loaded once.
        /// </summary>
        public static Dictionary<string, T> LoadContent<T>(ContentManager p_loader, string p_folder, string p_ext = ".*")
        {
            Dictionary<string, T> ret = new Dictionary<string, T>();
            foreach (FileInfo file in GetFiles(p_loader.RootDirectory + "/" + p_folder, p_ext))
            {
                string key = Path.GetFileNameWithoutExtension(file.Name);
                if (!ret.ContainsKey(key))
                {
                    ret.Add(key, p_loader.Load<T>(p_folder + "/" + key));
                }
            }
            return ret;
        }

        /// <summary>
        /// LoadContent's values in file-name order, a shorter name first (so 2 comes before 10).
        /// </summary>
        public static T[] LoadContentArr<T>(ContentManager p_loader, string p_folder)
        {
            Dictionary<string, T> content = LoadContent<T>(p_loader, p_folder);
            return content.Keys
                .OrderBy(key => key.Length)
                .ThenBy(key => key, System.StringComparer.Ordinal)
                .Select(key => content[key])
                .ToArray();
        }

        /// <summary>
        /// Reads each p_ext file of the folder with XmlSerializer.
        /// </summary>
        public static Dictionary<string, T> LoadXmlFiles<T>(Game p_game, string p_folder, string p_ext)
        {
            Dictionary<string, T> ret = new Dictionary<string, T>();
            foreach (FileInfo file in GetFiles(p_game.Content.RootDirectory + "/" + p_folder, p_ext))
            {
                ret.Add(Path.GetFileNameWithoutExtension(file.Name), XmlSerializerHelper.Deserialize<T>(file.FullName));
            }
            return ret;
        }

        public static FileInfo[] GetFilesInFolder(ContentManager p_loader, string p_folder)
        {
            return GetFiles(p_loader.RootDirectory + "/" + p_folder, ".*");
        }

        private static FileInfo[] GetFiles(string p_path, string p_ext)
        {
            DirectoryInfo folder = new DirectoryInfo(p_path);
            if (!folder.Exists)
            {
                return new FileInfo[0];
            }
            return folder.GetFiles("*" + p_ext, SearchOption.TopDirectoryOnly)
                .OrderBy(file => file.Name, System.StringComparer.Ordinal)
                .ToArray();
        }
    }
}
