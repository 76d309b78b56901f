/*
 * A gold ring pickup placed near a raven. Each update it checks the player's hitbox against its
 * own. On the first overlap it destroys itself, plays a sound, notifies RavenComp and adds one to
 * the saved gold count.
 */
using EntityComponent;
using JumpKing.Player;
using JumpKing.SaveThread;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace JumpKing.MiscEntities.Raven
{
    class GoldringEntity : Entity
    {
        Rectangle m_hitbox;
        Sprite m_sprite;
        Vector2 m_position;

        public GoldringEntity(Vector2 p_raven_center)
        {
            // Places the ring 8 pixels below and 5 pixels to the left of the given raven center.
            p_raven_center.Y += 8;
            p_raven_center.X -= 5;
            m_position = p_raven_center;

            m_sprite = JKContentManager.RavenSprites.GoldRing;

            // The hitbox takes the source size, then shifts so the sprite's anchor sits on the
            // position. For example, a 10-by-10 source with center (0.5, 0.5) at (100, 50) gives a
            // box starting at (95, 45).
            m_hitbox = m_sprite.source;
            m_hitbox.Location = p_raven_center.ToPoint();
            m_hitbox.X -= (int)(m_sprite.center.X * m_hitbox.Width);
            m_hitbox.Y -= (int)(m_sprite.center.Y * m_hitbox.Height);
        }

        bool gave_gold;
        protected override void Update(float p_delta)
        {
            PlayerEntity player = EntityManager.instance.Find<PlayerEntity>();

            if (player == null)
                return;

            if (player.GetComponent<BodyComp>().GetHitbox().Intersects(m_hitbox))
            {
                OnPickup();
            }
        }

        void OnPickup()
        {
            // gave_gold blocks a second reward if Update reaches this method again after Destroy.
            if (gave_gold) return;

            Destroy();
            gave_gold = true;
            JKContentManager.Audio.Menu.CursorMove.Play();
            RavenComp.instance.OnGoldPickup();
            // Reads the possessions, increments gold and assigns them back, so the SaveLube setter
            // receives the new count.
            var permas = SaveLube.permaPossessions;
            permas.gold++;
            SaveLube.permaPossessions = permas;
        }

        public override void Draw()
        {
            m_sprite.Draw(Camera.TransformVector2(m_position), SpriteEffects.None);
        }
    }
}
