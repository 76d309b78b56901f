using JumpKing.SaveThread;
using System;

namespace JumpKing.MiscSystems.LocationText
{
    [Serializable]
    public struct LocationState : ISaveable<LocationState>
    {
        /*
         * The array index in the level file to determine the string location 
         */
        public int best_location;

        public LocationState GetDefault()
        {
            return new LocationState
            {
                best_location = - 1
            };
        }
    }
}
