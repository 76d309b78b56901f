/*
 * Entity that turns LocationComp's poll results into popups each frame: a newly unlocked location
 * becomes a centered title, and a change of current location becomes a corner notice. Names from
 * the settings are resource keys translated through the language resources. A key with no entry
 * gives null, and nothing is shown.
 */
using System.Text;
using EntityComponent;
using Microsoft.Xna.Framework.Graphics;

namespace JumpKing.MiscSystems.LocationText
{
    class LocationTextManager : Entity
    {
        static LocationSettings _settings;
        LocationComp m_location_comp;

        /// <summary>
        /// SetSettingsData must run first, since the constructor hands the current static settings
        /// to the component.
        /// </summary>
        public LocationTextManager()
        {
            m_location_comp = new LocationComp(SETTINGS);
            AddComponents(m_location_comp);
        }

        public static LocationSettings SETTINGS { get { return _settings; } }

        public static void SetSettingsData(LocationSettings p_settings)
        {
            _settings = p_settings;
        }

        protected override void Update(float p_delta)
        {
            string l_string;
            if (m_location_comp.PollNewScreen(out l_string))
            {
                l_string = LanguageJK.language.ResourceManager.GetString(l_string);

                if (l_string != null)
                {
                    new CenteredLocationText(l_string);
                }
            }

            if (m_location_comp.PollCurrent(out l_string))
            {
                l_string = LanguageJK.language.ResourceManager.GetString(l_string);
                if (l_string != null)
                {
                    new LocationNotification(l_string);
                }
            }

        }
    }
}
