/*
 * Keeps the camera on the hitbox centre each tick. It does nothing while on sand, tracks plainly
 * when grounded, and includes the body's velocity while airborne.
 */
using EntityComponent;

namespace JumpKing.Player
{
	internal class CameraFollowComp : Component
	{
		private BodyComp body;

		internal override void Start()
		{
			this.body = base.GetComponent<BodyComp>();
		}

		protected override void Update(float p_delta)
		{
			if (this.body.IsOnSand)
			{
				return;
			}
			if (this.body.IsOnGround)
			{
				Camera.UpdateCamera(this.body.GetHitbox().Center);
				return;
			}
			Camera.UpdateCameraWithVelocity(this.body.GetHitbox().Center, this.body.velocity);
		}
	}
}
