/*
 * Decodes a raw status byte into eight read-only flags, one for each bit from 0 to 7, including
 * the two bits that the constants mark as reserved. Register stores any byte as given, and the
 * constructor zeroes it, so every flag reads false until a value is set. Each Is property passes
 * its fixed bit number to GetBit.
 */
using System;
using System.Collections;

namespace Power
{
    /// <summary>
    /// This class can be used to read or write to the status byte register
    /// </summary>
    public class StatusByteRegisterClass
    {
        #region Bit definition
        private const byte reserved1 = 0;
        private const byte reserved2 = 1;
        private const byte ErrorOrEventQueue = 2;
        private const byte QUEStionableStatus = 3;
        private const byte MAV = 4;
        private const byte StandardEventStatusRegister = 5;
        private const byte RQS = 6;
        private const byte OPERationStatus = 7;
        #endregion 

        /// <summary>
        /// Constructor
        /// </summary>
        public StatusByteRegisterClass()
        {
            this._Register = 0;
        }

        #region Properties
        private byte _Register;
        public byte Register
        {
            get { return _Register; }
            set
             {
                _Register = value;
             }
        }
        public bool IsReserved1
        {
            get { return GetBit(_Register, reserved1); }
        }
        public bool IsReserved2
        {
            get { return GetBit(_Register, reserved2); }
        }
        public bool IsErrorOrEventQueue
        {
            get { return GetBit(_Register, ErrorOrEventQueue); }
        }
        public bool IsQUEStionableStatus
        {
            get { return GetBit(_Register, QUEStionableStatus); }
        }
        public bool IsMAV
        {
            get { return GetBit(_Register, MAV); }
        }
        public bool IsStandardEventStatusRegister
        {
            get { return GetBit(_Register, StandardEventStatusRegister); }
        }
        public bool IsRQS
        {
            get { return GetBit(_Register, RQS); }
        }
        public bool IsOPERationStatus
        {
            get { return GetBit(_Register, OPERationStatus); }
        }
        #endregion 
        /// <summary>
        /// Widens the byte into one Int32 for BitArray, where index 0 is the least significant bit;
        /// for example, Register 0x50 sets bits 4 and 6, so IsMAV and IsRQS read true and all other
        /// flags read false.
        /// </summary>
        private bool GetBit(ushort reg, int bitNumber)
        {
            BitArray a = new BitArray(new Int32[] { reg });

            return a.Get(bitNumber);
        }
    }
}
