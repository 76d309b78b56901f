/*
 * Moves the player's hitbox through the level one tick at a time and records which surfaces it
 * touches. Update reads the current screen's collision info, applies wind and water splashes, then
 * moves X and Y separately. On overlap along an axis, the position is snapped to a whole pixel and
 * stepped back one pixel at a time until free, and the last overlapping info decides bounce, slope
 * slide or landing. Gravity, the fall cap, sand, ice friction and bump sounds follow.
 * Behaviour-tree nodes and the camera read the resulting flags through the properties.
 */
using SolvonoMaths;
using JumpKing.Level;
using JumpKing.MiscEntities.WorldItems;
using JumpKing.MiscEntities.WorldItems.Inventory;
using JumpKing.Particles;
using JumpKing.PlayerPreferences;
using Microsoft.Xna.Framework;
using System;

namespace JumpKing.Player
{
	internal class BodyComp : EntityComponent.Component
	{
		private int m_width;

		private int m_height;

		private bool m_wind_enabled;

		private int m_last_screen;

		private Rectangle overlap;

		public Vector2 position;

		public Vector2 velocity;

		/// <summary>
		/// Velocity as it stood at the start of the latest Update, before any collision changed it;
		/// slope tests and the splat check in FailState compare against it.
		/// </summary>
		private Vector2 _last_velocity = Vector2.Zero;

		private bool _is_in_water;

		private bool _is_on_sand;

		private bool _is_on_snow;

		private bool _is_on_ice;

		/// <summary>
		/// Starts true, so the body counts as grounded before its first Update.
		/// </summary>
		private bool _is_on_ground = true;

		private bool _knocked;

		public Vector2 LastVelocity
		{
			get
			{
				return this._last_velocity;
			}
		}

		public BodyComp(Vector2 p_position, int p_width, int p_height)
		{
			this.position = p_position;
			this.m_width = p_width;
			this.m_height = p_height;
		}

		/// <summary>
		/// Wind is latched in m_wind_enabled. It is cleared on windless screens. It is set again
		/// only while grounded on a windy screen, or after moving to a lower-numbered screen than
		/// last tick. It pushes X velocity only when the hitbox touches a wind tile and the body is
		/// not on snow.
		/// </summary>
		private void UpdateWind(bool p_wind)
		{
			if (!LevelManager.CurrentScreen.WindEnabled)
			{
				this.m_wind_enabled = false;
			}
			if (LevelManager.CurrentScreen.WindEnabled && this.IsOnGround)
			{
				this.m_wind_enabled = true;
			}
			if (this.m_last_screen > Camera.CurrentScreen && LevelManager.CurrentScreen.WindEnabled)
			{
				this.m_wind_enabled = true;
			}
			this.m_last_screen = Camera.CurrentScreen;
			if (!this.IsOnSnow && this.m_wind_enabled && p_wind)
			{
				this.velocity.X += WindManager.CurrentVelocity;
			}
		}

		protected override void Update(float p_delta)
		{
			bool was_in_water = this._is_in_water;
			LevelScreen.CollisionInfo collisionInfo = LevelManager.GetCollisionInfo(this.GetHitbox());
			this._is_on_sand = collisionInfo.sand;
			this.UpdateWind(collisionInfo.wind);
			this._is_in_water = LevelManager.IsInWater(this.GetHitbox());
			// A splash is made only on the tick the water state changes. It sits on the top or
			// bottom edge of the hitbox depending on direction: entering while rising or leaving
			// while falling uses the top edge, and the other two cases use the bottom.
			if (was_in_water != this.IsInWater)
			{
				Rectangle hitbox = this.GetHitbox();
				Point center = hitbox.Center;
				if (!this.IsInWater)
				{
					if (this.velocity.Y < 0f)
					{
						center.Y += hitbox.Height / 2;
					}
					else
					{
						center.Y -= hitbox.Height / 2;
					}
				}
				else if (this.velocity.Y < 0f)
				{
					center.Y -= hitbox.Height / 2;
				}
				else
				{
					center.Y += hitbox.Height / 2;
				}
				JumpParticleEntity.CreateWaterSplashParticle(center, this.IsInWater);
			}
			bool bumped = false;
			this._last_velocity = this.velocity;
			float x = this.velocity.X;
			// Zero X velocity counts as -1, so the push-out loop below then steps right.
			int direction_x = (x > 0f) ? 1 : -1;
			// If the body already overlaps a wall before moving, it moves by its full velocity
			// with no collision handling and skips the rest of the tick, including gravity.
			if (this.CheckWall())
			{
				this.position += this.velocity;
				return;
			}
			float waterMultiplier = this.GetWaterMultiplier();
			if (this.IsOnSand)
			{
				this.position.X += x * waterMultiplier * PlayerValues.SAND_MOVE_MULTIPLIER;
			}
			else
			{
				this.position.X += x * waterMultiplier;
			}
			bool capped_x;
			// capped_x is set only on non-teleport screens, when the X clamp moved the body; the
			// quark branch below uses it.
			this.CapPosition(out capped_x);
			bool hit_slope_x = false;
			// Sand blocks sideways motion only while the body is not already on sand. The loop
			// backs out one pixel per step against the direction of travel, keeping in
			// collisionInfo the last info that still overlapped.
			if (this.CheckWall(out collisionInfo) || this.SandIsWallX(collisionInfo))
			{
				this.position.X = this.position.ToPoint().ToVector2().X;
				LevelScreen.CollisionInfo next_info = collisionInfo;
				do
				{
					collisionInfo = next_info;
					this.position.X -= direction_x;
				}
				while (!(!this.CheckWall(out next_info) && !this.SandIsWallX(next_info)));
				// A flat wall reverses X and scales it by BOUNCE. It counts as a bump only when
				// airborne or not moving down.
				if (collisionInfo.slope == SlopeType.None)
				{
					this.velocity.X *= -PlayerValues.BOUNCE;
					this._knocked = true;
					if (!this.IsOnGround || this.velocity.Y <= 0f)
					{
						bumped = true;
					}
				}
				else
				{
					hit_slope_x = true;
					// A slope hit sideways stops a slow grounded walker that is moving down.
					// Otherwise, if the body was moving into the slope (negative dot with its
					// normal), velocity is replaced by the i part of MakeComposite against that
					// normal.
					if (this.IsOnGround && Math.Abs(this.velocity.X) <= PlayerValues.WALK_SPEED && this.velocity.Y > 0f)
					{
						this.velocity.X = 0f;
					}
					else if (Vector2.Dot(this.LastVelocity, collisionInfo.normal) < 0f)
					{
						this.velocity = SolvonoMaths.VectorMath.MakeComposite(this.velocity, collisionInfo.normal).i;
					}
				}
			}
			int direction_y = (this.velocity.Y > 0f) ? 1 : -1;
			if (this.IsOnSand)
			{
				if (this.velocity.Y > 0f)
				{
					this.position.Y += this.velocity.Y * waterMultiplier;
				}
				else
				{
					this.position.Y += this.velocity.Y * waterMultiplier * PlayerValues.SAND_JUMP_MULTIPLIER;
				}
			}
			else
			{
				this.position.Y += this.velocity.Y * waterMultiplier;
				if (this.IsOnGround && this.velocity.Y > 0f)
				{
					// A grounded body moving down is pushed one extra pixel so its hitbox overlaps
					// the floor and the vertical check below keeps it grounded.
					this.position.Y += 1f;
				}
			}
			bool hit_y = false;
			this._is_on_snow = false;
			// Sand acts as a vertical wall only while rising and not already on sand, so a falling
			// body sinks into it.
			if (this.CheckWall(out collisionInfo) || this.SandIsWallY(collisionInfo))
			{
				hit_y = true;
				this._is_on_ice = collisionInfo.ice;
				this.position.Y = this.position.ToPoint().ToVector2().Y;
				LevelScreen.CollisionInfo next_info = collisionInfo;
				do
				{
					collisionInfo = next_info;
					this.position.Y -= direction_y;
				}
				while (!(!this.CheckWall(out next_info) && !this.SandIsWallY(next_info)));
				// If the freed position no longer touches sand, the sand flag is cleared, because
				// _is_on_sand is taken from collisionInfo later in the tick.
				if (!next_info.sand)
				{
					collisionInfo.sand = false;
				}
				// Moving down means a landing. On a slope the body is never grounded: it slides
				// and is knocked when moving into the slope, and otherwise the slope is treated as
				// flat ground, which clears knocked and may set snow.
				if (direction_y > 0)
				{
					bool on_slope = collisionInfo.slope != SlopeType.None;
					this._is_on_ground = true;
					if (on_slope)
					{
						this._is_on_ground = false;
						if (Vector2.Dot(this.LastVelocity, collisionInfo.normal) < 0f)
						{
							this.velocity = SolvonoMaths.VectorMath.MakeComposite(this.velocity, collisionInfo.normal).i;
							this._knocked = true;
						}
						else
						{
							on_slope = false;
						}
					}
					if (!on_slope)
					{
						this._knocked = false;
						if (collisionInfo.snow)
						{
							this._is_on_snow = true;
						}
					}
				}
				else
				{
					// Hitting something while moving up is always a bump. X is scaled by BOUNCE
					// without a sign flip, and a slope also redirects Y along it.
					bumped = true;
					if (collisionInfo.slope == SlopeType.None)
					{
						this.velocity.X *= PlayerValues.BOUNCE;
					}
					else if (Vector2.Dot(this.LastVelocity, collisionInfo.normal) < 0f)
					{
						this.velocity.Y = SolvonoMaths.VectorMath.MakeComposite(this.velocity, collisionInfo.normal).i.Y;
						this.velocity.X *= PlayerValues.BOUNCE;
					}
				}
				// Vertical speed is kept only while sliding down a slope in the air; every other
				// vertical hit stops it.
				if (collisionInfo.slope == SlopeType.None || this.velocity.Y <= 0f || this.IsOnGround)
				{
					this.velocity.Y = 0f;
				}
			}
			else
			{
				// A quark tile reached at exactly MAX_FALL snaps Y down to the next block
				// boundary. With a block size of 8, Y = 101.5 gives ceiling(12.69) = 13, so Y
				// becomes 104.
				if (collisionInfo.quark && this.velocity.Y == PlayerValues.MAX_FALL)
				{
					if (capped_x)
					{
						this.velocity.X = 0f;
					}
					this.position.Y = (int)Math.Ceiling(this.position.Y / LevelManager.BLOCK_SIZE) * LevelManager.BLOCK_SIZE;
				}
				this._is_on_ground = false;
				this._is_on_ice = false;
			}
			// Gravity is halved in water, and the result is capped at MAX_FALL. FailState relies
			// on that exact cap value.
			this.velocity.Y += PlayerValues.GRAVITY * this.GetWaterMultiplier();
			this.velocity.Y = Math.Min(this.velocity.Y, PlayerValues.MAX_FALL);
			this._is_on_sand = collisionInfo.sand;
			// Sand caps fall speed at SAND_FALL_SPEED and clears knocked.
			if (this._is_on_sand)
			{
				this.velocity.Y = Math.Min(PlayerValues.SAND_FALL_SPEED, this.velocity.Y);
				this._knocked = false;
			}
			// A sideways slope hit with no vertical contact, while moving down and not already
			// knocked, turns into a bounce off the slope.
			if (hit_slope_x && !hit_y && direction_y > 0 && !this.IsKnocked)
			{
				this.velocity.X *= -PlayerValues.BOUNCE;
				this._knocked = true;
				bumped = true;
			}
			if (this.IsOnIce)
			{
				// Ice moves X velocity toward zero by ICE_FRICTION per tick instead of stopping
				// it.
				this.velocity.X = SolvonoMath.MoveTowards(this.velocity.X, 0f, PlayerValues.ICE_FRICTION);
			}
			if (bumped && ISettingManager<SoundPrefsRuntime, SoundPrefs>.instance.GetPrefs().sfx_on)
			{
				if (this.IsInWater)
				{
					JKContentManager.Audio.Player.WaterBump.PlayOneShot();
				}
				else
				{
					JKContentManager.Audio.Player.Bump.PlayOneShot();
				}
			}
		}

		public float GetWaterMultiplier()
		{
			if (!this.IsInWater)
			{
				return 1f;
			}
			return 0.5f;
		}

		private int GetSlopeDir(SlopeType p_type)
		{
			switch (p_type)
			{
			case SlopeType.TopLeft:
			case SlopeType.BottomLeft:
				return -1;
			case SlopeType.TopRight:
			case SlopeType.BottomRight:
				return 1;
			default:
				return 0;
			}
		}

		private bool CheckWall(out LevelScreen.CollisionInfo info)
		{
			return LevelManager.CheckCollision(this.GetHitbox(), out this.overlap, out info);
		}

		private bool CheckWall()
		{
			LevelScreen.CollisionInfo collisionInfo;
			return this.CheckWall(out collisionInfo);
		}

		/// <summary>
		/// Teleport screens wrap the body horizontally by PIXEL_WIDTH and move it vertically onto
		/// the screen from teleport.GetIndex0(). The current index is -(Y - PIXEL_HEIGHT) /
		/// PIXEL_HEIGHT truncated; with a height of 360, Y = -100 gives 460/360, so 1, and target
		/// index 3 shifts Y up by 720. Other screens clamp X so at most half the width leaves
		/// either side.
		/// </summary>
		private void CapPosition(out bool p_capped_x)
		{
			p_capped_x = false;
			if (LevelManager.CurrentScreen.CanTeleport)
			{
				Point center = this.GetHitbox().Center;
				if (center.X < 0 || center.X > LevelManager.PIXEL_WIDTH)
				{
					if (center.X < 0)
					{
						this.position.X += LevelManager.PIXEL_WIDTH;
					}
					if (center.X > LevelManager.PIXEL_WIDTH)
					{
						this.position.X -= LevelManager.PIXEL_WIDTH;
					}
					int index = LevelManager.CurrentScreen.teleport.GetIndex0();
					int screen_index = (int)(-(this.position.Y - LevelManager.PIXEL_HEIGHT) / LevelManager.PIXEL_HEIGHT);
					int screen_shift = index - screen_index;
					this.position.Y -= LevelManager.PIXEL_HEIGHT * screen_shift;
					center.Y -= LevelManager.PIXEL_HEIGHT * screen_shift;
					Camera.UpdateCamera(center);
				}
			}
			else
			{
				float x = this.position.X;
				this.position.X = Math.Max(-this.m_width / 2, this.position.X);
				this.position.X = Math.Min(LevelManager.PIXEL_WIDTH - this.m_width / 2, this.position.X);
				if (x != this.position.X)
				{
					p_capped_x = true;
				}
			}
		}

		public Rectangle GetHitbox()
		{
			Point point = this.position.ToPoint();
			return new Rectangle(point.X, point.Y, this.m_width, this.m_height);
		}

		public bool IsInWater
		{
			get
			{
				return this._is_in_water;
			}
		}

		public bool IsOnGround
		{
			get
			{
				return this._is_on_ground;
			}
		}

		public bool IsOnSand
		{
			get
			{
				return this._is_on_sand;
			}
		}

		/// <summary>
		/// Wearing the SnakeRing makes snow never count.
		/// </summary>
		public bool IsOnSnow
		{
			get
			{
				return this._is_on_snow && !InventoryManager.HasItemEnabled(Items.SnakeRing);
			}
		}

		/// <summary>
		/// With the SnakeRing, any ground counts as ice.
		/// </summary>
		public bool IsOnIce
		{
			get
			{
				if (InventoryManager.HasItemEnabled(Items.SnakeRing))
				{
					return this.IsOnGround;
				}
				return this._is_on_ice;
			}
		}

		public bool IsKnocked
		{
			get
			{
				return this._knocked;
			}
		}

		private bool SandIsWallX(LevelScreen.CollisionInfo info)
		{
			return info.sand && !this.IsOnSand;
		}

		private bool SandIsWallY(LevelScreen.CollisionInfo info)
		{
			return info.sand && !this.IsOnSand && this.velocity.Y < 0f;
		}
	}
}
