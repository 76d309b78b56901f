/*
 * Pickup logic for a world item. Each update it tests the player's body hitbox against its
 * rectangle. On contact it destroys the entity, adds one of the item to the inventory, turns on
 * any matching skin, removes the item from the save's world-item list, and can play a sound.
 */
using JumpKing.Player;
using JumpKing.MiscEntities.WorldItems.Inventory;
using static JumpKing.JKContentManager;

namespace JumpKing.MiscEntities.WorldItems
{
    class WorldItemComp : EntityComponent.Component
    {
        WorldItemState m_state;
        /// <summary>
        /// Public so that WorldItemFactory can replace it after construction.
        /// </summary>
        public Microsoft.Xna.Framework.Rectangle m_hitbox;
        bool gave_item;
        bool m_sfx = true;

        public WorldItemComp(WorldItemState p_state, Microsoft.Xna.Framework.Rectangle p_hitbox)
        {
            m_state = p_state;
            m_hitbox = p_hitbox;
        }

        public bool DoSfx
        {
            get
            {
                return m_sfx;
            }
            set
            {
                m_sfx = value;
            }
        }

        protected override void Update(float p_delta)
        {
            PlayerEntity player = EntityComponent.EntityManager.instance.Find<PlayerEntity>();
            if (player == null)
                return;

            if (player.GetComponent<BodyComp>().GetHitbox().Intersects(m_hitbox))
            {
                OnPickup();
                // The component is disabled after pickup, and gave_item also makes any second
                // OnPickup call return early.
                Enabled = false;
            }
        }

        private void OnPickup()
        {
            if (gave_item)
                return;

            gameObject.Destroy();
            gave_item = true;
            InventoryManager.AddItem(m_state.item);

            // Any exception from the skin calls is swallowed, so the save removal and the sound
            // still happen.
            try
            {
                Player.Skins.SkinManager.SetSkinEnabled(m_state.item, true);
            }
            catch{}


            SaveThread.SaveLube.RemoveWorldItem(m_state);

            try
            {
                Player.Skins.SkinManager.EnableSkin(m_state.item);
            }
            catch{}

            if (DoSfx)
                Audio.Menu.CursorMove.Play();
        }
    }
}
