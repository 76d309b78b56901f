/*
 * Marks a menu item the cursor skips: MenuSelector never stops on it and no cursor is drawn beside it.
 */
namespace JumpKing.PauseMenu.BT
{
    interface UnSelectable
    {
    }
}
