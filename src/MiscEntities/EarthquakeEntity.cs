/*
 * Shakes the screen while the camera is on screens 40 to 42 or 132 to 137. Each Update checks the
 * 1-based screen index. While in range it runs a behavior tree that turns a ScreenShakeController
 * on for 1.5 to 3 seconds and then off for 2 to 4 seconds. Update compares the result with the
 * previous frame: entering the range resets the tree, and leaving it zeroes the shake once.
 * OnDestroy zeroes the shake and disposes the controller.
 */
using BehaviorTree;
using EntityComponent;
using JumpKing.MiscSystems;
using JumpKing.Util;
using Microsoft.Xna.Framework;

namespace JumpKing.MiscEntities
{
    class EarthquakeEntity : Entity
    {
        private BTmanager m_BT;
        private ScreenShakeController m_controller;
        /// <summary>
        /// Enabled state from the previous Update; the enter and leave transitions are found by
        /// comparing against it.
        /// </summary>
        private bool m_last_enabled;

        private BTmanager MakeBT()
        {
            // The controller is created here, in the constructor's path, so the shake nodes and
            // CancelScreenshake can rely on it existing.
            m_controller = JumpGame.screenShakeManager.CreateShakeController();
            var bt = new BTsequencor();
            bt.AddChild(new EnableScreenshake(m_controller));
            bt.AddChild(new PauseRandom(1.5f, 3f));
            bt.AddChild(new DisableScreenshake(m_controller));
            bt.AddChild(new PauseRandom(2f, 4f));
            return new BTmanager(bt);
        }

        public EarthquakeEntity()
        {
            m_BT = MakeBT();
        }

        ~EarthquakeEntity()
        {
            m_controller.Dispose();
        }

        protected override void Update(float p_delta)
        {
            if(!IsAlive)
            {
                return;
            }

            int screenIndex = Camera.CurrentScreenIndex1;

            // Both ranges are inclusive: screen 42 shakes and screen 43 does not.
            bool enabled = (screenIndex >= 40 && screenIndex <= 42)
                        || (screenIndex >= 132 && screenIndex <= 137);

            if(enabled)
            {
                EnabledUpdate(p_delta);
            }else
            {
                DisabledUpdate();
            }

            m_last_enabled = enabled;
        }

        private void DisabledUpdate()
        {
            if (m_last_enabled)
            {
                // Runs only on the frame the camera leaves the range, for example moving from 42
                // to 43; later frames on 43 skip it.
                CancelScreenshake();
            }
        }

        private void CancelScreenshake()
        {
            m_controller.SetIntensity(0);
            m_controller.SetScreenshake(0, 0);
        }

        private void EnabledUpdate(float p_delta)
        {
            if(!m_last_enabled)
            {
                // Restarts the sequence on each entry, so every visit begins with the shake turned
                // on rather than partway through a pause.
                m_BT.Reset();
            }

            m_BT.Run(p_delta);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // The shake is zeroed before disposal so a shake in progress does not outlast the
            // entity.
            CancelScreenshake();
            m_controller.Dispose();
        }

        private class EnableScreenshake : IBTnode
        {
            private ScreenShakeController m_controller;

            public EnableScreenshake(ScreenShakeController p_controller)
            {
                m_controller = p_controller;
            }

            protected override BTresult MyRun(TickData p_data)
            {
                m_controller.SetIntensity(0.9f);
                m_controller.SetScreenshake(2, 0);
                return BTresult.Success;
            }
        }

        private class DisableScreenshake : IBTnode
        {
            private ScreenShakeController m_controller;

            public DisableScreenshake(ScreenShakeController p_controller)
            {
                m_controller = p_controller;
            }

            protected override BTresult MyRun(TickData p_data)
            {
                m_controller.SetIntensity(0);
                m_controller.SetScreenshake(0, 0);
                return BTresult.Success;
            }
        }
    }
}
