/*
 * Keeps bird states keyed by name in the combined save file. The static GetState and SetState
 * reach the stored RavenSaves through the private SAVE property and call the instance methods on
 * it. Because _data is a List, additions and replacements made through that copy change the list
 * the save file holds. A name that is read before it was ever set gets a default state, and that
 * state is also added to the list, so later reads see the same entry.
 */
using JumpKing.MiscEntities.Raven;
using System;
using System.Collections.Generic;

namespace JumpKing.SaveThread.SaveComponents
{
    [Serializable]
    public struct RavenSaves : ISaveable<RavenSaves>
    {
        [Serializable]
        public struct RavenPair
        {
            public string name;
            public RavenState state;
        }

        public List<RavenPair> _data;

        public static RavenState GetState(string p_name)
        {
            return SAVE._GetState(p_name);
        }

        public static void SetState(string p_name, RavenState p_state)
        {
            SAVE._SetState(p_name, p_state);
        }

        public RavenState _GetState(string p_name)
        {
            foreach (RavenPair pair in _data)
            {
                if (pair.name == p_name)
                {
                    return pair.state;
                }
            }

            // Unlike a plain lookup, a miss records the default, so the name is present in the
            // next save.
            RavenState state = new RavenState().GetDefault();

            _data.Add(new RavenPair{ name = p_name, state = state });

            return state;
        }

        public void _SetState(string p_name, RavenState p_state)
        {
            for (int i = 0; i < _data.Count; i++)
            {
                if (_data[i].name == p_name)
                {
                    RavenPair pair = _data[i];
                    pair.state = p_state;
                    // RavenPair is a struct, so the edited copy must be written back into the
                    // list.
                    _data[i] = pair;
                    return;
                }
            }

            _data.Add(new RavenPair
            {
                name = p_name,
                state = p_state
            });
        }

        public RavenSaves GetDefault()
        {
            return new RavenSaves
            {
                _data = new List<RavenPair>()
            };
        }

        /// <summary>
        /// Name keys passed to GetState and SetState.
        /// </summary>
        public const string RAVEN_NAME = "raven";
        public const string WHITE_RAVEN_NAME = "white_raven";
        public const string OWL_BIRD = "tsuchinoko";


        private static RavenSaves SAVE
        {
            get
            {
                CombinedSaveFile combinedSaveFile = SaveLube.CombinedSave;
                return combinedSaveFile.raven_states.Save;
            }
            set
            {
                CombinedSaveFile combinedSaveFile = SaveLube.CombinedSave;
                combinedSaveFile.raven_states.Save = value;
                SaveLube.CombinedSave = combinedSaveFile;
            }
        }
    }
}
