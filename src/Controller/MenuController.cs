using Microsoft.Xna.Framework.Input;

namespace JumpKing.Controller
{
	internal class MenuController
	{
        public static MenuController instance;
        private ControllerManager m_manager;

        private PadState _menu_state;

        public MenuController(ControllerManager p_manager)
        {
            m_manager = p_manager;
            MenuController.instance = this;
        }

        public void Update()
        {
            _menu_state = m_manager.GetPressedPadState();
        }

        public PadState GetPadState()
        {
            return _menu_state;
        }

        public void ConsumePadPresses()
        {
            _menu_state = new PadState();
        }
	}
}
