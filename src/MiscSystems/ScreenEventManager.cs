/*
 * Sends screen changes to a fixed list of listeners, in the order they were added, and only while
 * the player stands on ground. OnScreen fires whenever the screen index differs from the last one
 * handled. OnNewScreen fires when ScreenEventSave has no record of the screen; the screen is
 * recorded first, so each screen triggers it once for as long as that record is kept.
 */
using System.Collections.Generic;

using EntityComponent;
using JumpKing.Player;
using JumpKing.MiscSystems.ScreenEvents;

namespace JumpKing.MiscSystems
{
    class ScreenEventManager : Entity
    {
        List<IScreenEventManager> m_listeners = new List<IScreenEventManager>();

        /// <summary>
        /// Starting at 1 means the starting screen triggers no OnScreen call.
        /// </summary>
        int m_last_screen1 = 1;

        public ScreenEventManager()
        {
            m_listeners.Add(new JingleEventManager(JKContentManager.Audio.Music.JINGLE_SETTINGS));
            m_listeners.Add(new NBPTowerLightning());
            m_listeners.Add(new OwlFlyingGargoyle());
        }

        protected override void Update(float p_delta)
        {
            base.Update(p_delta);

            // A screen the player only passes through in mid-air is never reported, and neither
            // change nor first visit is registered until landing.
            if (!IsPlayerOnGround())
            {
                return;
            }

            if (Camera.CurrentScreenIndex1 != m_last_screen1)
            {
                m_last_screen1 = Camera.CurrentScreenIndex1;

                foreach (var t_manager in m_listeners)
                {
                    t_manager.OnScreen(Camera.CurrentScreenIndex1);
                }
            }
            if (!ScreenEventSave.ContainsScreen(Camera.CurrentScreenIndex1))
            {
                // The screen is recorded before the listeners run, so it counts as visited even if
                // a listener does nothing.
                ScreenEventSave.AddScreen(Camera.CurrentScreenIndex1);

                foreach (var t_manager in m_listeners)
                {
                    t_manager.OnNewScreen(Camera.CurrentScreenIndex1);
                }
            }
        }

        static bool IsPlayerOnGround()
        {
            var t_player = EntityManager.instance.Find<PlayerEntity>();

            // When there is no player entity, the player counts as not on ground, so nothing is
            // dispatched.
            if(t_player == null) { return false; }

            return t_player.GetComponent<BodyComp>().IsOnGround;
        }
    }
}
