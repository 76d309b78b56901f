/*
 * Tracks which perch a fleeing bird sits on. The state is loaded from RavenSaves under the
 * settings name and written back after every change. OnFlee advances that state, registers
 * achievements based on the texture name, and then calls UpdateTransform. UpdateTransform moves
 * and flips the sprite, destroys the entity once the state is done, and spawns the settings' item
 * a single time at the last perch. The owning entity must be an ISpriteEntity, because
 * sprite_entity casts gameObject to that type.
 */
using JumpKing.SaveThread.SaveComponents;
using JumpKing.Util.DrawBT;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using JumpKing.MiscSystems.Achievements;
using JumpKing.MiscEntities.WorldItems;

namespace JumpKing.MiscEntities.Raven
{
    class RavenComp : EntityComponent.Component
    {
        RavenState m_state;
        RavenSettings m_settings;
        RavenPosition[] m_positions;

        bool spawned_gold;

        const string RAVEN_TEXTURE = "raven";
        const string BUG_TEXTURE = "fly";
        
        public RavenPosition CurrentPosition
        {
            get
            {
                // The index home_screen is never allowed past the last position, because
                // GotoNextHomeScreen clamps it, so this lookup stays in range as long as positions
                // is not empty.
                return m_positions[m_state.home_screen];
            }
        }

        public RavenComp(RavenSettings p_settings)
        {
            m_settings = p_settings;
            m_positions = p_settings.positions;
            m_state = RavenSaves.GetState(p_settings.name);
        }

        protected override void Init()
        {
            UpdateTransform();
        }

        ISpriteEntity sprite_entity
        {
            get
            {
                return gameObject as ISpriteEntity;
            }
        }

        void UpdateTransform()
        {
            sprite_entity.Position = CurrentPosition.RealPosition.ToVector2();
            sprite_entity.SetSpriteEffects(CurrentPosition.look_direction == RavenPosition.Direction.Right ? SpriteEffects.None : SpriteEffects.FlipHorizontally);

            if (m_state.is_done)
                gameObject.Destroy();

            // At the last perch the item is spawned only once. The spawned_gold flag guards this
            // instance, and picked_up_gold is saved right away so later loads skip the spawn. With
            // 3 positions, home_screen 2 drops the item at the last perch's position offset by
            // (-5, 8).
            if (m_state.home_screen >= m_positions.Length - 1 && !m_state.picked_up_gold && !spawned_gold)
            {
                spawned_gold = true;
                Point p = m_positions[m_positions.Length - 1].RealPosition;
                WorldItemFactory.SpawnBasicItem(new WorldItemState()
                {
                    item = m_settings.item,
                    position = p + new Point(-5, 8),
                });


                m_state.picked_up_gold = true;
                SaveToFile();
            }
        }

        public void OnFlee()
        {
            // The new perch is saved before any achievement is registered and before
            // UpdateTransform can destroy the entity.
            m_state.GotoNextHomeScreen(m_positions);
            SaveToFile();

            // The raven achievement fires on arriving at the last perch. The bug achievement needs
            // is_done, which is set only by fleeing again from the last perch.
            if (m_state.home_screen == m_positions.Length - 1 && m_settings.texture == RAVEN_TEXTURE)
                AchievementRegister.RegisterAchievement(AchievementCode.CHASE_BIRD_PAST_SNOWSTORM);

            if (m_state.is_done && m_settings.texture == BUG_TEXTURE)
                AchievementRegister.RegisterAchievement(AchievementCode.CHASE_AWAY_BUG);

            UpdateTransform();
        }

        void SaveToFile()
        {
            JumpKing.SaveThread.SaveComponents.RavenSaves.SetState(m_settings.name, m_state);
        }

        public int GetFlyDirection()
        {
            if (m_state.home_screen >= m_positions.Length - 1)
                return -1;

            // Returns 1 when the next perch has a lower screen number than the current one, and -1
            // otherwise or at the last perch. IsFlyingDown reads a positive value as a downward
            // flight.
            if (CurrentPosition.screen > m_positions[m_state.home_screen + 1].screen)
                return 1;

            return -1;
        }
    }
}
