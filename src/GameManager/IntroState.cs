/*
 * Plays the intro sequence before gameplay. Each new run builds a tree that plays the opening
 * music, pauses one second, shows the legend text, fades out over one second and pauses for two
 * more. It also asks GameLoop to prepare its ending manager and spawns the world's ravens, old
 * men, merchants, saved world items and props. When the tree succeeds, the FollyPlayer entity is
 * destroyed if one exists. Draw lays a black overlay whose opacity follows the fade and then draws
 * the logo and text entities above it.
 */
using BehaviorTree;
using BehaviorTree.Util;
using EntityComponent;
using LanguageJK;
using JumpKing.Controller;
using JumpKing.GameManager.TitleScreen;
using JumpKing.MiscEntities;
using JumpKing.MiscEntities.Raven;
using JumpKing.MiscEntities.WorldItems;
using JumpKing.MiscEntities.WorldItems.Inventory;
using JumpKing.Player;
using JumpKing.SaveThread;
using JumpKing.SaveThread.SaveComponents;
using JumpKing.Util;
using JumpKing.Util.BroadcastBT;
using JumpKing.Props;
using Microsoft.Xna.Framework;
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;

namespace JumpKing.GameManager
{
	class IntroState : IBTnode, JumpKing.Util.IDrawable
	{
		FadeTextEntity.TimeSections m_time_sections = new FadeTextEntity.TimeSections()
		{
			fade_in_time = 1.0f,
			fade_out_time = 1.0f,
			stay_time = 3.0f
		};

		BTmanager m_btmanager;

		FadeNode m_fade;
		PauseNode m_end_pause;

		public IntroState()
		{
		}

		protected override void OnNewRun()
		{
			m_btmanager = MakeBT();

			// This must happen before the game loop ticks, because GameLoop.MyRun reads the ending
			// manager created here.
			GameLoop.instance.OnPreGameStart();
			InitializeEntities();
		}

		void InitializeEntities()
		{
			// Each entity is created only by construction; no references are kept here.
			foreach(KeyValuePair<string, RavenSettings> pair in JKContentManager.RavenSprites.raven_settings)
			{
				new RavenEntity(pair.Value);
			}

			foreach(string spawn_name in JKContentManager.OldMan.spawn_names)
			{
				new OldManEntity(JKContentManager.OldMan.GetSetting(spawn_name));
			}

			foreach(string merchant_name in JKContentManager.OldMan.merchant_names)
			{
				new JumpKing.MiscEntities.Merchant.MerchantEntity(JKContentManager.OldMan.GetMerchantSetting(merchant_name));
			}

			// Spawn world items
			foreach(WorldItemState spawn in SaveLube.GetWorldItems())
			{
				WorldItemFactory.SpawnBasicItem(spawn);
			}

			// Initialize props
			PropManager.Load();
		}

		BTmanager MakeBT()
		{
			BTsequencor main = new BTsequencor();

			main.AddChild(new BTPlayMusic(JKContentManager.Audio.Music.Opening));
			main.AddChild(new PauseNode(1.0f));
			main.AddChild(MakeLegendHasItText());

			m_fade = new FadeNode(1.0f, FadeNode.Mode.FadeOut, 4);
			m_end_pause = new PauseNode(2.0f);
			main.AddChild(m_fade);
			main.AddChild(m_end_pause);

			return new BTmanager(main);
		}

		IBTnode MakeLegendHasItText()
		{
			// All line nodes are children of one simultaneous node, so every line fades in, stays
			// and fades out together.
			BTsimultaneous hasit = new BTsimultaneous();

			SpriteFont font = JKContentManager.Font.MenuFont;
			string line = LanguageManager.LEGEND_HAS_IT;
			// The whole string is measured once, and its height is shared evenly between the split
			// lines below.
			Vector2 full_size = font.MeasureString(line);

			string[] lines = new string[]{ line };
			// The text is split only on '\n'; text without one stays a single line.
			if(line.Contains("\n"))
				lines = line.Split(new char[]{ '\n' });

			// The block starts half its height above the screen centre and steps down one line
			// share at a time: a 60-pixel, three-line text places lines at centre -30, -10 and
			// +10.
			Vector2 offset = new Vector2(0.0f, -full_size.Y / 2.0f);
			Vector2 anchor = new Vector2(0.5f, 0.0f);
			foreach(string s in lines)
			{
				hasit.AddChild(new SpawnTextNode(s, JumpGame.GAME_RECT.Center.ToVector2() + offset, anchor, m_time_sections, Color.White, font));
				offset.Y += full_size.Y / lines.Length;
			}

			return hasit;
		}

		void OnDone()
		{
			// Destroy follytitle
			FollyPlayer follytitle = EntityManager.instance.Find<FollyPlayer>();
			if(follytitle != null)
				follytitle.Destroy();
		}

		protected override BTresult MyRun(TickData p_data)
		{
			// OnDone runs only on the tick that reports Success.
			BTresult result = m_btmanager.Run(p_data.delta_time);
			if(result == BTresult.Success)
				OnDone();

			return result;
		}

		public void Draw()
		{
			DrawBG();

			ReDrawEntities();
		}

		void DrawBG()
		{
			// The overlay is opaque black before the fade starts, follows the fade's alpha while
			// it runs, and is fully transparent during the final pause.
			float alpha = m_fade.IsRunning() ? m_fade.Alpha : 1.0f;
			if(m_end_pause.IsRunning())
				alpha = 0;

			Color c = new Color(0, 0, 0, alpha);
			Game1.spriteBatch.Draw(JKContentManager.Pixel.texture, JumpGame.GAME_RECT, c);
		}

		void ReDrawEntities()
		{
			// These entities are drawn a second time after the overlay, so the logo and legend
			// text stay visible above the black fill.
			LogoEntity legend_logo = EntityManager.instance.Find<LogoEntity>();
			FadeTextEntity[] hasit_texts = EntityManager.instance.FindAll<FadeTextEntity>();

			if(legend_logo != null)
				legend_logo.Draw();
			if(hasit_texts != null)
			{
				foreach(FadeTextEntity t in hasit_texts)
				{
					if(t != null)
						t.Draw();
				}
			}
		}
	}
}
