/*
 * Runs the crown decision. The tree first checks whether the player owns the Crown item or wears
 * the CrownNBP skin. If neither holds, the state succeeds without showing a menu; otherwise it
 * shows a menu built for the current skin. Once the main branch succeeds, a broadcast makes the
 * menu entity's own exit tree destroy it. The static helpers move the player to a fixed saved
 * position, refresh the FollyPlayer from the save after a timer and change the white raven's home
 * screen.
 */
using BehaviorTree;
using EntityComponent;
using EntityComponent.BT;
using LanguageJK;
using Microsoft.Xna.Framework;
using JumpKing.MiscEntities;
using JumpKing.GameManager.TitleScreen;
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
using Microsoft.Xna.Framework.Graphics;
using System;

namespace JumpKing.GameManager
{
	class NBPDecisionState : IBTnode, JumpKing.Util.IDrawable
	{
		public static void MoveWhiteBird()
		{
			// The raven state is read, changed and then written back with SetState.
			RavenState state = RavenSaves.GetState(RavenSaves.WHITE_RAVEN_NAME);
			state.home_screen = 17;
			RavenSaves.SetState(RavenSaves.WHITE_RAVEN_NAME, state);
		}
		public class MoveWhiteBirdNode : IBTnode
		{
			protected override BTresult MyRun(TickData p_data)
			{
				MoveWhiteBird();
				return BTresult.Success;
			}
		}
		public static void TeleportToImpRoom()
		{
			// (180, 296) minus (9, 26) gives (171, 270), and the vertical offset below moves it to
			// (171, -15570).
			Vector2 target_position = new Vector2(180, 296);
			target_position -= new Vector2(9, 26);

			// Move player
			SaveState original = SaveLube.PlayerPosition;
			// The saved state is made to face direction -1 and stand on the ground before it is
			// stored back.
			original.direction = -1;
			original.is_on_ground = true;
			original.position = target_position + new Vector2(0, -15840);

			SaveLube.PlayerPosition = original;

			// Move camera
			Camera.UpdateCamera(original.position.ToPoint());
			
			// The FollyPlayer is updated through a one-millisecond timer callback instead of
			// inside this call.
			JumpGame.callbackManager.CreateTimer(TimeSpan.FromMilliseconds(1), MoveFollyToPlayerPosition);
			
			MoveWhiteBird();
		}

		static void MoveFollyToPlayerPosition()
		{
			TitleScreen.FollyPlayer follytitle = EntityManager.instance.Find<TitleScreen.FollyPlayer>();
			// Nothing happens when no FollyPlayer entity exists.
			if(follytitle != null) 
			follytitle.ApplySave(SaveLube.PlayerPosition);
		}

		class TeleportNoSacrifice : IBTnode
		{
			protected override BTresult MyRun(TickData p_data)
			{
				TeleportToImpRoom();
				return BTresult.Success;
			}
		}

		FadeTextEntity.TimeSections m_time_sections = new FadeTextEntity.TimeSections()
		{
			fade_in_time = 1.0f,
			fade_out_time = 1.0f,
			stay_time = 3.0f
		};

		BTmanager m_btmanager;
		const string BROADCAST_MENU_KILL_NBPD = "BROADCAST_MENU_KILL_NBPD";

		SaveState m_save;

		FadeNode m_fade;
		PauseNode m_end_pause;

		MenuFactory m_menu_factory;

		public NBPDecisionState()
		{
		}

		protected override void OnNewRun()
		{
			m_btmanager = MakeBT();
		}
		BTmanager MakeBT()
		{
			BTselector main = new BTselector();
			
			BTselector has_not_crowns = new BTselector();
			// This inner selector succeeds if either check passes. Inverted, main's first child
			// succeeds only when the player has neither, which ends the selector before the menu
			// is reached.
			has_not_crowns.AddChild(new BTOwnsItem(Items.Crown));
			has_not_crowns.AddChild(new IsWearingSkin(Items.CrownNBP));
			main.AddChild(new BTinvertor(has_not_crowns));
			main.AddChild(CreateMenu());

			BTsequencor try_close = new BTsequencor();
			try_close.AddChild(main);
			// This runs only when main succeeds. The menu entity's exit tree receives the
			// broadcast and destroys the entity.
			try_close.AddChild(new BroadcastNode(BROADCAST_MENU_KILL_NBPD));

			return new BTmanager(try_close);
		}

		IBTnode CreateMenu()
		{
			Entity menu_entity = new Entity();

			// Exit code
			BTsequencor exit = new BTsequencor();
			// The entity waits for the same message that MakeBT broadcasts, and then destroys
			// itself.
			exit.AddChild(new RecieverWaitNode(BROADCAST_MENU_KILL_NBPD));
			exit.AddChild(new SuicideNode(menu_entity));

			menu_entity.AddComponents(
				new BlackBoardComp(),
				new BehaviorTreeComp(exit)
				);

			m_menu_factory = new MenuFactory(menu_entity);
			// This is called after the components are added to the entity.
			m_menu_factory.OnAfterAddComponents();

			GuiFormat format = PauseManager.GUI_FORMAT;
			format.anchor.X = 0.5f;
			format.anchor.Y = 0.5f;

			MenuSelector menu = new MenuSelector(format);
			menu.AllowEscape = false;
			m_menu_factory.AddDrawable(menu);

			// One shared node serves the sacrifice, remain and magic-crown paths; it marks the top
			// menu as succeeded, which completes main.
			IBTnode menu_success = new SetMenuResult(menu, BTresult.Success);
			
			BTsequencor sacrifice = new BTsequencor();
			sacrifice.AddChild(new OnSacrificeNode());
			sacrifice.AddChild(menu_success);

			BTsequencor stay = new BTsequencor();
			stay.AddChild(new OnRemainKingNode());
			stay.AddChild(menu_success);

			// Sacrifice confirmation screen
			GuiFormat confirm_with_cost_format = format;
			
			MenuSelector confirm_with_cost_menu = new MenuSelector(confirm_with_cost_format);
			confirm_with_cost_menu.AllowEscape = false;
			
			// Each returned text piece is added in red above the Yes and No buttons.
			foreach(TextInfo info in TextInfo.CreateFittedInfo(confirm_with_cost_format, language.NBPDECISIONSTATE_FORFEIT_CROWN, Color.Red))
			{
				confirm_with_cost_menu.AddChild(info);
			}
			
			confirm_with_cost_menu.AddChild(new TextButton(language.MENUFACTORY_YES, sacrifice));
			// No goes back to the previous menu without running the sacrifice.
			confirm_with_cost_menu.AddChild(new TextButton(language.MENUFACTORY_NO, new MenuSelectorBack(confirm_with_cost_menu)));
			
			m_menu_factory.AddDrawable(confirm_with_cost_menu);
			confirm_with_cost_menu.Initialize(true);

			// Stay screen
			GuiFormat confirm_remain_format = format;

			MenuSelector confirm_remain_king_menu= new MenuSelector(confirm_remain_format);
			confirm_remain_king_menu.AllowEscape = false;

			foreach(TextInfo info in TextInfo.CreateFittedInfo(confirm_remain_format, language.NBPDECISIONSTATE_KEEP_CROWN_FIND_OWN_WAY, Color.Red))
			{
				confirm_remain_king_menu.AddChild(info);
			}

			confirm_remain_king_menu.AddChild(new TextButton(language.MENUFACTORY_YES, stay));
			confirm_remain_king_menu.AddChild(new TextButton(language.MENUFACTORY_NO, new MenuSelectorBack(confirm_remain_king_menu)));

			m_menu_factory.AddDrawable(confirm_remain_king_menu);
			confirm_remain_king_menu.Initialize(true);
			
			// Add options
			if(Player.Skins.SkinManager.IsWearingSkin(Items.CrownNBP))
			{
				BTsequencor cheating_magic_item = new BTsequencor();
				cheating_magic_item.AddChild(new TeleportNoSacrifice());
				cheating_magic_item.AddChild(menu_success);

				menu.AddChild(new TextInfo(language.NBPDECISIONSTATE_MAGIC_CROWN_ACTIVATED, Color.Gray));
				// With the CrownNBP skin, OK teleports the player without removing any item.
				menu.AddChild(new TextButton(language.NBPDECISIONSTATE_OK, cheating_magic_item));
			}
			else
			{
				menu.AddChild(new TextButton(language.NBPDECISIONSTATE_SACRIFICE_CROWN, confirm_with_cost_menu));
				menu.AddChild(new TextButton(language.NBPDECISIONSTATE_REMAIN_A_KING, confirm_remain_king_menu));
			}

			menu.Initialize(true);
			return menu;
		}

		void OnDone()
		{
		}

		protected override BTresult MyRun(TickData p_data)
		{
			BTresult result = m_btmanager.Run(p_data.delta_time);
			if(result == BTresult.Success)
				OnDone();

			return result;
		}

		public void Draw()
		{
			// m_menu_factory exists once OnNewRun has run, because MakeBT always calls CreateMenu.
			m_menu_factory.Draw(m_btmanager);
		}

		// Crown flow
		
		class OnSacrificeNode : IBTnode
		{
			protected override BTresult MyRun(TickData p_data)
			{
				OnSacrifice();
				return BTresult.Success;
			}

			public static void OnSacrifice()
			{
				// The sacrifice teleports the player first, then removes the Crown item and
				// disables the Crown skin.
				TeleportToImpRoom();
				InventoryManager.RemoveItem(Items.Crown);
				Player.Skins.SkinManager.DisableSkin(Items.Crown);
			}
		}

		class OnRemainKingNode : IBTnode
		{
			protected override BTresult MyRun(TickData p_data)
			{
				// Remaining a king changes nothing; the node only succeeds so that the menu result
				// can be set.
				return BTresult.Success;
			}

			public static void OnRemainKing()
			{
			}
		}
	}
}
