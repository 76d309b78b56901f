/*
 * Keeps the set of story event flags that have been raised, stored in an encrypted permanent file
 * through SaveLube. Three behavior-tree nodes add, remove or test one flag. Every static helper
 * goes through the Save property, so each change reads the current value, edits its list and
 * assigns it back, which writes the file.
 */
using BehaviorTree;
using System;
using System.Collections.Generic;

namespace JumpKing.SaveThread
{
    [Serializable]
    public struct EventFlagsSave : ISaveable<EventFlagsSave>
    {
        public List<StoryEventFlags> saved_flags;

        public static EventFlagsSave Save
        {
            get { return SaveLube.eventFlags; }
            set { SaveLube.eventFlags = value; }
        }

        /// <summary>
        /// Returns early when the flag is absent, so a removal that changes nothing causes no file
        /// write.
        /// </summary>
        public static void RemoveFlag(StoryEventFlags p_event)
        {
            if (!ContainsFlag(p_event))
            {
                return;
            }
            var t = Save;
            t.saved_flags.Remove(p_event);
            Save = t;
        }

        /// <summary>
        /// The ContainsFlag guard keeps saved_flags free of duplicates and skips the write when
        /// nothing changes.
        /// </summary>
        public static void AddFlag(StoryEventFlags p_event)
        {
            if (ContainsFlag(p_event))
            {
                return;
            }
            var t = Save;
            t.saved_flags.Add(p_event);
            Save = t;
        }

        public static bool ContainsFlag(StoryEventFlags p_event)
        {
            return Save.saved_flags.Contains(p_event);
        }

        public EventFlagsSave GetDefault()
        {
            return new EventFlagsSave()
            {
                saved_flags = new List<StoryEventFlags>()
            };
        }
    }

    class AddFlagNode : IBTnode
    {
        private StoryEventFlags m_flag;
        public AddFlagNode(StoryEventFlags p_flag)
        {
            m_flag = p_flag;
        }

        protected override BTresult MyRun(TickData p_data)
        {
            EventFlagsSave.AddFlag(m_flag);
            // Always succeeds, including when the flag was already set.
            return BTresult.Success;
        }
    };
    class RemoveFlagNode : IBTnode
    {
        private StoryEventFlags m_flag;
        public RemoveFlagNode(StoryEventFlags p_flag)
        {
            m_flag = p_flag;
        }

        protected override BTresult MyRun(TickData p_data)
        {
            EventFlagsSave.RemoveFlag(m_flag);
            return BTresult.Success;
        }
    };
    class CheckFlagNode : IBTnode
    {
        private StoryEventFlags m_flag;
        public CheckFlagNode(StoryEventFlags p_flag)
        {
            m_flag = p_flag;
        }

        /// <summary>
        /// Success when the flag is present and Failure otherwise, so the tree can branch on story
        /// progress.
        /// </summary>
        protected override BTresult MyRun(TickData p_data)
        {
            if (EventFlagsSave.ContainsFlag(m_flag))
            {
                return BTresult.Success;
            }
            return BTresult.Failure;
        }
    };
}
