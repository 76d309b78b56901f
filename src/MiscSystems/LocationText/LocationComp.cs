/*
 * Tracks which named location the player stands in and how far the save has unlocked, and turns
 * both into one-shot flags that LocationTextManager polls. Update runs only while the player is on
 * the ground. It first matches the camera's screen index against each location's start–end range.
 * It then checks whether the screen is the unlock screen of a later location and, if so, advances
 * best_location in the save. A pending new-screen event cancels a pending current-location notice,
 * so only one popup shows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EntityComponent;
using Microsoft.Xna.Framework;
using JumpKing.Player;
using JumpKing.SaveThread;

namespace JumpKing.MiscSystems.LocationText
{
    class LocationComp : Component
    {
        /// <summary>
        /// LocationState is a struct held by SaveLube, so changes are made on a copy and assigned
        /// back, as CheckIfNewScreen does.
        /// </summary>
        LocationState m_state { get { return SaveLube.locationState; } set { SaveLube.locationState = value;  } }
        LocationSettings m_settings;		
        Location m_current_location;
		List<Location> m_current_locations = new List<Location>();
		bool m_updated_current;
        bool m_new_screen_available;

        public LocationComp(LocationSettings p_settings) 
        {
            m_settings = p_settings;            
        }

        public LocationState GetState()
        {
            return m_state;
        }

        protected override void Update(float p_delta)
        {
            if (!IsPlayerOnGround())
                return;

            UpdateCurrentLocation();

            if (CheckIfNewScreen())
            {
                m_new_screen_available = true;
            }
        }

        void UpdateCurrentLocation()
        {
            var locs = GetCurrentLocations();

            // Screens outside every range keep the previous location.
            if (locs.Count == 0)
                return;
        
            // Staying inside the held location's range flags nothing; on leaving it, the first
            // match in settings order becomes current.
            if (!locs.Contains(m_current_location))
            {
                m_current_location = locs[0];

                int highest_unlocked_index = 0;
                for (int i = 0; i < m_settings.locations.Length; ++i)
                {
                    Location loc = m_settings.locations[i];
                    if (loc == m_current_location)
                    {
						highest_unlocked_index = i;
                        break;
                    }
                }

                // Only unlocked locations announce themselves: with best_location 2, entering
                // index 3 stays silent, and the default of -1 silences even index 0.
                if (m_state.best_location >= highest_unlocked_index)
                    m_updated_current = true;

				m_current_locations = locs;	// Replace the list we care about
            }
            
        }

        public bool PollCurrent(out string out_location_name)
        {
            //we don't want both running
            if (m_new_screen_available)
            {
                m_updated_current = false;
            }


            // The name is written out even when false is returned.
            out_location_name = m_current_location.name;
            if (m_updated_current)
            {                
                m_updated_current = false;

                return true;
            }

            return false;
        }
        
        public bool PollNewScreen(out string location_name)
        {
            location_name = "";

            if (m_new_screen_available)
            {
                //cancel updating current if it was
                m_updated_current = false;
                m_new_screen_available = false;

                location_name = m_settings.locations[m_state.best_location].name;
                return true;
            }
            
            return false;
        }

        bool IsPlayerOnGround()
        {
            PlayerEntity player = EntityManager.instance.Find<PlayerEntity>();
            if (player == null)
            {
                // Without a player the owning object is destroyed, ending location tracking.
                DestroyGameObject();
                return false;
            }
            
            return player.GetComponent<BodyComp>().IsOnGround;
        }

        public List<Location> GetCurrentLocations()
        {
			List<Location> locs = new List<Location>();
            locs.Clear();
            int screen_index = Camera.CurrentScreenIndex1;
            foreach (Location loc in m_settings.locations)
            {
                // Ranges are inclusive at both ends; overlapping ranges give several matches, in
                // array order.
                if (screen_index >= loc.start && screen_index <= loc.end)
                {
                    locs.Add(loc);
                }
            }
            return locs;
        }

        bool CheckIfNewScreen()
        {
            if (m_state.best_location + 1 >= m_settings.locations.Length)
                return false;

            int screen_index = Camera.CurrentScreenIndex1;
            // Example: best_location 2 and the screen is location 5's unlock, so best_location
            // becomes 3, not 5. On later grounded frames the loop starts one higher each time and
            // steps it up to 5, raising a new-screen flag each time.
            for (int i = m_state.best_location + 1; i < m_settings.locations.Length; ++i)
            {
                Location loc = m_settings.locations[i];
                if (screen_index == loc.unlock)
                {
                    LocationState st = m_state;
                        st.best_location++;
                    m_state = st;

                    return true;
                }
            }

            return false;
        }
    }
}
