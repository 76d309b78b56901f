/*
 * Stand-in for the GOG Galaxy SDK (namespace Galaxy.Api), an online sign-in and achievements
 * service that can't be had here. It is offline and holds only what GalaxyManager and
 * StatsAndAchievements call: SignInGalaxy signs a local user in, and, as with the SDK, the auth
 * listeners hear of it during the next ProcessData. Achievements are kept in memory and each
 * unlock is printed to standard output. No add-on is ever installed.
 */
using System;
using System.Collections.Generic;

namespace Galaxy.Api
{
    public class GalaxyID
    {
    }

    public class InitParams
    {
        public InitParams(string p_client_id, string p_client_secret)
        {
        }
    }

    public abstract class IAuthListener
    {
        public enum FailureReason
        {
            FAILURE_REASON_UNDEFINED,
        }

        public abstract void OnAuthSuccess();
        public abstract void OnAuthFailure(FailureReason p_reason);
        public abstract void OnAuthLost();
    }

    public abstract class GlobalAuthListener : IAuthListener, IDisposable
    {
        internal static List<GlobalAuthListener> listeners = new List<GlobalAuthListener>();

        protected GlobalAuthListener()
        {
            listeners.Add(this);
        }

        public void Dispose()
        {
            listeners.Remove(this);
        }
    }

    public class IUser
    {
        private GalaxyID m_id;
        private bool m_sign_in_pending;

        public void SignInGalaxy()
        {
            m_sign_in_pending = true;
        }

        public bool SignedIn()
        {
            return m_id != null;
        }

        public bool IsLoggedOn()
        {
            return m_id != null;
        }

        public GalaxyID GetGalaxyID()
        {
            return m_id;
        }

        internal void ProcessData()
        {
            if (m_sign_in_pending)
            {
                m_sign_in_pending = false;
                m_id = new GalaxyID();
                foreach (GlobalAuthListener listener in GlobalAuthListener.listeners.ToArray())
                {
                    listener.OnAuthSuccess();
                }
            }
        }
    }

    public class IApps
    {
        public bool IsDlcInstalled(UInt64 p_product_id)
        {
            return false;
        }

        public string GetCurrentGameLanguage()
        {
            return "english";
        }
    }

    public class IStats
    {
        private HashSet<string> m_achievements = new HashSet<string>();

        public void SetAchievement(string p_name)
        {
            if (m_achievements.Add(p_name))
            {
                Console.WriteLine("Achievement unlocked: " + p_name);
            }
        }

        public void StoreStatsAndAchievements()
        {
        }

        public void ResetStatsAndAchievements()
        {
            m_achievements.Clear();
        }
    }

    public static class GalaxyInstance
    {
        public class Error : Exception
        {
        }

        private static IUser m_user = new IUser();
        private static IApps m_apps = new IApps();
        private static IStats m_stats = new IStats();

        public static void Init(InitParams p_params)
        {
        }

        public static void ProcessData()
        {
            m_user.ProcessData();
        }

        public static void Shutdown(bool p_unload_module)
        {
        }

        public static IUser User()
        {
            return m_user;
        }

        public static IApps Apps()
        {
            return m_apps;
        }

        public static IStats Stats()
        {
            return m_stats;
        }
    }
}
