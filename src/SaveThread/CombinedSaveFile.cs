/*
 * Holds the in-memory state of one playthrough as a single serializable struct: per-name old man
 * states, keyed merchant and raven saves inside cushion wrappers, location text state, the player
 * position, world items, screen events and full-run data. ConvertLegacy moves values from the
 * older single merchant and raven fields into the keyed collections and pushes legacy inventory
 * and item-option data through SaveLube. Because this is a value type, edits only stick when they
 * are made on the stored variable itself. For the same reason, lookups and writes here copy an
 * element, change it and write it back.
 */
using JumpKing.MiscEntities.Merchant;
using JumpKing.MiscEntities.OldMan;
using JumpKing.MiscEntities.Raven;
using JumpKing.MiscEntities.WorldItems.Inventory;
using JumpKing.MiscSystems.LocationText;
using JumpKing.MiscSystems.ScreenEvents;
using JumpKing.SaveThread.SaveComponents;
using System.Collections.Generic;

namespace JumpKing.SaveThread
{
    [System.Serializable]
    public struct CombinedSaveFile : ISaveable<CombinedSaveFile>
    {
        [System.Serializable]
        public struct OldManPair
        {
            public string name;
            public OldManState state;
        }

        public MerchantState merchant;

        public RavenState raven;

        public List<OldManPair> old_men;

        public LocationState location_state;

        public SaveState player_position;

        public SaveCompCushion<WorldItemsSave> world_items;

        public SaveCompCushion<MerchantSaves> merchant_states;

        public SaveCompCushion<ScreenEventSave> screen_events;

        public SaveCompCushion<RavenSaves> raven_states;

        public SaveCompCushion<FullRunSave> full_run;

        /// <summary>
        /// A merchant that has been introduced, or a raven whose home_screen is non-zero, is
        /// treated as legacy data. After the copy the old field is reset to its default, so running
        /// this again on the same save does not convert it twice.
        /// </summary>
        public void ConvertLegacy()
        {
            if (merchant.has_introduced)
            {
                MerchantSaves merchant_states = this.merchant_states.Save;
                merchant_states.SetMerchant("merchant", merchant);
                this.merchant = new MerchantState().GetDefault();
            }
            if (raven.home_screen != 0)
            {
                RavenSaves raven_states = this.raven_states.Save;
                raven_states._SetState("raven", raven);
                raven = new RavenState().GetDefault();
            }
            // Inventory and general settings live in separate permanent files; each is read
            // through SaveLube, converted by reference and assigned back, and that setter writes
            // the file.
            var inventory = SaveLube.inventory;
            Inventory.TryLoadLegacy(ref inventory);
            SaveLube.inventory = inventory;
            var general = SaveLube.generalSettings;
            var item_nodes = general.item_options.Save;
            ItemEquipOptions.TryLoadLegacy(ref item_nodes);
            general.item_options.Save = item_nodes;
            SaveLube.generalSettings = general;
        }

        /// <summary>
        /// Works on p_save, not on this, so GetDefault can prepare its local t before returning it.
        /// </summary>
        private void InitializeCushions(ref CombinedSaveFile p_save)
        {
            p_save.world_items.Initialize();
            p_save.merchant_states.Initialize();
            p_save.screen_events.Initialize();
            p_save.raven_states.Initialize();
            p_save.full_run.Initialize();
        }


        public CombinedSaveFile GetDefault()
        {
            CombinedSaveFile t = new CombinedSaveFile()
            {
                merchant = new MerchantState().GetDefault(),
                raven = raven.GetDefault(),
                old_men = new List<OldManPair>(),
                location_state = new LocationState().GetDefault(),
                player_position = SaveState.GetDefault(),
            };
            InitializeCushions(ref t);
            return t;
        }

        /// <summary>
        /// Linear search by name. An unknown name yields a fresh default state carrying that name,
        /// but nothing is added to old_men until SetOldMan is called.
        /// </summary>
        public OldManState GetOldMan(string p_name)
        {
            foreach (var pair in old_men)
            {
                if (pair.name == p_name)
                {
                    return pair.state;
                }
            }
            var t = new OldManState().GetDefault();
            t.name = p_name;
            return t;
        }

        public void SetOldMan(string p_name, OldManState p_state)
        {
            for (int i = 0; i < old_men.Count; ++i)
            {
                var pair = old_men[i];
                if (pair.name == p_name)
                {
                    // OldManPair is a struct, so the list hands back a copy; storing it back at
                    // index i is what updates the list.
                    pair.state = p_state;
                    old_men[i] = pair;
                    return;
                }
            }
            // No entry with this name yet, so a new pair is appended; names therefore stay unique
            // within old_men.
            old_men.Add(new OldManPair()
            {
                name = p_name,
                state = p_state
            });
        }
        public void SetMerchant(string p_name, MerchantState p_state)
        {
            merchant_states.Save.SetMerchant(p_name, p_state);
        }

        public MerchantState GetMerchant(string p_name)
        { 
            return merchant_states.Save.GetMerchant(p_name);
        }
    }
}
