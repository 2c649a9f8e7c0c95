/*
 * Decodes a raw standard event status byte into eight read-only flags, one for each bit from 0 to
 * 7. Register holds the byte without checks and starts at zero, and each Is property tests its
 * fixed bit in it through GetBit.
 */
using System;
using System.Collections;

namespace Power
{
    public class StandardEventStatusRegisterClass
    {

        #region Bit definition
        /// <summary>
        /// Bit positions, counted from the least significant bit.
        /// </summary>
        private const byte OperationComplete = 0;
        private const byte RequestControl = 1;
        private const byte QueryError = 2;
        private const byte DeviceDependentError = 3;
        private const byte ExecutionError = 4;
        private const byte CommandError = 5;
        private const byte UserRequest = 6;
        private const byte PowerOn = 7;
        #endregion 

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
        public bool IsOperationComplete
        {
            get { return GetBit(_Register, OperationComplete); }
        }
        public bool IsRequestControl
        {
            get { return GetBit(_Register, RequestControl); }
        }
        public bool IsQueryError
        {
            get { return GetBit(_Register, QueryError); }
        }
        public bool IsDeviceDependentError
        {
            get { return GetBit(_Register, DeviceDependentError); }
        }
        public bool IsExecutionError
        {
            get { return GetBit(_Register, ExecutionError); }
        }
        public bool IsCommandError
        {
            get { return GetBit(_Register, CommandError); }
        }
        public bool IsUserRequest
        {
            get { return GetBit(_Register, UserRequest); }
        }
        public bool IsPowerOn
        {
            get { return GetBit(_Register, PowerOn); }
        }
        #endregion 
        /// <summary>
        /// The byte widens to ushort and then to a single Int32, which BitArray spreads over 32
        /// bits with bit 0 as the lowest; for example, Register 0x21 sets bits 0 and 5, so
        /// IsOperationComplete and IsCommandError read true and all the others read false.
        /// </summary>
        private bool GetBit(ushort reg, int bitNumber)
        {
            BitArray a = new BitArray(new Int32[] { reg });

            return a.Get(bitNumber);
        }
    }
}
