/*
 * Generic base for a singleton preference manager, where Manager is the concrete subclass and
 * Setting the struct it stores as XML under the content root's settings folder. Initialize creates
 * the instance, loads the file and passes it to InitAllPrefs. SetPrefs lets the subclass react,
 * then saves when the value changed.
 */
using System.IO;
using JumpKing.SaveThread;

namespace JumpKing.PlayerPreferences
{
    internal abstract class ISettingManager<Manager, Setting> where Manager: new() where Setting : struct, ISetting<Setting>

    {
        public static Manager instance;

        private const string base_path = "settings";

        private Setting m_settings;


        internal abstract string GetFileName();
        private static string GetBasePath() => Game1.instance.Content.RootDirectory + "/" + base_path + "/";

        internal ISettingManager()
        {
        }

        internal void SetStartSettings(Setting p_settings)
        {
            m_settings = p_settings;
            // InitAllPrefs receives the full loaded settings so the subclass can apply every
            // preference at start-up.
            InitAllPrefs(m_settings);
        }

        public static void Initialize()
        {
            // Later calls do nothing, keeping the first instance.
            if (instance == null)
            {
                instance = new Manager();
                ISettingManager<Manager, Setting> manager = instance as ISettingManager<Manager, Setting>;
                manager.SetStartSettings(Load<Setting>(manager.GetFileName()));
            }
        }

        /// <summary>
        /// Loads the setting file in a directory.
        /// </summary>
        /// <typeparam name="T">deserialize type</typeparam>
        /// <param name="p_path">filename</param>
        /// <returns></returns>
        private static T Load<T>(string p_path) where T : struct, ISetting<T>
        {
            p_path = GetBasePath() + p_path;

            T ret;
            // A missing file and one that fails to deserialize both fall back to the struct's
            // GetDefault.
            if (File.Exists(p_path))
            {
                try
                {
                    ret = XmlSerializerHelper.Deserialize<T>(p_path);
                }
                catch
                {
                    return new T().GetDefault();
                }
            }
            else return new T().GetDefault();

            return ret;
        }

        protected abstract void InitAllPrefs(Setting p_settings);

        internal bool IsInitted()
        {
            return instance != null;
        }


        internal void SetInstance(Manager p_instance)
        {
            instance = p_instance;
        }

        private void Save()
        {
            try
            {
                XmlSerializerHelper.SerializeWithPath(GetBasePath() + GetFileName(), m_settings);
            }
            catch
            {
                // Failures are logged, not thrown.
                Program.crashLog.AddErrorMessage("Save failed - " + GetFileName());
            }
        }

        protected abstract void OnSetPrefs(Setting p_settings);

        protected Setting Settings
        { get { return m_settings; } set { m_settings = value; } }

        public Setting GetPrefs() => m_settings;

        public void SetPrefs(Setting p_settings)
        {
            // OnSetPrefs runs first, while Settings still holds the old values, so subclasses can
            // compare old against new. It runs even when nothing changed.
            OnSetPrefs(p_settings);

            // The file is written only when IsSame reports a difference.
            if (!m_settings.IsSame(p_settings))
            {
                m_settings = p_settings;
                Save();
            }
        }
    }
}
