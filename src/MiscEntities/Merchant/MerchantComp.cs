/*
 * Holds a merchant's saved state and carries out the sale. On construction it loads the state by
 * the settings name. If no price is fixed yet, shown by a negative required_gold, it sets the
 * price once from the player's current currency count plus the configured increase and base price,
 * then saves. Introduction and sale update the state and save straight away. A sale also grants
 * the item, removes the currency and registers achievements. Dialogue quotes come from a
 * MerchantLineManager built from the same settings.
 */
using EntityComponent;
using JumpKing.MiscEntities.OldMan;
using JumpKing.MiscEntities.WorldItems.Entities;
using JumpKing.MiscEntities.WorldItems.Inventory;
using JumpKing.MiscSystems.Achievements;
using JumpKing.Player.Skins;
using JumpKing.SaveThread;

namespace JumpKing.MiscEntities.Merchant
{
    class MerchantComp : Component
    {
        private MerchantState m_state;
        private MerchantLineManager m_loop_lines;

        private MerchantSettings m_settings;

        public MerchantComp(MerchantSettings p_settings)
        {
            m_settings = p_settings;
            m_loop_lines = new MerchantLineManager(p_settings);

            m_state = SaveLube.LoadMerchant(p_settings.settings.name);

            if (m_state.required_gold < 0)
            {
                // Example: 40 coins held, increase 20 and base 10 give a price of 70; the saved
                // value is then reused on later loads.
                m_state.required_gold = InventoryManager.GetItemCount(p_settings.currency_type) + p_settings.price_increase + p_settings.base_price;
                Save();
            }
        }

        private void Save()
        {
            SaveLube.SaveMerchant(m_settings.settings.name, m_state);
        }

        public void OnIntroduction ()
        {
            m_state.has_introduced = true;
            Save();
        }

        public void OnSell ()
        {
            m_state.sold_shoes = true;
            Save();

            WorldItemEntityDisplay.RemoveAllItemsOfType(m_settings.sale_item);
            InventoryManager.AddItemOnce(m_settings.sale_item);

            if (SkinManager.IsSkin(m_settings.sale_item))
                SkinManager.EnableSkin(m_settings.sale_item);

            // The full price is removed after the item is granted, and the same required_gold is
            // then compared with the achievement thresholds below.
            InventoryManager.RemoveItems(m_settings.currency_type, m_state.required_gold);

            foreach (var achievement in m_settings.sale_achievements)
            {
                // Every achievement whose sell_amount is at or below the price paid registers, so
                // one sale can unlock several.
                if (m_state.required_gold >= achievement.sell_amount)
                    AchievementRegister.RegisterAchievement(achievement.code);
            }
        }

        public MerchantState GetState()
        {
            return m_state;
        }

        public OldManQuote GetNextSale ()
        {
            return m_loop_lines.GetNextSale();
        }

        public OldManQuote GetNextSold()
        {
            return m_loop_lines.GetNextSold();
        }

        public OldManQuote GetNextNoGold()
        {
            return m_loop_lines.GetNextNoGold();
        }

        public OldManQuote GetOnSaleQuote ()
        {
            return m_loop_lines.m_settings.sell_quote;
        }
    }
}
