/*
 * Loads the king's sound effects and sprite sheets. It builds a KingSprites set for each of the
 * plain, crown and shoes textures, all sharing one anchor taken from the plain texture. The set in
 * use is a LayeredKingSprites that starts with the plain layer. AddLayer and RemoveLayer put the
 * other sets on or off it, and the shortcut properties read from it, so they reflect whatever
 * layers are current.
 */
using JumpKing.XnaWrappers;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Linq;


namespace JumpKing.JKMemory
{
	class PlayerContent : IJKContent
	{
		/// <summary>
		/// Only Jump and Land are turned down to half volume; the other sounds keep their default.
		/// </summary>
		private const float JUMP_VOLUME = .5f;
		private const float LAND_VOLUME = .5f;

		#region Sound
		public JKSound Jump;
		public JKSound Land;
		public JKSound Bump;
		public JKSound Splat;
		public JKSound EndingParasol;
		#endregion

		#region Sprites
		private Texture2D PlayerTexture;
		internal Texture2D player_crown_texture;
		internal Texture2D player_shoes_texture;

		public KingSprites Regular;
		public KingSprites Crown;
		public KingSprites Shoes;
		/// <summary>
		/// Null until LoadSprites runs, so the shortcuts and the layer methods need loading to
		/// happen first.
		/// </summary>
		public LayeredKingSprites _CurrentSprites;

		public const int RES = 32;
		#endregion

		/// <summary>
		/// Uses the idle frame as a marker: if the layer's idle sprite is already among the layered
		/// idle sprites, the layer counts as present and is not added twice. The idle sprite must
		/// be a LayeredSprite, or the cast yields null.
		/// </summary>
		public void AddLayer(KingSprites p_layer)
		{
			Sprite test_layer = _CurrentSprites.idle; //control if its there already
			if ((test_layer as LayeredSprite).Sprites.Contains(p_layer.idle))
				return;
			_CurrentSprites.AddLayer(p_layer);
		}

		/// <summary>
		/// Mirrors AddLayer: nothing happens when the layer's idle sprite is not present.
		/// </summary>
		public void RemoveLayer(KingSprites p_layer)
		{
			Sprite test_layer = _CurrentSprites.idle; //control if its there already
			if (!(test_layer as LayeredSprite).Sprites.Contains(p_layer.idle))
				return;
			_CurrentSprites.RemoveLayer(p_layer);
		}

		#region Sprite Shortcuts
		/// <summary>
		/// Each shortcut reads from the current layered set at call time, so adding or removing
		/// layers changes what it returns.
		/// </summary>
		public Sprite idle              { get { return _CurrentSprites.idle;}              }
		public Sprite walk_one          { get { return _CurrentSprites.walk_one;}          }
		public Sprite walk_smear        { get { return _CurrentSprites.walk_smear;}        }
		public Sprite walk_two          { get { return _CurrentSprites.walk_two;}          }
		public Sprite jump_charge       { get { return _CurrentSprites.jump_charge;}       }
		public Sprite jump_up           { get { return _CurrentSprites.jump_up;}           }
		public Sprite jump_fall         { get { return _CurrentSprites.jump_fall;}         }
		public Sprite jump_bounce       { get { return _CurrentSprites.jump_bounce;}       }
		public Sprite splat             { get { return _CurrentSprites.splat;}             }
		public Sprite look_up           { get { return _CurrentSprites.look_up;}           }
		public Sprite stretch_one       { get { return _CurrentSprites.stretch_one;}       }
		public Sprite stretch_smear     { get { return _CurrentSprites.stretch_smear;}     }
		public Sprite stretch_two       { get { return _CurrentSprites.stretch_two;}       }
		#endregion

		protected override void MyLoad(ContentManager p_loader)
		{
			LoadSound(p_loader);
			LoadSprites(p_loader);
		}

		private void LoadSound(ContentManager p_loader)
		{
			string path = @"audio/jump_king/";

			SoundEffect jump_sound = p_loader.Load<SoundEffect>(path + "king_jump");

			Jump = new JKSound(jump_sound, SoundType.SFX);
			Land = new JKSound(p_loader.Load<SoundEffect>(path + "king_land"), SoundType.SFX);
			Bump = new JKSound(p_loader.Load<SoundEffect>(path + "king_bump"), SoundType.SFX);
			Splat = new JKSound(p_loader.Load<SoundEffect>(path + "king_splat"), SoundType.SFX);
			// Reuses the jump SoundEffect under a separate JKSound, so it plays the jump clip
			// without the half volume applied to Jump.
			EndingParasol = new JKSound(jump_sound, SoundType.SFX);
			
			Jump.Volume = JUMP_VOLUME;
			Land.Volume = LAND_VOLUME;
		}

		private void LoadSprites(ContentManager p_loader)
		{
			PlayerTexture = p_loader.Load<Texture2D>(@"jump_king");
			player_crown_texture = p_loader.Load<Texture2D>(@"jump_king_crown");
			player_shoes_texture = p_loader.Load<Texture2D>(@"jump_king_shoes");

			// All three sets share this anchor taken from the plain texture, so the layers line up
			// when stacked.
			Vector2 center = CalculateCenter(this.PlayerTexture);

			// Frames are 32 wide and 40 tall.
			Regular = new KingSprites  ( PlayerTexture, new Point(RES, 40), center);
			Crown = new KingSprites    ( player_crown_texture, new Point(RES, 40), center);
			Shoes = new KingSprites    ( player_shoes_texture, new Point(RES, 40), center);

			_CurrentSprites = new LayeredKingSprites(Regular);
		}

		private static Vector2 CalculateCenter(Texture2D p_tex)
		{
			// Ratio (0.5, 1) over the whole texture bounds: half way across and at the bottom
			// edge.
			Vector2 ratio = new Vector2(.5f, 1);
			Point topleft = new Point(0, 0);

			Point bottomright = p_tex.Bounds.Size;

			return Sprite.MakePixelCenter(ratio, topleft, bottomright);
		}

		/// <summary>
		/// Maps a grid cell to a 32x32 source rectangle; for example, (2, 1) gives x 64, y 32.
		/// </summary>
		private static Rectangle GetRect(int x, int y)
		{
			return new Rectangle(x * RES, y * RES, RES, RES);
		}

	}

}
