/*
 * Shows a small location name near the bottom-left corner of the game screen. Constructing it
 * destroys any notice still alive from an earlier call and creates a FadeTextEntity that fades in,
 * stays and fades out. It places that text in the foreground and then destroys the constructing
 * entity at once.
 */
using JumpKing.GameManager;
using JumpKing.PauseMenu;
using JumpKing.Util;
using JumpKing.Util.DrawBT;
using JumpKing.Util.Tags;
using EntityComponent;
using EntityComponent.BT;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using BehaviorTree;

namespace JumpKing.MiscSystems.LocationText
{
    class LocationNotification : ISpriteEntity, IForeground
    {
        static FadeTextEntity _location_notification;

        SpriteFont m_font;
        string m_name;
        TextStyle m_style;
        GuiFrame m_frame;

        const int MARGIN = 8;

        public LocationNotification(string p_name)
        {
            // Only one notice from this class lives at a time; a new name replaces one still
            // fading.
            if (_location_notification != null && _location_notification.IsAlive)
            {
                _location_notification.Destroy();
            }

            // x becomes MARGIN and y stays at the full screen height, putting the text on the
            // bottom edge 8 pixels in from the left.
            Vector2 pos = JumpGame.GAME_RECT.Size.ToVector2();
            pos.X = MARGIN;
            _location_notification = new FadeTextEntity(
                    p_name,
                    pos,
                    new Vector2(0, 1),
                    new FadeTextEntity.TimeSections
                    {
                        fade_in_time = 1f,
                        stay_time = 2f,
                        fade_out_time = 3f,
                    },
                    JKContentManager.Font.MenuFontSmall,
                    JKContentManager.Font.MenuConfig.easy_on_the_eyes
            );

            _location_notification.EnableForeground(true);

            Destroy();
        }

        private BehaviorTreeComp MakeBT()
        {
            var root = new BTsequencor();

            const int MOVESPEED = 8;
            Vector2 movevec = new Vector2(0, 32);
            // The total offset (0, 32) is split into eight parts of (0, 4). After a pause of 3 the
            // negated parts are used, and finally the entity is destroyed.
            root.AddChild(new MoveNode(this, MOVESPEED, movevec / MOVESPEED));
            root.AddChild(new PauseNode(3));
            root.AddChild(new MoveNode(this, MOVESPEED, -movevec / MOVESPEED));

            root.AddChild(new SuicideNode(this));
            return new BehaviorTreeComp(root);
        }

        #region foreground skip
        const int PADDING_X = 16;
        const int PADDING_Y = 8;

        public void ForegroundDraw()
        {
            if (PauseManager.instance.IsPaused)
                return;

            // The frame is centered vertically on Position, then the text is drawn inset by the
            // padding.
            Rectangle size = m_frame.GetBounds();
            Point pos = Position.ToPoint();
            pos.Y -= size.Height / 2;
            size.Location = pos;
            m_frame.SetBounds(size);
            m_frame.Draw();

            TextHelper.DrawStyleString(m_font, m_name, Position + new Vector2(PADDING_X, PADDING_Y),
                    new Vector2(0, 1), m_style);
        }
        #endregion
    }
}
