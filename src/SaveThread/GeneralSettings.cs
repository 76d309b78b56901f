/*
 * Stores general player options in an unencrypted permanent file: the timer toggle and the item
 * equip options, whose cushion GetDefault initializes so a fresh file starts with usable options.
 */
using JumpKing.SaveThread.SaveComponents;
using System;

namespace JumpKing.SaveThread
{
    [Serializable]
    public struct GeneralSettings : ISaveable<GeneralSettings>
    {
        public bool gui_use_timer;
        public SaveCompCushion<ItemEquipOptions> item_options;

        public GeneralSettings GetDefault()
        {
            GeneralSettings t = new GeneralSettings()
            {
                gui_use_timer = false
            };
            t.item_options.Initialize();
            return t;
        }
    }
}
