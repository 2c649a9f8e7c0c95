/*
 * Models the operation status register of an HMC8015 as 16-bit words for events, enables, rising
 * and falling transitions, plus a table that holds one transition condition per bit. Named bool
 * properties read and change single bits of the event and enable words through GetBit and SetBit.
 * PTRansition and NTRansition are computed from the condition table when read.
 * ApplyConditionalRegister works the other way and rebuilds the table from the words last stored
 * through their setters. Registers exports the ten named bits as EventRegisterClass entries, and
 * SetRegister writes one entry back into the table and the enable word.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Power
{
    public class HMC8015OperationStatusRegisterClass
    {
        #region Private Bit attribut
        /// <summary>
        /// Bit positions inside each 16-bit word; positions 4, 6, 7 and 13 to 15 have no named
        /// property here but still exist in the condition table and in both transition words.
        /// </summary>
        private const byte CalibratingIndex = 0;
        private const byte SettingIndex = 1;
        private const byte RangingIndex = 2;
        private const byte UpdatingIndex = 3;
        private const byte TriggerIndex = 5;
        private const byte LimitIndex = 8;
        private const byte IntegratingIndex = 9;
        private const byte LoggingIndex = 10;
        private const byte LockedIndex = 11;
        private const byte InrushIndex = 12;
        #endregion


        /// <summary>
        /// MemberwiseClone makes a shallow copy: the ushort fields are duplicated, but the
        /// ConditionalEventRegister array is shared, so setting a Conditional property on the copy
        /// also changes it on the original.
        /// </summary>
        public HMC8015OperationStatusRegisterClass Copy() { return (HMC8015OperationStatusRegisterClass)MemberwiseClone(); }

        public bool PropertyIsChanged
        { get; set; }

        /// <summary>
        /// Get all Event registers
        /// </summary>
        public EventRegisterClass[] Registers
        {
            get
            {
                // A fresh list is built on every read, so the returned array is a snapshot;
                // changing its entries does not reach this object until they are passed back
                // through SetRegister.
                List<EventRegisterClass> rList = new List<EventRegisterClass>();
                rList.Add(new EventRegisterClass(CalibratingIndex, this.ConditionalCalibrating, "Calibrating", this.EnableCalibrating));
                rList.Add(new EventRegisterClass(SettingIndex, this.ConditionalSetting, "Setting", this.EnableSetting));
                rList.Add(new EventRegisterClass(RangingIndex, this.ConditionalRanging, "Ranging", this.EnableRanging));
                rList.Add(new EventRegisterClass(UpdatingIndex, this.ConditionalUpdating, "Updating", this.EnableUpdating));
                rList.Add(new EventRegisterClass(TriggerIndex, this.ConditionalTrigger, "Trigger", this.EnableTrigger));
                rList.Add(new EventRegisterClass(LimitIndex, this.ConditionalLimit, "Limit", this.EnableLimit));
                rList.Add(new EventRegisterClass(IntegratingIndex, this.ConditionalIntegrating, "Integrating", this.EnableIntegrating));
                rList.Add(new EventRegisterClass(LoggingIndex, this.ConditionalLogging, "Logging", this.EnableLogging));
                rList.Add(new EventRegisterClass(LockedIndex, this.ConditionalLocked, "Locked", this.EnableLocked));
                rList.Add(new EventRegisterClass(InrushIndex, this.ConditionalInrush, "Inrush", this.EnableInrush));
                // Entries come out in ascending bit order, ten in all.
                return rList.ToArray();
            }
        }


        /// <summary>
        /// Set a register
        /// </summary>
        /// <param name="r">the register</param>
        public void SetRegister(EventRegisterClass r)
        {
            // The index is used directly on the 16-entry table, so an index of 16 or more throws
            // IndexOutOfRangeException before the enable bit is touched.
            this.ConditionalEventRegister[r.Index] = r.Conditional;
            // The backing field is passed by reference, so SetBit writes the enable bit straight
            // into it; for index 3 with Enable true and an enable word of 0, the word becomes 8.
            SetBit(ref this._EnableEventRegister, r.Index, r.Enable);
        }

        /// <summary>
        /// Holds one transition condition per bit, indices 0 to 15; entries start at the enum's
        /// zero value, and the Conditional properties, SetRegister and ApplyConditionalRegister all
        /// write here.
        /// </summary>
        private HMC8015ConditionalEventRegisterEnum[] ConditionalEventRegister = new HMC8015ConditionalEventRegisterEnum[16];

        #region Actual state Registers

        private ushort _ActualStateEventRegister = new ushort();
        public ushort ActualStateEventRegister
        {
            get
            {
                return this._ActualStateEventRegister;

            }
            set
            {
                this._ActualStateEventRegister = value;
            }
        }


        /// <summary>
        /// Plain stored value, kept apart from the event word: the Is...Event properties neither
        /// read nor change it.
        /// </summary>
        public ushort ActualStateRegister
        {
            get;
            set;
        }
        #endregion

        #region ActualStateRegister bits
        /// <summary>
        /// Each Is...Event property maps to one bit of the event word; for example an event word of
        /// 0x0120 has bits 5 and 8 set, so IsTriggerEvent and IsLimitEvent read true and all others
        /// read false.
        /// </summary>
        public bool IsCalibratingEvent
        {
            get
            {
                return this.GetBit(this._ActualStateEventRegister, CalibratingIndex);
            }
            set
            {
                SetBit(ref _ActualStateEventRegister, CalibratingIndex, value);
            }
        }
        public bool IsSettingEvent
        {
            get
            {
                return this.GetBit(this._ActualStateEventRegister, SettingIndex);
            }
            set
            {
                SetBit(ref _ActualStateEventRegister, SettingIndex, value);
            }
        }
        public bool IsRangingEvent
        {
            get
            {
                return this.GetBit(this._ActualStateEventRegister, RangingIndex); ;
            }
            set
            {
                SetBit(ref _ActualStateEventRegister, RangingIndex, value);
            }
        }
        public bool IsUpdatingEvent
        {
            get
            {
                return this.GetBit(this._ActualStateEventRegister, UpdatingIndex);
            }
            set
            {
                SetBit(ref _ActualStateEventRegister, UpdatingIndex, value);
            }
        }
        public bool IsTriggerEvent
        {
            get
            {
                return this.GetBit(this._ActualStateEventRegister, TriggerIndex); ;
            }
            set
            {
                SetBit(ref _ActualStateEventRegister, TriggerIndex, value);
            }
        }
        public bool IsLimitEvent
        {
            get
            {
                return this.GetBit(this._ActualStateEventRegister, LimitIndex); ;
            }
            set
            {
                SetBit(ref _ActualStateEventRegister, LimitIndex, value);
            }
        }
        public bool IsIntegratingEvent
        {
            get
            {
                return this.GetBit(this._ActualStateEventRegister, IntegratingIndex); ;
            }
            set
            {
                SetBit(ref _ActualStateEventRegister, IntegratingIndex, value);
            }
        }
        public bool IsLoggingEvent
        {
            get
            {
                return this.GetBit(this._ActualStateEventRegister, LoggingIndex); ;
            }
            set
            {
                SetBit(ref _ActualStateEventRegister, LoggingIndex, value);
            }
        }
        public bool IsLockedEvent
        {
            get
            {
                return this.GetBit(this._ActualStateEventRegister, LockedIndex); ;
            }
            set
            {
                SetBit(ref _ActualStateEventRegister, LockedIndex, value);
            }
        }
        public bool IsInrushEvent
        {
            get
            {
                return this.GetBit(this._ActualStateEventRegister, InrushIndex);
            }
            set
            {
                SetBit(ref _ActualStateEventRegister, InrushIndex, value);
            }
        }

        #endregion




        #region Enable Register Attributes
        private ushort _EnableEventRegister = new ushort();
        /// <summary>
        /// Assigning the whole word replaces every Enable flag at once; a value of 0x0003 makes
        /// EnableCalibrating and EnableSetting true and all other named flags false.
        /// </summary>
        public ushort EnableEventRegister
        {
            get
            {
                return this._EnableEventRegister;

            }
            set
            {
                this._EnableEventRegister = value;
            }
        }
        #endregion

        #region Enable register Properties
        /// <summary>
        /// Each Enable property reads or writes one bit of the enable word through SetBit and
        /// leaves the other bits as they were.
        /// </summary>
        public bool EnableCalibrating
        {
            get
            {
                return this.GetBit(this._EnableEventRegister, CalibratingIndex);

            }
            set
            {
                this.SetBit(ref _EnableEventRegister, CalibratingIndex, value);
            }
        }
        public bool EnableSetting
        {
            get
            {
                return this.GetBit(this._EnableEventRegister, SettingIndex);

            }
            set
            {
                this.SetBit(ref _EnableEventRegister, SettingIndex, value);
            }
        }
        public bool EnableRanging
        {
            get
            {
                return this.GetBit(this._EnableEventRegister, RangingIndex);

            }
            set
            {
                this.SetBit(ref _EnableEventRegister, RangingIndex, value);
            }
        }
        public bool EnableUpdating
        {
            get
            {
                return this.GetBit(this._EnableEventRegister, UpdatingIndex);

            }
            set
            {
                this.SetBit(ref _EnableEventRegister, UpdatingIndex, value);
            }
        }
        public bool EnableTrigger
        {
            get
            {
                return this.GetBit(this._EnableEventRegister, TriggerIndex);

            }
            set
            {
                this.SetBit(ref _EnableEventRegister, TriggerIndex, value);
            }
        }
        public bool EnableLimit
        {
            get
            {
                return this.GetBit(this._EnableEventRegister, LimitIndex);

            }
            set
            {
                this.SetBit(ref _EnableEventRegister, LimitIndex, value);
            }
        }
        public bool EnableIntegrating
        {
            get
            {
                return this.GetBit(this._EnableEventRegister, IntegratingIndex);

            }
            set
            {
                this.SetBit(ref _EnableEventRegister, IntegratingIndex, value);
            }
        }
        public bool EnableLogging
        {
            get
            {
                return this.GetBit(this._EnableEventRegister, LoggingIndex);

            }
            set
            {
                this.SetBit(ref _EnableEventRegister, LoggingIndex, value);
            }
        }
        public bool EnableLocked
        {
            get
            {
                return this.GetBit(this._EnableEventRegister, LockedIndex);

            }
            set
            {
                this.SetBit(ref _EnableEventRegister, LockedIndex, value);
            }
        }

        public bool EnableInrush
        {
            get
            {
                return this.GetBit(this._EnableEventRegister, InrushIndex);
            }
            set
            {
                this.SetBit(ref _EnableEventRegister, InrushIndex, value);
            }
        }

        #endregion

        public ushort ConditinalRegister { get; set; }

        /// <summary>
        /// Acts as a write-only trigger: the getter always returns false, writing true converts the
        /// stored rise and fall words into the condition table, and writing false does nothing.
        /// </summary>
        public bool ApplyConditionalRegister
        {
            get
            {
                return false;

            }
            set
            {
                if (value == true)
                {
                    // All 16 positions are rewritten, including those without a named property, so
                    // any table entry set earlier is replaced.
                    for (int i = 0; i < 16; i++)
                    {
                        HMC8015ConditionalEventRegisterEnum ce = HMC8015ConditionalEventRegisterEnum.Never;
                        // These read the backing fields, not the PTRansition and NTRansition
                        // getters, because those getters rebuild the words from the table and
                        // overwrite what the caller stored; set both words first, then write true
                        // here, and do not read the getters in between.
                        bool rise = this.GetBit(this._PTRansition, i);
                        bool fall = this.GetBit(this._NTRansition, i);
                        // A rise bit alone gives Rise, a fall bit alone gives Fall, both give Both
                        // and neither gives Never; with a rise word of 0x0004 and a fall word of
                        // 0x0006, bit 1 becomes Fall, bit 2 becomes Both and bit 0 becomes Never.
                        if (rise == true && fall == false)
                        {
                            ce = HMC8015ConditionalEventRegisterEnum.Rise;
                        }
                        else if (rise == false && fall == true)
                        {
                            ce = HMC8015ConditionalEventRegisterEnum.Fall;
                        }
                        else if (rise == true && fall == true)
                        {
                            ce = HMC8015ConditionalEventRegisterEnum.Both;
                        }
                        else if (rise == false && fall == false)
                        {
                            ce = HMC8015ConditionalEventRegisterEnum.Never;
                        }
                        this.ConditionalEventRegister[i] = ce;
                    }
                }
            }
        }




        #region PTRansition attribut and Properties
        private ushort _PTRansition = new ushort();
        public ushort PTRansition
        {
            get
            {
                // The word is rebuilt from zero out of the condition table, setting each bit whose
                // entry is Rise or Both, and the result is also stored in the backing field, so a
                // value assigned through the setter is lost once this getter runs.
                ushort resh = 0;
                for (int i = 0; i < this.ConditionalEventRegister.Length; i++)
                {
                    if (this.ConditionalEventRegister[i] == HMC8015ConditionalEventRegisterEnum.Rise || this.ConditionalEventRegister[i] == HMC8015ConditionalEventRegisterEnum.Both)
                    {
                        this.SetBit(ref resh, i, true);
                    }
                }
                this._PTRansition = resh;
                return resh;
            }
            set
            {
                // Only stores the word; the condition table changes only when
                // ApplyConditionalRegister is set to true afterwards.
                this._PTRansition = value;
            }
        }
        #endregion

        #region NTRansition attribut and Properties
        private ushort _NTRansition = new ushort();
        public ushort NTRansition
        {
            get
            {
                // Mirror of PTRansition for falling edges, setting bits whose entry is Fall or
                // Both; for example Fall at index 8 and Both at index 2 give 0x0104, which is also
                // written back to the backing field.
                ushort resh = 0;
                for (int i = 0; i < this.ConditionalEventRegister.Length; i++)
                {
                    if (this.ConditionalEventRegister[i] == HMC8015ConditionalEventRegisterEnum.Fall || this.ConditionalEventRegister[i] == HMC8015ConditionalEventRegisterEnum.Both)
                    {
                        this.SetBit(ref resh, i, true);
                    }
                }
                this._NTRansition = resh;
                return resh;
            }
            set
            {
                this._NTRansition = value;
            }
        }
        #endregion

        /// <summary>
        /// The Conditional properties read and write the shared table directly, so a change shows
        /// up in the next read of PTRansition or NTRansition.
        /// </summary>
        public HMC8015ConditionalEventRegisterEnum ConditionalCalibrating
        {
            get
            {
                return this.ConditionalEventRegister[CalibratingIndex];
            }
            set
            {
                this.ConditionalEventRegister[CalibratingIndex] = value;
            }
        }
        public HMC8015ConditionalEventRegisterEnum ConditionalSetting
        {
            get
            {
                return this.ConditionalEventRegister[SettingIndex];
            }
            set
            {
                this.ConditionalEventRegister[SettingIndex] = value;
            }
        }
        public HMC8015ConditionalEventRegisterEnum ConditionalRanging
        {
            get
            {
                return this.ConditionalEventRegister[RangingIndex];
            }
            set
            {
                this.ConditionalEventRegister[RangingIndex] = value;
            }
        }
        public HMC8015ConditionalEventRegisterEnum ConditionalUpdating
        {
            get
            {
                return this.ConditionalEventRegister[UpdatingIndex];
            }
            set
            {
                this.ConditionalEventRegister[UpdatingIndex] = value;
            }
        }
        public HMC8015ConditionalEventRegisterEnum ConditionalTrigger
        {
            get
            {
                return this.ConditionalEventRegister[TriggerIndex];
            }
            set
            {
                this.ConditionalEventRegister[TriggerIndex] = value;
            }
        }
        public HMC8015ConditionalEventRegisterEnum ConditionalLimit
        {
            get
            {
                return this.ConditionalEventRegister[LimitIndex];
            }
            set
            {
                this.ConditionalEventRegister[LimitIndex] = value;
            }
        }
        public HMC8015ConditionalEventRegisterEnum ConditionalIntegrating
        {
            get
            {
                return this.ConditionalEventRegister[IntegratingIndex];
            }
            set
            {
                this.ConditionalEventRegister[IntegratingIndex] = value;
            }
        }
        public HMC8015ConditionalEventRegisterEnum ConditionalLogging
        {
            get
            {
                return this.ConditionalEventRegister[LoggingIndex];
            }
            set
            {
                this.ConditionalEventRegister[LoggingIndex] = value;
            }
        }
        public HMC8015ConditionalEventRegisterEnum ConditionalLocked
        {
            get
            {
                return this.ConditionalEventRegister[LockedIndex];
            }
            set
            {
                this.ConditionalEventRegister[LockedIndex] = value;
            }
        }
        public HMC8015ConditionalEventRegisterEnum ConditionalInrush
        {
            get
            {
                return this.ConditionalEventRegister[InrushIndex];
            }
            set
            {
                this.ConditionalEventRegister[InrushIndex] = value;
            }
        }

        private bool GetBit(ushort reg, int bitNumber)
        {
            // The BitArray is built from a one-int array, which gives 32 bits with bit 0 as the
            // least significant; the ushort fills bits 0 to 15, and bits 16 to 31 are always
            // false. A bit number below 0 or above 31 makes Get throw ArgumentOutOfRangeException.
            BitArray BitArray = new BitArray(new int[] { reg });
            return BitArray.Get(bitNumber);
        }

        private void SetBit(ref ushort reg, int bitNumber, bool state)
        {
            // Returns early when the bit already has the wanted state, so a write that changes
            // nothing leaves the word untouched.
            if (this.GetBit(reg, bitNumber) == state)
            {
                return;
            }

            BitArray BitArray = new BitArray(new int[] { reg });
            BitArray.Set(bitNumber, state);
            ushort value = 0;
            // The loop walks all 32 bits and adds 2 to the power i for each set one; setting bit 0
            // of 0x0008 gives 8 + 1 = 9. Setting a bit from 16 to 31 makes Convert.ToUInt16 throw
            // OverflowException for that power of two.
            for (int i = 0; i < BitArray.Count; i++)//convert bitArray back to unsigned int
            {
                if (BitArray[i] == true)
                {
                    value += Convert.ToUInt16(Math.Pow(2, i));
                }
            }
            // The result goes back through the ref parameter, which updates the caller's field in
            // place.
            reg = value;
        }
    }
}
