/*
 * Pause-menu button that shows how many gold rings are saved, with a singular label for exactly
 * one ring.
 */
using BehaviorTree;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using JumpKing.SaveThread;

namespace JumpKing.PauseMenu.BT.Actions.Possessions
{
    class GoldMenuButton : TextButton
    {
        const string LABEL = "Gold Ring";
        const string LABEL_PLURAL = "Gold Rings";
        /// <summary>
        /// Fixed sample text used for sizing, so the button's measured size does not change with
        /// the count.
        /// </summary>
        const string SIZE_LABEL = "Gold Rings 5";

        public GoldMenuButton(IBTnode p_child) : base(SIZE_LABEL, p_child) 
        { }

        public GoldMenuButton(IBTnode p_child, SpriteFont p_font) : base(SIZE_LABEL, p_child, p_font) 
        { }

        string GetText()
        {
            int gold_count = SaveLube.permaPossessions.gold;

            // One ring reads "Gold Ring" with no number; any other count, including 0, reads like
            // "3 Gold Rings".
            if (gold_count == 1)
            {
                return LABEL;
            }
            
            return gold_count + " " + LABEL_PLURAL;
        }

        public override void Draw(int x, int y, bool selected)
        {
            global::JumpKing.Game1.spriteBatch.DrawString(Font, GetText(), new Vector2(x, y), Color.White);
        }

        public override Point GetSize()
        {
            return Font.MeasureString(SIZE_LABEL).ToPoint();
        }
    }
}
