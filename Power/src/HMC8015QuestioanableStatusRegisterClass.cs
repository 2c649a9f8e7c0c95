/*
 * Keeps the questionable status register of an HMC8015 as 16-bit event, enable, rise and fall
 * words, plus a 16-entry table that holds one transition condition per bit. Named bool properties
 * read and change single bits of the event and enable words through GetBit and SetBit. PTRansition
 * and NTRansition are computed from the table on each read. ApplyConditionalRegister fills the
 * table back from the words last assigned through their setters, so those setters must be called
 * before it. Registers and SetRegister move the eight named bits out as EventRegisterClass entries
 * and back in.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Power
{
    public class HMC8015QuestioanableStatusRegisterClass
    {
        #region Private Bit attribut
        /// <summary>
        /// Bit positions of the named conditions; positions 2, 3, 6, 7 and 12 to 15 are unnamed but
        /// are still covered by the 16-entry table and both transition words.
        /// </summary>
        private const byte VoltageIndex = 0;
        private const byte CurrentIndex = 1;
        private const byte TermperatureIndex = 4;
        private const byte FrequencyIndex = 5;
        private const byte CalibrationIndex = 8;
        private const byte StorageIndex = 9;
        private const byte OPCIndex = 10;
        private const byte EXPCalibrationIndex = 11;
        #endregion



        /// <summary>
        /// Makes a shallow copy: the ushort fields are duplicated, but the condition table array is
        /// the same object in both instances, so a Conditional change made on either one shows up
        /// in the other.
        /// </summary>
        public HMC8015QuestioanableStatusRegisterClass Copy() { return (HMC8015QuestioanableStatusRegisterClass)MemberwiseClone(); }

        public bool PropertyIsChanged
        { get; set; }

        /// <summary>
        /// Get all Event registers
        /// </summary>
        public EventRegisterClass[] Registers
        {
            get
            {
                // Builds a new array on each read, with one entry per named bit in ascending bit
                // order, eight in all; editing the entries changes nothing here until they are
                // handed to SetRegister.
                List<EventRegisterClass> rList = new List<EventRegisterClass>();
                rList.Add(new EventRegisterClass(VoltageIndex, this.ConditionalOverVoltage, "OverVoltage", this.EnableOverVoltage));
                rList.Add(new EventRegisterClass(CurrentIndex, this.ConditionalOverCurrent, "OverCurrent", this.EnableOverCurrent));
                rList.Add(new EventRegisterClass(TermperatureIndex, this.ConditionalTermperature, "Termperature", this.EnableTermperature));
                rList.Add(new EventRegisterClass(FrequencyIndex, this.ConditionalFrequency, "Frequency", this.EnableFrequency));
                rList.Add(new EventRegisterClass(CalibrationIndex, this.ConditionalCalibration, "Calibration", this.EnableCalibration));
                rList.Add(new EventRegisterClass(StorageIndex, this.ConditionalStorage, "Storage", this.EnableStorage));
                rList.Add(new EventRegisterClass(OPCIndex, this.ConditionalOPC, "OPC", this.EnableOPC));
                rList.Add(new EventRegisterClass(EXPCalibrationIndex, this.ConditionalEXPCalibration, "EXPCalibration", this.EnableEXPCalibration));
                return rList.ToArray();
            }
        }


        /// <summary>
        /// Set a register
        /// </summary>
        /// <param name="r">the register</param>
        public void SetRegister(EventRegisterClass r)
        {
            // An index outside 0 to 15 throws IndexOutOfRangeException here, so neither the table
            // nor the enable word is changed.
            this.ConditionalEventRegister[r.Index] = r.Conditional;
            // Writes the enable flag for the same index straight into the backing field; with
            // index 9, Enable true and an enable word of 0x0001, the result is 0x0201.
            SetBit(ref this._EnableEventRegister, r.Index, r.Enable);
        }

        /// <summary>
        /// One transition condition per bit position; the PTRansition and NTRansition getters
        /// compute their words from this table alone.
        /// </summary>
        private HMC8015ConditionalEventRegisterEnum[] ConditionalEventRegister = new HMC8015ConditionalEventRegisterEnum[16];

        #region ActualState Registers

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
        /// Stored separately from the event word; the Is...Event properties neither read nor write
        /// it.
        /// </summary>
        public ushort ActualStateRegister
        {
            get;
            set;
        }
        #endregion

        #region ActualStateRegister bits
        /// <summary>
        /// Every Is...Event property works on one bit of the event word; an event word of 0x0C00
        /// has bits 10 and 11 set, so IsOPCEvent and IsEXPCalibrationEvent read true.
        /// </summary>
        public bool IsOverVoltageEvent
        {
            get
            {
                return this.GetBit(this._ActualStateEventRegister, VoltageIndex);
            }
            set
            {
                SetBit(ref _ActualStateEventRegister, VoltageIndex, value);
            }
        }
        public bool IsOverCurrentEvent
        {
            get
            {
                return this.GetBit(this._ActualStateEventRegister, CurrentIndex);
            }
            set
            {
                SetBit(ref _ActualStateEventRegister, CurrentIndex, value);
            }
        }
        public bool IsTermperatureEvent
        {
            get
            {
                return this.GetBit(this._ActualStateEventRegister, TermperatureIndex);
            }
            set
            {
                SetBit(ref _ActualStateEventRegister, TermperatureIndex, value);
            }
        }
        public bool IsFrequencyEvent
        {
            get
            {
                return this.GetBit(this._ActualStateEventRegister, FrequencyIndex);
            }
            set
            {
                SetBit(ref _ActualStateEventRegister, FrequencyIndex, value);
            }
        }
        public bool IsCalibrationEvent
        {
            get
            {
                return this.GetBit(this._ActualStateEventRegister, CalibrationIndex);
            }
            set
            {
                SetBit(ref _ActualStateEventRegister, CalibrationIndex, value);
            }
        }
        public bool IsStorageEvent
        {
            get
            {
                return this.GetBit(this._ActualStateEventRegister, StorageIndex);
            }
            set
            {
                SetBit(ref _ActualStateEventRegister, StorageIndex, value);
            }
        }
        public bool IsOPCEvent
        {
            get
            {
                return this.GetBit(this._ActualStateEventRegister, OPCIndex);
            }
            set
            {
                SetBit(ref _ActualStateEventRegister, OPCIndex, value);
            }
        }
        public bool IsEXPCalibrationEvent
        {
            get
            {
                return this.GetBit(this._ActualStateEventRegister, EXPCalibrationIndex);
            }
            set
            {
                SetBit(ref _ActualStateEventRegister, EXPCalibrationIndex, value);
            }
        }
        #endregion

        #region Enable Register Attributes
        private ushort _EnableEventRegister = new ushort();
        /// <summary>
        /// Replaces all enable flags in one assignment; 0x0030 turns on EnableTermperature and
        /// EnableFrequency only.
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
        /// Each Enable property changes only its own bit of the enable word, so they can be set in
        /// any order.
        /// </summary>
        public bool EnableOverVoltage
        {
            get
            {
                return this.GetBit(this._EnableEventRegister, VoltageIndex);

            }
            set
            {
                this.SetBit(ref _EnableEventRegister, VoltageIndex, value);
            }
        }
        public bool EnableOverCurrent
        {
            get
            {
                return this.GetBit(this._EnableEventRegister, CurrentIndex);

            }
            set
            {
                this.SetBit(ref _EnableEventRegister, CurrentIndex, value);
            }
        }
        public bool EnableTermperature
        {
            get
            {
                return this.GetBit(this._EnableEventRegister, TermperatureIndex);

            }
            set
            {
                this.SetBit(ref _EnableEventRegister, TermperatureIndex, value);
            }
        }
        public bool EnableFrequency
        {
            get
            {
                return this.GetBit(this._EnableEventRegister, FrequencyIndex);

            }
            set
            {
                this.SetBit(ref _EnableEventRegister, FrequencyIndex, value);
            }
        }
        public bool EnableCalibration
        {
            get
            {
                return this.GetBit(this._EnableEventRegister, CalibrationIndex);

            }
            set
            {
                this.SetBit(ref _EnableEventRegister, CalibrationIndex, value);
            }
        }
        public bool EnableStorage
        {
            get
            {
                return this.GetBit(this._EnableEventRegister, StorageIndex);

            }
            set
            {
                this.SetBit(ref _EnableEventRegister, StorageIndex, value);
            }
        }
        public bool EnableOPC
        {
            get
            {
                return this.GetBit(this._EnableEventRegister, OPCIndex);

            }
            set
            {
                this.SetBit(ref _EnableEventRegister, OPCIndex, value);
            }
        }

        public bool EnableEXPCalibration
        {
            get
            {
                return this.GetBit(this._EnableEventRegister, EXPCalibrationIndex);
            }
            set
            {
                this.SetBit(ref _EnableEventRegister, EXPCalibrationIndex, value);
            }
        }

        #endregion

        public ushort ConditinalRegister { get; set; }

        /// <summary>
        /// The getter always reports false; writing true rebuilds the whole condition table from
        /// the stored rise and fall words, and writing false changes nothing.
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
                    for (int i = 0; i < 16; i++)
                    {
                        HMC8015ConditionalEventRegisterEnum ce = HMC8015ConditionalEventRegisterEnum.Never;
                        // Reads the backing fields so that the values given to the setters are
                        // used; reading the PTRansition or NTRansition getter before this point
                        // would overwrite those fields from the old table.
                        bool rise = this.GetBit(this._PTRansition, i);
                        bool fall = this.GetBit(this._NTRansition, i);
                        // Rise only gives Rise, fall only gives Fall, both give Both and neither
                        // gives Never; a rise word of 0x0001 with a fall word of 0x0101 yields
                        // Both at bit 0, Fall at bit 8 and Never everywhere else.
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
                // Starts from the stored word, but the loop sets or clears each of the 16 bits
                // from the table, so the starting value does not survive; Rise and Both set a bit,
                // and every other condition clears it.
                ushort resh = this._PTRansition;
                for (int i = 0; i < this.ConditionalEventRegister.Length; i++)
                {
                    switch (this.ConditionalEventRegister[i])
                    {
                        case HMC8015ConditionalEventRegisterEnum.Both:
                            this.SetBit(ref resh, i, true);
                            break;
                        case HMC8015ConditionalEventRegisterEnum.Rise:
                            this.SetBit(ref resh, i, true);
                            break;
                        default:
                            this.SetBit(ref resh, i, false);
                            break;
                    }
                    // The backing field holds the partial result after each step and the final
                    // result after the loop, so a value stored through the setter is replaced by
                    // the value computed from the table.
                    this._PTRansition = resh;
                }
                return resh;
            }
            set
            {
                // Only stores the word; it reaches the table when ApplyConditionalRegister is set
                // to true.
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
                // Same approach as PTRansition, with Fall and Both setting the bit; Both at index
                // 5 and Fall at index 9 give 0x0220, which is also written to the backing field.
                ushort resh = this._NTRansition;
                for (int i = 0; i < this.ConditionalEventRegister.Length; i++)
                {
                    switch (this.ConditionalEventRegister[i])
                    {
                        case HMC8015ConditionalEventRegisterEnum.Both:
                            this.SetBit(ref resh, i, true);
                            break;
                        case HMC8015ConditionalEventRegisterEnum.Fall:
                            this.SetBit(ref resh, i, true);
                            break;
                        default:
                            this.SetBit(ref resh, i, false);
                            break;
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
        /// The Conditional properties read and write single table entries, which the next
        /// PTRansition or NTRansition read picks up.
        /// </summary>
        public HMC8015ConditionalEventRegisterEnum ConditionalOverVoltage
        {
            get
            {
                return this.ConditionalEventRegister[VoltageIndex];
            }
            set
            {
                this.ConditionalEventRegister[VoltageIndex] = value;
            }
        }
        public HMC8015ConditionalEventRegisterEnum ConditionalOverCurrent
        {
            get
            {
                return this.ConditionalEventRegister[CurrentIndex];
            }
            set
            {
                this.ConditionalEventRegister[CurrentIndex] = value;
            }
        }
        public HMC8015ConditionalEventRegisterEnum ConditionalTermperature
        {
            get
            {
                return this.ConditionalEventRegister[TermperatureIndex];
            }
            set
            {
                this.ConditionalEventRegister[TermperatureIndex] = value;
            }
        }
        public HMC8015ConditionalEventRegisterEnum ConditionalFrequency
        {
            get
            {
                return this.ConditionalEventRegister[FrequencyIndex];
            }
            set
            {
                this.ConditionalEventRegister[FrequencyIndex] = value;
            }
        }
        public HMC8015ConditionalEventRegisterEnum ConditionalCalibration
        {
            get
            {
                return this.ConditionalEventRegister[CalibrationIndex]; ;
            }
            set
            {
                this.ConditionalEventRegister[CalibrationIndex] = value;
            }
        }
        public HMC8015ConditionalEventRegisterEnum ConditionalStorage
        {
            get
            {
                return this.ConditionalEventRegister[StorageIndex];
            }
            set
            {
                this.ConditionalEventRegister[StorageIndex] = value;
            }
        }
        public HMC8015ConditionalEventRegisterEnum ConditionalOPC
        {
            get
            {
                return this.ConditionalEventRegister[OPCIndex];
            }
            set
            {
                this.ConditionalEventRegister[OPCIndex] = value;
            }
        }
        public HMC8015ConditionalEventRegisterEnum ConditionalEXPCalibration
        {
            get
            {
                return this.ConditionalEventRegister[EXPCalibrationIndex];
            }
            set
            {
                this.ConditionalEventRegister[EXPCalibrationIndex] = value;
            }
        }

        private bool GetBit(ushort reg, int bitNumber)
        {
            // The ushort becomes the low 16 of 32 bits in a BitArray, with bit 0 as the least
            // significant; asking for a bit outside 0 to 31 throws ArgumentOutOfRangeException.
            BitArray BitArray = new BitArray(new int[] { reg });
            return BitArray.Get(bitNumber);
        }

        private void SetBit(ref ushort reg, int bitNumber, bool state)
        {
            // Leaves the word alone when the bit already matches, which also skips the rebuild
            // below.
            if (this.GetBit(reg, bitNumber) == state)
            {
                return;
            }

            BitArray BitArray = new BitArray(new int[] { reg });
            BitArray.Set(bitNumber, state);
            ushort value = 0;
            // Rebuilds the number by adding 2 to the power i for each set bit; clearing bit 4 of
            // 0x0031 leaves 0x0021. Asking to set a bit from 16 to 31 makes Convert.ToUInt16 throw
            // OverflowException for that power of two.
            for (int i = 0; i < BitArray.Count; i++)//convert bitArray back to unsigned int
            {
                if (BitArray[i] == true)
                {
                    value += Convert.ToUInt16(Math.Pow(2, i));
                }
            }
            // The ref parameter carries the new word back into the caller's field.
            reg = value;
        }
    }
}
