/*
 * Keeps the player's worn skins in step with the king sprite layers and the saved equip options.
 * SetSettings must supply the Skin definitions before any enabling, and AddSkinSprite registers an
 * item's sprite layer. Enabling removes applied skins that share a layer with the new one, then
 * rebuilds every sprite layer in a fixed order. Enable and disable both record the choice in
 * ItemEquipOptions.
 */
using JumpKing.JKMemory;
using JumpKing.MiscEntities.WorldItems;
using JumpKing.MiscEntities.WorldItems.Inventory;
using JumpKing.SaveThread;
using System;
using System.Collections.Generic;

namespace JumpKing.Player.Skins
{
    [Serializable]
    public struct SkinSettings
    {
        public Skin[] skins;

        public Skin GetSkin(Items p_item)
        {
            foreach (Skin skin in skins)
            {
                if (skin.item == p_item) return skin;
            }
            // Reached only when no skin in the list matches the item.
            throw new NotImplementedException();
        }

    }

    internal static class SkinManager
    {
        static List<Skin> m_applied_skins = new List<Skin>();

        private static Dictionary<Items, KingSprites> m_king_sprites = new Dictionary<Items, KingSprites>();


        private static SkinSettings m_settings;


        private static void _AddSkin(Skin p_skin)
        {
            // Every skin must first have its sprite registered through AddSkinSprite, or this
            // throws.
            if (!m_king_sprites.ContainsKey(p_skin.item)) throw new KeyNotFoundException();

            // remove old layers
            foreach (Skin skin in m_applied_skins)
            {
                // All applied layers are stripped before the new skin joins the list, so the
                // rebuild below adds each layer exactly once.
                JKContentManager.PlayerSprites.RemoveLayer(m_king_sprites[skin.item]);
            }

            // besto order
            SkinLayer[] layer_order = new SkinLayer[]
            {
                SkinLayer.Cape,
                SkinLayer.Boots,
                SkinLayer.Shirt,
                SkinLayer.SnakeRing,
                SkinLayer.Hat
            };

            m_applied_skins.Add(p_skin);

            // add new layers in besto order
            foreach (SkinLayer layer in layer_order)
            {
                // Each applied skin is placed by its first layer only. The rebuild therefore
                // follows Cape, Boots, Shirt, SnakeRing, Hat, whatever order the skins were
                // enabled in.
                foreach (Skin skin in m_applied_skins)
                {
                    if (skin.layers[0] == layer) JKContentManager.PlayerSprites.AddLayer(m_king_sprites[skin.item]);
                }
            }

            SaveThread.SaveComponents.ItemEquipOptions.EnableItem(p_skin.item);
        }

        private static void _RemoveSkin(Skin p_skin)
        {
            if (!m_king_sprites.ContainsKey(p_skin.item)) throw new KeyNotFoundException();

            m_applied_skins.Remove(p_skin);

            JKContentManager.PlayerSprites.RemoveLayer(m_king_sprites[p_skin.item]);

            SaveThread.SaveComponents.ItemEquipOptions.DisableItem(p_skin.item);
        }

        public static void AddSkinSprite(Items p_item, KingSprites p_kinglayer)
        {
            // Dictionary.Add throws if the item already has a sprite, so each item can be
            // registered only once.
            m_king_sprites.Add(p_item, p_kinglayer);

            // if we own the item, and its selected as an active item, apply it
            if (InventoryManager.HasItem(p_item))
            {
                GeneralSettings settings = SaveLube.generalSettings;

                if (settings.item_options.Save.IsEnabled(p_item))
                {
                    EnableSkin(p_item);
                }
            }
        }

        public static void SetSettings(SkinSettings p_settings)
        {
            m_settings = p_settings;
        }

        public static void SetSkinEnabled(Items p_item, bool p_enabled)
        {
            if (p_enabled) EnableSkin(p_item);
            else DisableSkin(p_item);
        }

        public static void EnableSkin(Items p_item)
        {
            Skin skin = m_settings.GetSkin(p_item);
            // Removing every applied skin that shares one of these layers, including an earlier
            // copy of this same skin, leaves one skin per layer after _AddSkin.
            foreach (var layer in skin.layers)
            {
                RemoveLayer(layer);
            }
            _AddSkin(skin);
        }

        public static void DisableSkin(Items p_item)
        {
            // Scans from the end and removes only the most recently added skin for the item.
            for (int i = m_applied_skins.Count - 1; i >= 0; i--)
            {
                if (m_applied_skins[i].item == p_item)
                {
                    _RemoveSkin(m_applied_skins[i]);
                    break;
                }
            }
        }

        private static void RemoveLayer(SkinLayer p_layer)
        {
            // Walking backwards keeps the indices of unvisited entries valid when _RemoveSkin
            // shrinks the list. The break only stops checking the removed skin's remaining layers.
            for (int i = m_applied_skins.Count-1; i >= 0; i--)
            {
                foreach (SkinLayer layer in m_applied_skins[i].layers)
                {
                    if (layer == p_layer)
                    {
                        _RemoveSkin(m_applied_skins[i]);
                        break;
                    }
                }
            }
        }

        public static bool IsWearingSkin(Items p_item)
        {
            foreach (var skin in m_applied_skins)
            {
                if (skin.item == p_item) return true;
            }
            return false;
        }

        public static bool IsSkin(Items p_item)
        {
            // True when a sprite layer is registered for the item, whether or not it is worn.
            foreach (var item in m_king_sprites)
            {
                if (item.Key == p_item) return true;
            }
            return false;
        }

    }
}
