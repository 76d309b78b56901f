/*
 * Records, for each item, whether the player has chosen to equip it, stored in the general
 * settings. The static helpers copy SaveLube.generalSettings, change the item list through its
 * item_options cushion, and assign the settings back. The private instance methods insert a new
 * entry or update an existing one. An item with no entry counts as equipped, and TryLoadLegacy
 * carries the crown and shoes choices over from an older options file.
 */
using System;
using System.Collections.Generic;
using JumpKing.MiscEntities.WorldItems;
using JumpKing.Player.Possessions;

namespace JumpKing.SaveThread.SaveComponents
{
    [Serializable]
    public struct ItemEquipOptions : ISaveable<ItemEquipOptions>
    {
        [Serializable]
        public struct ItemOption
        {
            public Items item;
            public bool equipped;
        }

        public List<ItemOption> options;
        /// <summary>
        /// File name of the older options file that TryLoadLegacy reads.
        /// </summary>
        private const string _player_options = "_player_options.option";

        public static void SetItemEnabled(Items p_item, bool p_enabled)
        {
            if (p_enabled)
            {
                EnableItem(p_item);
            }
            else
            {
                DisableItem(p_item);
            }
        }

        public static void EnableItem(Items p_item)
        {
            GeneralSettings settings = SaveLube.generalSettings;
            settings.item_options.Save.Enable(p_item);
            // The settings were changed on a local copy, so they are assigned back to SaveLube.
            SaveLube.generalSettings = settings;
        }

        public static void DisableItem(Items p_item)
        {
            GeneralSettings settings = SaveLube.generalSettings;
            settings.item_options.Save.Disable(p_item);
            SaveLube.generalSettings = settings;
        }

        public static bool IsItemEnabled(Items p_item)
        {
            GeneralSettings settings = SaveLube.generalSettings;
            return settings.item_options.Save.IsEnabled(p_item);
        }

        private void Enable(Items p_item)
        {
            SetEnabled(p_item, true);
        }

        private void Disable(Items p_item)
        {
            SetEnabled(p_item, false);
        }

        public bool IsEnabled(Items p_item)
        {
            for (int i = 0; i < options.Count; i++)
            {
                if (options[i].item == p_item)
                {
                    return options[i].equipped;
                }
            }

            // An item that was never configured counts as enabled; for example, a fresh empty list
            // reports true for every item.
            return true;
        }

        private void SetEnabled(Items p_item, bool p_enabled)
        {
            for (int i = 0; i < options.Count; i++)
            {
                if (options[i].item == p_item)
                {
                    ItemOption option = options[i];
                    option.equipped = p_enabled;
                    // ItemOption is a struct, so the modified copy is stored back into the list.
                    options[i] = option;
                    return;
                }
            }

            // An entry is appended only when none exists for the item, which keeps one entry per
            // item.
            options.Add(new ItemOption{
                item = p_item,
                equipped = p_enabled
            });
        }

        public ItemEquipOptions GetDefault()
        {
            return new ItemEquipOptions
            {
                options = new List<ItemOption>()
            };
        }


        /// <summary>
        /// for GeneralSettings
        /// </summary>
        public static void TryLoadLegacy(ref ItemEquipOptions equip_options)
        {
            bool success;
            CostumeOptions old_options = SaveHelper.TryLoadLegacy<CostumeOptions>(
                SaveLube.PERMANENT_FOLDER, _player_options, out success, SaveLube.EncryptMode.Encrypt);

            // When success is false the list is left unchanged.
            if (success)
            {
                // Entries are appended without checking for existing ones. Lookups use the first
                // match, so call this before the list holds Crown or Shoes entries, or these new
                // entries are shadowed.
                equip_options.options.Add(new ItemOption
                {
                    item = Items.Crown,
                    equipped = old_options.use_crown
                });

                equip_options.options.Add(new ItemOption
                {
                    item = Items.Shoes,
                    equipped = old_options.use_shoes
                });
            }
        }

    }
}
