using System.Collections.Generic;

namespace JumpKing.MiscSystems.LocationText
{
    public struct Location
    {
        /*
         * Starting range of the screen
         */
        public int start;

        /*
         * Ending range of the screen
         */
        public int end;

        /*
         * When this location can be changed to, and if the palyer begins to reach this screen 
         * do they discover this location. 
         */
        public int unlock;

        public string name;

        public override bool Equals(object obj)
        {
            if (!(obj is Location)) return false;

            Location t = (Location)obj;
            return start == t.start
                && end == t.end
                && unlock == t.unlock
                && name == t.name;
        }

        public override int GetHashCode()
        {
            int hashCode = 1720662644;
            hashCode = hashCode * -1521134295 + start.GetHashCode();
            hashCode = hashCode * -1521134295 + end.GetHashCode();
            hashCode = hashCode * -1521134295 + unlock.GetHashCode();
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(name);
            return hashCode;
        }

        public static bool operator ==(Location left, Location right)
        {
            return left.start == right.start && left.end == right.end && left.unlock == right.unlock && left.name == right.name;
        }

        public static bool operator !=(Location left, Location right)
        {
            return !(left == right);
        }
    }
}
