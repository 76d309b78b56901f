/*
 * Stores a target index, with -1 meaning none. GetIndex1 returns the stored value and GetIndex0
 * one less, e.g. 5 gives 4. IsEnabled is false only when the stored value is -1.
 */
namespace JumpKing.Level
{
    internal class TeleportLink
    {
        public TeleportLink()
        {
            index = NO_TELEPORT;
        }
        public TeleportLink(int p_index)
        {
            this.index = p_index;
        }

        public int GetIndex1()
        {
            return this.index;
        }

        public int GetIndex0()
        {
            return GetIndex1() - 1;
        }

        public bool IsEnabled
        {
            get { return index != NO_TELEPORT; }
        }

        private const int NO_TELEPORT = -1;

        private int index;
    }
}
