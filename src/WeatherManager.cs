/*
 * Animates weather overlays and picks which one belongs to a given screen. Load creates the single
 * manager from settings, with one WeatherInstance per weather. Update advances every instance's
 * frame timer and then the mask shader's wind. GetFromScreenIndex returns the first weather that
 * lists the screen.
 */
using JumpKing.Level;
using JumpKing.Util;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;

namespace JumpKing
{
    public class WeatherInstance
    {
        private TimerIndex m_index;
        private Texture2D[] m_textures;
        private WeatherManager.Weather m_info;

        public WeatherManager.Weather Info { get { return m_info; } }

        internal WeatherInstance(WeatherManager.Weather p_weather)
        {
            m_info = p_weather;
            m_textures = JKContentManager.Particles.WeatherSprites[p_weather.name];
            // Advances one frame every 1/fps seconds, cycling through all the sprites. The float
            // cast prevents integer division, which would make 1/12 equal zero.
            m_index = new TimerIndex(1 / (float)p_weather.fps, m_textures.Length);
        }

        public void Update(float p_delta)
        {
            m_index.Update(p_delta);
        }

        public Texture2D GetTexture()
        {
            return m_textures[m_index.GetIndex()];
        }

        public Texture2D GetMask(int p_index)
        {
            var mask = JKContentManager.GetMask(m_info.name, p_index);
            // When there is no mask, it falls back to the shared pixel texture, so the draw still
            // gets a mask texture.
            return mask == null ? JKContentManager.Pixel.texture : mask;
        }
    }

    public class WeatherManager
    {
        public static WeatherManager instance;
        public struct Weather
        {
            public string name;
            public int fps;
            public bool foreground;
            public int[] screens;
        }

        public struct WeatherEffect
        {
            public Weather[] weathers;
        }

        private List<WeatherInstance> m_instances = new List<WeatherInstance>();
        private WeatherManager(WeatherEffect p_settings)
        {
            instance = this;
            foreach(var w in p_settings.weathers)
            {
                m_instances.Add(new WeatherInstance(w));
            }
        }

        public static void Load(WeatherEffect p_settings)
        {
            // Only one manager may exist: a second Load throws instead of replacing the first.
            if (instance != null) throw new Exception("already an instance of weathermanager");

            new WeatherManager(p_settings);
        }


        public void Update(float p_delta)
        {
            foreach(var i in m_instances)
            {
                i.Update(p_delta);
            }
            JKContentManager.Shaders.Mask.Update();
        }

        public WeatherInstance GetFromScreenIndex(int p_index)
        {
            foreach(var inst in m_instances)
            {
                if(inst.Info.screens != null)
                {
                    // Screen lists are 1-based while p_index is 0-based, so index 0 matches a
                    // weather that lists screen 1. Weathers with no screen list are skipped.
                    if(inst.Info.screens.Contains(p_index + 1))
                    {
                        return inst;
                    }
                }
            }

            return null;
        }
    }
}
