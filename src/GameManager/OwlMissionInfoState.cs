/*
 * Shows a mission message. Each new run stops the music and builds a tree that pauses 1.5 seconds,
 * plays a sound effect and opens a menu with red description text and an OK button. After OK, the
 * tree stops that sound and broadcasts the message that makes the menu entity destroy itself. Draw
 * renders the menu and, only while the menu is the running step, an image centred near the top.
 */
using BehaviorTree;
using EntityComponent;
using EntityComponent.BT;
using LanguageJK;
using JumpKing.GameManager.TitleScreen;
using JumpKing.MiscEntities;
using JumpKing.MiscEntities.Raven;
using JumpKing.MiscEntities.WorldItems;
using JumpKing.MiscEntities.WorldItems.Inventory;
using JumpKing.Player;
using JumpKing.Player.Skins;
using JumpKing.PauseMenu;
using JumpKing.PauseMenu.BT;
using JumpKing.SaveThread;
using JumpKing.SaveThread.SaveComponents;
using JumpKing.Util;
using JumpKing.Util.BroadcastBT;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace JumpKing.GameManager
{
	class OwlMissionInfoState : IBTnode, JumpKing.Util.IDrawable
	{
		BTmanager m_btmanager;

		FadeNode m_fade;
		PauseNode m_end_pause;

		MenuFactory m_menu_factory;
		/// <summary>
		/// The exit tree and the final broadcast both use this string, so they must stay identical.
		/// </summary>
		const string KILL_OWL_MISSION = "KILL_OWL_MISSION 32901209";
		MenuSelector main_menu;

		public OwlMissionInfoState()
		{
		}

		protected override void OnNewRun()
		{
			m_btmanager = MakeBT();
			
			MusicManager.Stop();
		}
		BTmanager MakeBT()
		{
			BTsequencor main = new BTsequencor();

			main.AddChild(new PauseNode(1.5f));
			main.AddChild(new PlaySFX(JKContentManager.Audio.NewLocation));
			main.AddChild(CreateMenu());
			main.AddChild(new StopSFX(JKContentManager.Audio.NewLocation));
			main.AddChild(new BroadcastNode(KILL_OWL_MISSION));

			return new BTmanager(main);
		}

		IBTnode CreateMenu()
		{
			Entity menu_entity = new Entity();

			// Exit code
			BTsequencor exit = new BTsequencor();
			exit.AddChild(new RecieverWaitNode(KILL_OWL_MISSION));
			exit.AddChild(new SuicideNode(menu_entity));

			menu_entity.AddComponents(
				new BlackBoardComp(),
				new BehaviorTreeComp(exit)
				);

			m_menu_factory = new MenuFactory(menu_entity);
			m_menu_factory.OnAfterAddComponents();

			GuiFormat format = PauseManager.GUI_FORMAT;
			format.anchor.X = 0.5f;
			// The menu is centred horizontally and its bounds are moved 160 pixels down; the
			// vertical anchor is left unchanged.
			format.anchor_bounds.Y += 160;


			main_menu = new MenuSelector(format);
			main_menu.AllowEscape = false;
			m_menu_factory.AddDrawable(main_menu);

			// OK marks this menu as succeeded, so the sequence goes on to stop the sound and
			// broadcast the kill message.
			IBTnode ok_success = new SetMenuResult(main_menu, BTresult.Success);
			
			foreach(TextInfo info in TextInfo.CreateFittedInfo(format, language.OWL_MISSION_INFO_DESC, Color.Red))
			{
				main_menu.AddChild(info);
			}

			main_menu.AddChild(new TextButton(language.NBPDECISIONSTATE_OK, ok_success));
			
			main_menu.Initialize(true);

			return main_menu;
		}

		protected override BTresult MyRun(TickData p_data)
		{
			BTresult result = m_btmanager.Run(p_data.delta_time);
			if(result == BTresult.Success)
				OnDone();

			return result;
		}

		void OnDone()
		{
		}

		public void Draw()
		{
			m_menu_factory.Draw(m_btmanager);

			// The image is drawn only while the menu is running on the current tick, not during
			// the opening pause or after OK.
			if(main_menu.IsRunningAccurate(m_btmanager.GetTick()))
				JKContentManager.GUI.OwlMissionInfo.Draw(new Point(JumpGame.GAME_RECT.Width / 2, 24), SpriteEffects.None);
		}
	}
}
