/*
 * A text menu entry that runs its child action when confirmed while it is the item being ticked,
 * and draws and measures itself with its own font and color.
 */
using BehaviorTree;
using JumpKing.Controller;
using JumpKing.PauseMenu.BT.Actions;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
namespace JumpKing.PauseMenu.BT
{
    class TextButton : IBTdecorator, IMenuItem
    {
        SpriteFont m_font;
        string m_text;
        Color m_color;
        public SpriteFont Font { get { return m_font; } }
        /// <summary>
        /// The shorter overloads default to the menu font and white text.
        /// </summary>
        public TextButton(string p_text, IBTnode p_child) : this(p_text, p_child, JKContentManager.Font.MenuFont, Color.White)
        {
        }
        public TextButton(string p_text, IBTnode p_child, SpriteFont p_font) : this(p_text, p_child, p_font, Color.White)
        {
        }
        public TextButton(string p_text, IBTnode p_child, Color p_color) : this(p_text, p_child, JKContentManager.Font.MenuFont, p_color)
        {
        }
        public TextButton(string p_text, IBTnode p_child, SpriteFont p_font, Color p_color) : base(p_child)
        {
            m_text = p_text;
            m_font = p_font;
            m_color = p_color;
        }
        public string Text
        {
            get { return m_text; }
            set { m_text = value; }
        }

        protected override BTresult MyRun(TickData p_data)
        {
            // After the child returns Running, later ticks keep running it without a new confirm
            // press. Otherwise the child starts only on confirm, and Failure tells MenuSelector
            // that nothing was activated, so no select sound plays.
            if (last_result == BTresult.Running)
            {
                return Child.Run(p_data);
            }
            if (ControllerManager.instance.MenuController.GetPadState().confirm)
            {
                return Child.Run(p_data);
            }
            return BTresult.Failure;
        }
        /// <summary>
        /// Virtual so that subclasses can draw with their own color or text.
        /// </summary>
        public virtual void Draw(int x, int y, bool selected)
        {
            Game1.spriteBatch.DrawString(m_font, m_text, new Vector2(x, y), m_color);
        }

        /// <summary>
        /// Size comes from measuring the current text, so changing Text changes the layout the next
        /// time the menu's bounds are calculated.
        /// </summary>
        public virtual Point GetSize()
        {
            return m_font.MeasureString(m_text).ToPoint();
        }
    }
}
