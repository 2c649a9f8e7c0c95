/*
 * Holds one event register entry: a byte index, a conditional enum value, a display name and an
 * enable flag, all set together by the constructor and settable afterwards.
 */
using System;

namespace Power
{
    public class EventRegisterClass
    {
        #region Properties
        public byte Index { get; set; }
        public HMC8015ConditionalEventRegisterEnum Conditional { get; set; }
        public string Name { get; set; }
        public bool Enable { get; set; }
        #endregion 
        public EventRegisterClass(byte index, HMC8015ConditionalEventRegisterEnum conditional, string name, bool enable)
        {
            Index = index;
            Conditional = conditional;
            Name = name;
            Enable = enable;
        }
    }
}
