/*
 * Creates a lightning effect the first time the player lands on screen 95. The created object is
 * not stored here.
 */
using EntityComponent;

namespace JumpKing.MiscSystems.ScreenEvents
{
    class NBPTowerLightning : IScreenEventManager
    {
        public void OnNewScreen(int p_screen1)
        {
            if(p_screen1 == 95)
            {
                var t_lightning = new Lightning(6.0f, "lightning");
            }
        }

        public void OnScreen(int p_screen1) {}
    }
}
