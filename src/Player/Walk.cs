/*
 * Behaviour-tree node for walking. It sets horizontal velocity from the dpad using ground-specific
 * rules, faces the player, and succeeds only while left or right is held.
 */
using System;
using SolvonoMaths;
using JumpKing.MiscEntities.WorldItems;
using JumpKing.Player.Skins;

namespace JumpKing.Player
{
    class Walk : PlayerNode
    {
        public Walk(EntityComponent.Entity p_entity) : base(p_entity) { }

        protected override BehaviorTree.BTresult MyRun(BehaviorTree.TickData p_data)
        {
            // Fails on sand while velocity.Y is negative, leaving velocity untouched.
            if (body.velocity.Y < 0 && body.IsOnSand)
            {
                return BehaviorTree.BTresult.Failure;
            }

            InputComponent.State input_state = input.GetState();
            float wish_vel = input_state.dpad.X * PlayerValues.WALK_SPEED;

            if (Skins.SkinManager.IsWearingSkin(Items.GiantBoots))
            {
                // Giant boots cancel walking input, though the facing below still follows the
                // dpad.
                wish_vel = 0;
            }

            if (body.IsOnSnow)
            {
                body.velocity.X = 0;
            }
            else if (body.IsOnIce)
            {
                // On ice, input only adds speed. It acts when it points the other way, or the same
                // way but faster. Math.Sign(0) is 0, so from standstill any press counts.
                bool same_dir = Math.Sign(wish_vel) == Math.Sign(body.velocity.X);

                if (wish_vel != 0 && (!same_dir || Math.Abs(wish_vel) > Math.Abs(body.velocity.X)))
                {
                    body.velocity.X = SolvonoMath.MoveTowards(body.velocity.X, wish_vel, PlayerValues.ICE_FRICTION*2f);
                }
            }
            else
            {
                body.velocity.X = wish_vel;
            }

            player.SetDirection(input_state.dpad.X);

            // exit if no left/right since state should be idle
            if (input_state.dpad.X == 0) return BehaviorTree.BTresult.Failure;

            return BehaviorTree.BTresult.Success;
        }

    }
}
