/*
 * Spawns the level's scenery and trigger entities from loaded content. Load first places the
 * per-screen props, then the prop sets that exist only once certain story flags are set. After
 * those come the hidden walls with their achievement triggers, the overlay props, the standalone
 * achievement hitboxes and the speech characters. SetContentData must be called before Load,
 * because every prop looks up its animation settings by type name and an unknown name throws.
 */
using System;

using System.Collections.Generic;
using JumpKing.Level;
using JumpKing.SaveThread;
using JumpKing.Props.Achievements;
using JumpKing.Props.RaymanWall;
using JumpKing.MiscSystems.Achievements;
using JumpKing.Props.RattmanText;
using Microsoft.Xna.Framework;


namespace JumpKing.Props
{
    static class PropManager
    {
        static PropSettings m_settings;
        public static void SetContentData(PropSettings p_settings)
        {
            m_settings = p_settings;
        }

        /// <summary>
        /// A linear search by name over the settings; the first matching entry wins.
        /// </summary>
        public static PropSetting GetSetting(string p_name)
        {
            foreach (PropSetting setting in m_settings.settings)
            {
                if (setting.name == p_name)
                {
                    return setting;
                }
            }

            throw new Exception("invalid prop name");
        }

        public static void Load()
        {
            SpawnProps();
            
            // These prop sets are added only once the matching story event flag has been recorded
            // in the save.
            if (EventFlagsSave.ContainsFlag(StoryEventFlags.StartedNBP))
            {
                foreach (string key in JKContentManager.Props.NBP_Only_Props.Keys)
                {
                    SpawnPropsInternalScreens(JKContentManager.Props.NBP_Only_Props[key]);
                }
            }

            if (EventFlagsSave.ContainsFlag(StoryEventFlags.StartedGhost))
            {
                foreach (string key in JKContentManager.Props.OWL_Only_Props.Keys)
                {
                    SpawnPropsInternalScreens(JKContentManager.Props.OWL_Only_Props[key]);
                }
            }

            SpawnRaymanWalls();

            foreach (string key in JKContentManager.Props.RaymanOverlayProps.Keys)
            {
                SpawnPropsInternalScreens(JKContentManager.Props.RaymanOverlayProps[key]);
            }

            SpawnAchievementTriggers();
            
            foreach (RattmanSettings settings in JKContentManager.Props.RattmanSettings)
            {
                new RattmanEntity(settings);
            }
        }

        private static void SpawnPropsInternalScreens(PropCollection p_screen)
        {
            foreach (PropData prop in p_screen.Props)
            {
                PropData.CreateInstance(prop, p_screen.screen, GetSetting(prop.type));
            }
        }

        private static void SpawnProps()
        {
            var m_data = JKContentManager.Props.PropScreens;

            // Screens are numbered from 1, and props for screen i are stored under the key "prop"
            // + i; a screen without that key has no props.
            for (int i = 1; i < LevelManager.TotalScreens + 1; i++)
            {
                var screen = "prop" + i;

                if (!m_data.ContainsKey(screen))
                {
                    continue;
                }

                foreach (PropData prop in m_data[screen].Props)
                {
                    PropData.CreateInstance(prop, i, GetSetting(prop.type));
                }
            }
        }

        private static void SpawnRaymanWalls()
        {
            var walls = JKContentManager.Props.RaymanScreens;

            // Dictionary of "hidden_wall#"
            for (int screen_index = 1; screen_index < LevelManager.TotalScreens + 1; screen_index++)
            {
                string key = "hidden_wall" + screen_index;

                if (!walls.ContainsKey(key))
                {
                    continue;
                }

                foreach (RaymanData data in walls[key].walls)
                {
                    // CorrectPosition rewrites the position and hitboxes in place, so it works on
                    // a copy and the content data keeps its screen-relative values.
                    RaymanData copy = data.CreateCopy();
                    copy.CorrectPosition(JKContentManager.Props.RaymanSprites[copy.texture_name], screen_index);
                    // CreateInstance copies the data again, so the wall entity and the triggers
                    // below hold separate hitbox arrays.
                    RaymanData.CreateInstance(copy, screen_index);

                    if (copy.achievements != null)
                    {
                        foreach (AchievementCode code in copy.achievements)
                        {
                            // Each achievement listed for the wall gets its own trigger over the
                            // wall's corrected world-space hitboxes.
                            _ = new AchievementTrigger(code, copy.hitboxes);
                        }
                    }
                }
            }
        }

        // Spawns all achievements hitboxes
        private static void SpawnAchievementTriggers()
        {
            foreach (var achievement in JKContentManager.Props.AchievementHitboxes.Values)
            {
                // The hitbox is corrected on the content object itself, and then the trigger
                // receives it in a one-element array.
                achievement.CorrectHitbox();
                _ = new AchievementTrigger(achievement.code, new Rectangle[] { achievement.hitbox });
            }
        }
    }

    public class PropSetting
    {
        public string name;
        public float fps;
        public Point sheet_cells;
        public bool random_offset;
        /// <summary>
        /// Optional per-frame durations that replace the uniform 1 / fps timing.
        /// </summary>
        public float[] frames;
    }

    public class PropSettings
    {
        public PropSetting[] settings;
    }
}
