/*
 * Gathers every input device the game reads into one list of PadInstance wrappers and merges their
 * states into a single PadState: the keyboard, up to four XInput gamepad slots, and the joysticks
 * reported by SlimJoystickManager. The constructor publishes the instance statically, loads all
 * pads with any saved bindings, then builds the MenuController. Update has to run each frame
 * before the state getters are read. It pumps joystick events, rebuilds the legacy joystick
 * entries when devices change, updates every pad, and marks the pad that was pressed most recently
 * as main. KeyboardPad and LegacyPad turn raw keys and joystick buttons, axes and hats into the
 * integer button codes that bindings refer to.
 */
using JumpKing.Controller.Slim;
using JumpKing.SaveThread;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using System;
using System.Collections.Generic;
using System.Linq;

namespace JumpKing.Controller
{
    class ControllerManager
    {
        /// <summary>
        /// Points at the manager constructed most recently, and is overwritten if another one is
        /// built.
        /// </summary>
        public static ControllerManager instance;


        /// <summary>
        /// Holds every known pad, connected or not. The keyboard is added first and only LegacyPad
        /// entries are ever removed, so index 0 is always the keyboard pad.
        /// </summary>
        private List<PadInstance> m_pads = new List<PadInstance>();

        /// <summary>
        /// The pad that last had a press in Update. GetMain reads it and falls back to m_pads[0]
        /// when it is unset or no longer in the list.
        /// </summary>
        private PadInstance _current_main;

        /// <summary>
        /// LegacyPad reports an axis direction as pressed only when the axis magnitude is strictly
        /// greater than this: 0.3 counts, but exactly 0.25 does not.
        /// </summary>
        public const float DEAD_ZONE = 0.25f;



        public ControllerManager()
        {
            // Assigned before Load runs and before the MenuController is created, so instance is
            // already non-null while both of them run.
            ControllerManager.instance = this;
            Load();

            // Built after Load, so the pad list is already filled when MenuController receives
            // this manager.
            _menu_controller = new MenuController(this);
        }

        /// <summary>
        /// Returns a new list on each call, filtered on PadInstance.IsConnected. The XInput slots
        /// are always in m_pads, so this is where gamepads that are not plugged in drop out.
        /// </summary>
        public List<PadInstance> GetConnectedPads()
        {
            List<PadInstance> pads = new List<PadInstance>();

            foreach(var p in m_pads)
            {
                if (p.IsConnected)
                {
                    pads.Add(p);
                }
            }

            return pads;
        }

        private void Load()
        {
            // The joystick manager must be initialized before LoadSlimPads reads
            // SlimJoystickManager.instance.pads.
            SlimJoystickManager.Initialize();

            // The keyboard goes in first because GetMain uses index 0 as its fallback.
            this.AddPadinstance(new PadInstance(new KeyboardPad()));

            LoadXboxPads();

            LoadSlimPads();
        }

        private void LoadXboxPads()
        {
           
            // Adds one entry per player slot, up to the smaller of 4 and MonoGame's maximum,
            // whether or not a gamepad is plugged in.
            for (int i = 0; i < Math.Min(4, GamePad.MaximumGamePadCount); i++)
            {
                PadInstance pad = new PadInstance(new XboxPad((PlayerIndex)i));
                this.AddPadinstance(pad);
            }
        }

        private void AddPadinstance(PadInstance p_instance)
        {
            // Looks up a saved binding by the pad's save identifier: a fixed string for the
            // keyboard, the device instance GUID for joysticks. When nothing is stored, the
            // instance keeps the binding it was created with.
            var binding = SaveLube.LoadControllerBinding(p_instance.GetPad().GetSaveIdentifier());
            if (binding != null)
            {
                p_instance.SetBind(binding);
            }
            m_pads.Add(p_instance);
        }


        private void LoadSlimPads()
        {
            foreach (SlimPad p in SlimJoystickManager.instance.pads)
            {
                PadInstance pad = new PadInstance(new LegacyPad(p));

                this.AddPadinstance(pad);
            }
        }


        /// <summary>
        /// Replaces every LegacyPad entry with fresh ones from the joystick manager's current list.
        /// The loop runs backwards so RemoveAt does not shift entries that have not been visited
        /// yet. Each removed instance is invalidated first, and the new instances reload their
        /// saved bindings through AddPadinstance.
        /// </summary>
        private void RefreshSlimpads()
        {
            for (int i = m_pads.Count - 1; i >= 0; i--)
            {
                if (m_pads[i].GetPad() is LegacyPad)
                {
                    m_pads[i].Invalidate();
                    m_pads.RemoveAt(i);                    
                }
            }

            LoadSlimPads();
        }

        /// <summary>
        /// Drains every queued joystick event. A device change rebuilds the joystick entries, and
        /// any other event type throws.
        /// </summary>
        private void PollSlimEvents()
        {
            SlimEvent slim_event;
            while ((slim_event = SlimJoystickManager.instance.PollEvent()) != SlimEvent.None)
            {
                if (slim_event == SlimEvent.ConnectedDeviceChanged)
                {
                    RefreshSlimpads();
                    //we dont need to care if they connect, but nice to delete ALL the ones that DC'ed
                    for (int i = m_pads.Count - 1; i >= 0; i--)
                    {
                        var p = m_pads[i];
                        // The loop walks backwards so that removing an entry does not skip the
                        // next one. Only joystick entries that report themselves disconnected are
                        // dropped.
                        if (p.GetPad() is LegacyPad && !p.IsConnected)
                        {
                            m_pads.Remove(p);
                        }
                    }
                    continue;
                }
                throw new Exception("missing case");
            }
        }


        public PadInstance GetMain()
        {
            // Falls back to the keyboard pad at index 0 when no pad has been pressed yet, or when
            // the main pad was removed by a joystick refresh.
            if (_current_main == null || !m_pads.Contains(_current_main))
            {
                _current_main = m_pads[0];
            }

            return _current_main;
        }


        
        private MenuController _menu_controller;
        public MenuController MenuController
        {
            get
            {
                return this._menu_controller;
            }
        }

        public void Update()
        {
            // The order matters. Joystick events are handled before the pads update, so removed
            // joysticks are not polled. The MenuController runs last, after every pad has updated
            // this frame.
            SlimJoystickManager.instance.Update();

            PollSlimEvents();

            // Walks from the last pad to the first, so when several pads are pressed in the same
            // frame, the one with the lowest index is assigned last and wins. For example, with
            // the keyboard and a gamepad both pressed, the keyboard becomes main.
            for (int i = this.m_pads.Count - 1; i >= 0; i--)
            {
                var pad = this.m_pads[i];

                pad.Update();
                bool[] pressed = pad.GetPressed().ToArray();

                if (pressed.Contains(true))
                {
                    _current_main = pad;
                }
                
            }
            this.MenuController.Update();
        }

        /// <summary>
        /// Merges the held state of every pad in the list, connected or not, so input from any
        /// device reaches the game.
        /// </summary>
        public PadState GetPadState()
        {
            PadState[] states = new PadState[this.m_pads.Count];
            for (int i = 0; i < this.m_pads.Count; i++)
            {
                states[i] = this.m_pads[i].GetState();
            }
            

            return Combine(states);
        }

        /// <summary>
        /// Applies the same merge to GetPressed, the per-pad press state that Update also uses to
        /// pick the main pad.
        /// </summary>
        public PadState GetPressedPadState()
        {
            PadState[] states = new PadState[this.m_pads.Count];
            for (int i = 0; i < this.m_pads.Count; i++)
            {
                states[i] = this.m_pads[i].GetPressed();
            }

            return Combine(states);
        }

        /// <summary>
        /// Takes a logical OR of every field across the given states, so a flag is true if any pad
        /// has it. With no states, the result is a default PadState.
        /// </summary>
        private PadState Combine(params PadState[] states)
        {
            

            PadState result = new PadState();

            foreach(var p in states)
            {

                if (p.up) result.up = true;
                if (p.down) result.down = true;
                if (p.left) result.left = true;
                if (p.right) result.right = true;
                if (p.jump) result.jump = true;
                if (p.pause) result.pause = true;

                if (p.confirm) result.confirm = true;
                if (p.cancel) result.cancel = true;
            }

            return result;
        }

    }

    /// <summary>
    /// Keyboard adapter. Its button codes are Keys enum values cast to int, so bindings store key
    /// codes directly.
    /// </summary>
    class KeyboardPad : IPad
    {
        public string ButtonToString(int p_button)
        {
            return ((Keys)p_button).ToString();
        }

        public int[] GetPressedButtons()
        {
            KeyboardState ks = Keyboard.GetState();
            var keys = ks.GetPressedKeys();

            int[] result = new int[keys.Length];

            for (int i = 0; i < keys.Length; i++)
            {
                result[i] = (int)keys[i];
            }
            return result;
        }

        /// <summary>
        /// Space appears in both confirm and jump, so one key serves both menus and play.
        /// </summary>
        public PadBinding GetDefaultBind()
        {
            var binding = new PadBinding
            {
                up = new int[] { (int)Keys.Up },
                down = new int[] { (int)Keys.Down },
                left = new int[] { (int)Keys.Left },
                right = new int[] { (int)Keys.Right },
                cancel = new int[] { (int)Keys.Back },
                confirm = new int[] { (int)Keys.Space, (int)Keys.Enter },
                jump = new int[] { (int)Keys.Space },
                pause = new int[] { (int)Keys.Escape }
            };
            return binding;
        }

        public string GetSaveIdentifier()
        {            
            return "pc_keyboard_jump_king";
        }


        public string GetPrintName()
        {
            return LanguageJK.language.KEYBOARD_MENU_PROMPT;
        }

        /// <summary>
        /// The keyboard never reports a disconnect, so GetConnectedPads always includes it.
        /// </summary>
        public bool IsConnected()
        {
            return true;
        }
    }

    /// <summary>
    /// Wraps a SlimPad and flattens its buttons, axes and hats into one integer code space: plain
    /// buttons sit below 1000, axis directions start at 1000, and hat directions start at 10000.
    /// </summary>
    class LegacyPad : IPad
    {
        private SlimPad m_pad;
        public SlimPad Pad
        {
            get { return m_pad; }
        }

        public LegacyPad(SlimPad pad)
        {
            m_pad = pad;
        }


        //ibutton
        public string ButtonToString(int p_button)
        {
            // The hat range is tested first, because every hat code is also at least 1000.
            // Example: 10006 becomes 6, which gives hat 6 / 4 = 1 and direction 6 % 4 = 2, i.e.
            // Left.
            if (p_button >= DPAD_START_INDEX)
            {
                p_button -= DPAD_START_INDEX;
                int dpad_number = p_button / 4;
                return LanguageJK.Util.ParseString(LanguageJK.language.LEGACYPAD_POV_PROMPT, dpad_number, ((DpadDirections)(p_button % 4)).ToString());
            }
            if (p_button >= AXIS_START_INDEX)
            {
                p_button -= AXIS_START_INDEX;
                return ((AxisButtons)p_button).ToString();
            }
            return LanguageJK.Util.ParseString(LanguageJK.language.LEGACYPAD_BUTTON_PROMPT, p_button);
        }


       
        private const int AXIS_START_INDEX = 1000;
        private const AxisButtons LAST_BUTTON = AxisButtons.RotZminus;
        private enum AxisButtons
        {
            Xplus, Xminus,
            Yplus, Yminus,
            Zplus, Zminus,
            RotXplus, RotXminus,
            RotYplus, RotYminus,
            RotZplus, RotZminus
        }
        /// <summary>
        /// Offsets an axis direction by 1000. Because the enum lists the positive and negative
        /// direction of each axis in axis order, Yminus (3) becomes 1003, the same code
        /// GetAxisIndex(1, negative) produces.
        /// </summary>
        private int AxisButtonToIndex(AxisButtons p_button)
        {
            return (int)p_button + AXIS_START_INDEX;
        }

        /// <summary>
        /// Each axis owns two codes, positive first and then negative. For example, axis 1 with
        /// value -0.8 gives 1000 + 2 + 1 = 1003.
        /// </summary>
        private int GetAxisIndex(int axis_index, float p_value)
        {
            return AXIS_START_INDEX + axis_index * 2 + (p_value < 0 ? 1 : 0);
        }

        private const int DPAD_START_INDEX = 10000;
        private enum DpadDirections
        {
            Up, Down, Left, Right
        }

        private int DpadDirectionToIndex(DpadDirections p_button)
        {
            // Produces codes for hat 0 only. The default binding uses these.
            return DPAD_START_INDEX + (int)p_button;
        }

        private int GetDpadIndex(int dpad_index, DpadDirections p_direction)
        {
            // Each hat uses four consecutive codes, so hat 2 Right gives 10000 + 8 + 3 = 10011.
            return DPAD_START_INDEX + dpad_index * 4 + (int)p_direction;
        }



        public PadBinding GetDefaultBind()
        {
            m_pad.GetState();

            // Directions bind to hat 0 and to axes 0 and 1. The other entries are plain button
            // codes, which GetPressedButtons numbers from 1.
            var bind = new PadBinding
            {
                up = new int[] { DpadDirectionToIndex(DpadDirections.Up), AxisButtonToIndex(AxisButtons.Yminus) },
                down = new int[] { DpadDirectionToIndex(DpadDirections.Down), AxisButtonToIndex(AxisButtons.Yplus) },
                left = new int[] { DpadDirectionToIndex(DpadDirections.Left), AxisButtonToIndex(AxisButtons.Xminus) },
                right = new int[] { DpadDirectionToIndex(DpadDirections.Right), AxisButtonToIndex(AxisButtons.Xplus) },

                jump = new int[] { 3 },
                confirm = new int[] { 3 },
                cancel = new int[] { 2 },
                pause = new int[] { 10 }
            };
            return bind;
        }

        public int[] GetPressedButtons()
        {
            SlimPadState state = m_pad.GetState();

            List<int> buttons = new List<int>();

            int index = 0;
            foreach (bool b in state.buttons)
            {
                // index is incremented before the check, so the first button reports code 1 rather
                // than 0.
                index++;
                if (b)
                {
                    buttons.Add(index);
                }
            }

            for (int i = 0; i < state.axises.Count; i++)
            {
                float axis_value = state.axises[i];
                // An axis past the dead zone adds exactly one code, with the direction chosen by
                // the sign of its value.
                if (Math.Abs(axis_value) > JumpKing.Controller.ControllerManager.DEAD_ZONE)
                {

                    buttons.Add(GetAxisIndex(i, axis_value));

                }
            }

            for (int i = 0; i < state.dpads.Count; i++)
            {
                SlimPadState.DpadState dpad_state = state.dpads[i];
                if (dpad_state.Up)
                {
                    buttons.Add(GetDpadIndex(i, DpadDirections.Up));
                }
                if (dpad_state.Down)
                {
                    buttons.Add(GetDpadIndex(i, DpadDirections.Down));
                }
                if (dpad_state.Left)
                {
                    buttons.Add(GetDpadIndex(i, DpadDirections.Left));
                }
                if (dpad_state.Right)
                {
                    buttons.Add(GetDpadIndex(i, DpadDirections.Right));
                }
            }

            return buttons.ToArray();

        }

        public string GetSaveIdentifier()
        {            
            // The device instance GUID is the key under which this joystick's binding is saved and
            // loaded.
            return m_pad.InstanceGuid.ToString();
        }

        public string GetPrintName()
        {
            return m_pad.DisplayName;
        }

        public bool IsConnected()
        {
            return m_pad.Connected;
        }
    }

   
   
  

    
}
