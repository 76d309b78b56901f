/*
 * Toggle node of an entity's menu: confirm flips the value and hands it to the subclass, which
 * draws itself with DrawCheckBox.
 */
using BehaviorTree;
using EntityComponent;
using EntityComponent.BT;
using JumpKing.Controller;
using Microsoft.Xna.Framework;

namespace JumpKing.PauseMenu.BT.Actions
{
    abstract class IEntityToggle : EntityBTNode
    {
        protected bool toggle;

        protected IEntityToggle(Entity p_entity, bool p_default_value) : base(p_entity)
        {
            toggle = p_default_value;
        }

        protected abstract void OnToggle();

        protected override BTresult MyRun(TickData p_data)
        {
            if (ControllerManager.instance.MenuController.GetPadState().confirm)
            {
                toggle = !toggle;
                OnToggle();
                return BTresult.Success;
            }
            return BTresult.Failure;
        }

        protected void DrawCheckBox(Vector2 p_position, bool p_value)
        {
            (p_value ? JKContentManager.GUI.CheckBoxTrue : JKContentManager.GUI.CheckBoxFalse).Draw(p_position);
        }
    }
}
