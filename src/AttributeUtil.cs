using System;

namespace Game
{
    /// <summary>
    /// Small sets of ids kept in fixed byte lists, such as GameState.addons and
    /// GameState.collectibles. A slot holding 0 is empty, so 0 is never an id.
    /// </summary>
    class AttributeUtil
    {
        /// <summary>
        /// Puts the id in the first empty slot. When every slot is taken, nothing changes.
        /// </summary>
        public static void Add(byte[] attributes, byte attribute)
        {
            int emptySlot = Array.IndexOf(attributes, (byte)0);
            if (emptySlot > -1)
            {
                attributes[emptySlot] = attribute;
            }
        }

        public static bool Contains(byte[] attributes, byte attribute)
        {
            return Array.IndexOf(attributes, attribute) > -1;
        }
    }
}
