/*
 * Saves the state of every world item. Its defaults are read from the world item XML in the
 * content folder each time GetDefault is called.
 */
using JumpKing.MiscEntities.WorldItems;
using JumpKing.Util;
using System;
using System.Collections.Generic;

namespace JumpKing.SaveThread.SaveComponents
{
    [Serializable]
    public struct WorldItemsSave : ISaveable<WorldItemsSave>
    {
        public List<WorldItemState> items;

        public WorldItemsSave GetDefault()
        {
            return XmlSerializerHelper.Deserialize<WorldItemsSave>("Content/props/worlditems/worlditems.xml");
        }
    }
}
