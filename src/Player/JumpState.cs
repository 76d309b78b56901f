/*
 * Behaviour-tree node for the charged jump. MyRun starts charging when a jump press is consumed,
 * adds time each tick, and calls DoJump when the button is released or the charge time is reached.
 * A small buffer of recent inputs lets a left or right press made shortly before release still
 * steer the jump.
 */
using SolvonoMaths;
using JumpKing.Util;
using Microsoft.Xna.Framework;
using System;
using JumpKing.Particles;

namespace JumpKing.Player
{
    class JumpState : PlayerNode
    {
        private const int BUFFER_SIZE = 4;
        private const int PRESS_BUFFER_SIZE = 10;

        /// <summary>
        /// Holds the last BUFFER_SIZE input states; DoJump falls back to them when the dpad is
        /// neutral at release.
        /// </summary>
        private Buffer<InputComponent.State> m_left_right_input_buffer = new Buffer<InputComponent.State>(BUFFER_SIZE);

        /// <summary>
        /// Charge time so far; zero means no charge is in progress.
        /// </summary>
        private float m_timer;

        private BodyComp m_body;
        public float CHARGE_TIME => PlayerValues.JUMP_TIME;
        public float JUMP_STRENGTH => PlayerValues.JUMP;

        public JumpState(EntityComponent.Entity p_entity) : base(p_entity)
        {
        }


        private void Start()
        {
            m_timer = 0;
            // Off ice, horizontal velocity is cleared when charging starts; on ice the slide keeps
            // its speed.
            if (!body.IsOnIce)
                body.velocity.X = 0;
            player.SetSprite(JKContentManager.PlayerSprites.jump_charge);
        }

        private void Reset()
        {
            m_timer = 0;

            m_left_right_input_buffer.Reset();
        }

        protected override void OnNewRun()
        {
            m_body = this.GetComponent<BodyComp>();

            // reset on new run
            Reset();
        }

        protected override void ResumeRun()
        {
            Reset();
        }

        protected override BehaviorTree.BTresult MyRun(BehaviorTree.TickData p_data)
        {
            InputComponent.State input_state = input.GetState();
            m_left_right_input_buffer.Push(input_state);

            // try to start jump
            if (m_timer == 0 && !input.TryConsumeJump())
                return BehaviorTree.BTresult.Failure;

            // Start runs only when the jump button is still held. A consumed press that is no
            // longer held skips Start and leads straight to a low-charge jump below.
            if (m_timer == 0 && input_state.jump)
                Start();

            // slow down if on ground
            if (!m_body.IsOnIce && body.IsOnGround)
                m_body.velocity.X = 0;

            // add time since crouch start
            m_timer+=p_data.delta_time * body.GetWaterMultiplier();

            // execute jump if crouch ended or max charge time reached
            if (m_timer >= CHARGE_TIME || !input_state.jump)
            {
                // Intensity is the charge fraction capped at 1, so releasing at a quarter of
                // CHARGE_TIME gives 0.25.
                DoJump(Math.Min(1f, m_timer / CHARGE_TIME));
                return BehaviorTree.BTresult.Success;
            }

            return BehaviorTree.BTresult.Running;
        }

        private void DoJump(float p_intensity)
        {
            // The current dpad takes priority. Only when it is neutral is the buffer scanned,
            // taking the first nonzero horizontal entry that GetItem returns.
            int dpad = input.GetState().dpad.X;

            if (dpad == 0)
            {
                for (int i = 0; i < m_left_right_input_buffer.ValidCount; i++)
                {
                    if (m_left_right_input_buffer.GetItem(i).dpad.X != 0)
                    {
                        dpad = m_left_right_input_buffer.GetItem(i).dpad.X;
                        break;
                    }
                }
            }

            // stop dumb snow jump
            if (body.IsOnSnow)
            {
                // On snow, intensities between 0.2 and 0.3 are raised to 0.3. Intensities of 0.2
                // or less return without jumping, which also skips the reset, sound and particles.
                if (p_intensity < 0.3f)
                {
                    if (p_intensity > 0.2f) p_intensity = 0.3f;
                    else return;
                }
            }

            float jump_strength = JUMP_STRENGTH;

            body.velocity.Y = jump_strength * p_intensity;
            // Horizontal speed is added and then clamped to plus or minus SPEED. Off ice, Start
            // zeroed it, so it becomes dpad*SPEED. On ice, 0.5*SPEED plus a right press gives
            // 1.5*SPEED, clamped to SPEED.
            body.velocity.X += dpad * PlayerValues.SPEED;

            // clamp horizontal velocity
            body.velocity.X = SolvonoMath.Clamp(body.velocity.X, -PlayerValues.SPEED, PlayerValues.SPEED);

            player.SetDirection(dpad);

            

            // reset on jumping
            Reset();

            if (body.IsInWater) JKContentManager.Audio.Player.WaterJump.PlayOneShot();
            else if (body.IsOnIce) JKContentManager.Audio.Player.IceJump.PlayOneShot();
            else if (body.IsOnSnow) JKContentManager.Audio.Player.SnowJump.PlayOneShot();
            else JKContentManager.Audio.Player.Jump.PlayOneShot();

            // Particles spawn at the bottom centre of the hitbox.
            var rect = GetComponent<BodyComp>().GetHitbox();

            if (body.IsInWater) JumpParticleEntity.CreateWaterParticle(rect.Center.X, rect.Bottom);
            else JumpParticleEntity.CreateParticle(rect.Center.X, rect.Bottom);

            if (PlayerEntity.OnJumpCall != null) PlayerEntity.OnJumpCall();
        }

    }
}
