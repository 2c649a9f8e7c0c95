/*
 * Models one power-analyzer reading: its measurement type, the current value, and the display
 * format, unit and description looked up in a fixed table. The constructor copies the first table
 * row whose type matches. A type without a row, such as EMPTY from the parameterless constructor,
 * keeps an empty unit, format and description. ValueString formats Value with that pattern and
 * shows placeholders for NaN and infinities. A companion struct pairs an HMC8015OptionType with an
 * array of measurement types.
 */
using System;

namespace TalteVan.Poweranalyzer
{
    public class PowerMeasurementItem
    {
        private PowerMeasurementItemType _Type;
        /// <summary>
        /// Setting Type resets Value to NaN, so a reassigned item shows "-----" until a new value
        /// is stored. Unit, format and description are not looked up again and stay as they were at
        /// construction.
        /// </summary>
        public PowerMeasurementItemType Type
        {
            get { return _Type; }
            set
            {
                _Type = value;
                Value = Single.NaN;
            }
        }

        public float Value { get; set; }

        /// <summary>
        /// Returns the enum member's name, e.g. "URMS" for PowerMeasurementItemType.URMS.
        /// </summary>
        public string Name
        {
            get { return Type.ToString(); }
        }

        /// <summary>
        /// NaN is checked before the infinities. A finite value uses the table pattern: 12.5 with
        /// "0.000" gives "12.500" in the current culture, and 2 with IRAN's "0.###" gives "2". An
        /// empty pattern, for types without a row, falls back to general float formatting.
        /// </summary>
        public string ValueString
        {
            get {
                if (Single.IsNaN(Value))
                    return "-----";
                else if (Single.IsPositiveInfinity(Value))
                    return "+INF";
                else if (Single.IsNegativeInfinity(Value))
                    return "-INF";
                else
                    return Value.ToString(_StringFormat);
            }
        }

        string _StringFormat = "";

        public string Unit{
            get { return _Unit; }
        }
        string _Unit = "";

        public string Description
        {
            get { return _Description; }
        }
        string _Description = "";

        public HMC8015OptionType Option
        {
            get { return _Option; }
        }
        /// <summary>
        /// Nothing in this class assigns _Option, so Option always returns NONE.
        /// </summary>
        HMC8015OptionType _Option = HMC8015OptionType.NONE;

        /// <summary>
        /// Row type of FormatTable: a measurement type with its format pattern, unit and
        /// description.
        /// </summary>
        private struct PowerMeasurementItemStruct
        {
            public PowerMeasurementItemType Type;
            public string StringFormat;
            public string Unit;
            public string Description;

            public PowerMeasurementItemStruct(PowerMeasurementItemType type, string stringFormat, string unit, string description)
            {
                this.Type = type;
                this.StringFormat = stringFormat;
                this.Unit = unit;
                this.Description = description;
            }
        }

        /// <summary>
        /// The constructor searches this table linearly and takes the first row with a matching
        /// type. The field is not static, so each instance builds its own copy of the array.
        /// </summary>
        private PowerMeasurementItemStruct[] FormatTable = new PowerMeasurementItemStruct[]
        {
            new PowerMeasurementItemStruct(PowerMeasurementItemType.P,       "0.000",  "W", "Real Power"),
            new PowerMeasurementItemStruct(PowerMeasurementItemType.S,       "0.000",  "VA", "Apparent Power"),
            new PowerMeasurementItemStruct(PowerMeasurementItemType.Q,       "0.000",  "var", "Reactive Power"),
            new PowerMeasurementItemStruct(PowerMeasurementItemType.LAMB,    "0.000",  "PF", "Power Factor"),
            new PowerMeasurementItemStruct(PowerMeasurementItemType.PHI,     "0.0",    "°", "Phase difference between volatge and current"),
            new PowerMeasurementItemStruct(PowerMeasurementItemType.FPLL,    "0.00",   "Hz", "PLL source frequency Voltage, Current or External"),
            new PowerMeasurementItemStruct(PowerMeasurementItemType.FU,      "0.00",   "Hz", "Frequency of Voltage"),
            new PowerMeasurementItemStruct(PowerMeasurementItemType.FI,      "0.00",   "Hz", "frequency of Current"),
                                                                                          
            new PowerMeasurementItemStruct(PowerMeasurementItemType.UPP,     "0.0000", "V", "Voltage Positive/Maximum Peak"),
            new PowerMeasurementItemStruct(PowerMeasurementItemType.UMP,     "0.0000", "V", "Voltage Negative/Minimum Peak"),
            new PowerMeasurementItemStruct(PowerMeasurementItemType.IPP,     "0.0000", "A", "Current Positive/Maximum Peak"),
            new PowerMeasurementItemStruct(PowerMeasurementItemType.IMP,     "0.0000", "A", "Current Negative/Minimum Peak"),
            new PowerMeasurementItemStruct(PowerMeasurementItemType.PPP,     "0.000",  "W", "Real Power Positive/Maximum Peak"),
            new PowerMeasurementItemStruct(PowerMeasurementItemType.PMP,     "0.000",  "W", "Real Power Negative/Minimum Peak"),
            
            new PowerMeasurementItemStruct(PowerMeasurementItemType.URMS,    "0.0000", "V", "True RMS Voltage"),
            new PowerMeasurementItemStruct(PowerMeasurementItemType.UAVG,    "0.0000", "V", "Voltage Average"),
            new PowerMeasurementItemStruct(PowerMeasurementItemType.IRMS,    "0.0000", "A", "True RMS Current"),
            new PowerMeasurementItemStruct(PowerMeasurementItemType.IAVG,    "0.0000", "A", "Current Average"),
            new PowerMeasurementItemStruct(PowerMeasurementItemType.AIN,     "0.000", "V", "Voltage of analog input"),
            
            new PowerMeasurementItemStruct(PowerMeasurementItemType.URAN,    "0",      "V", "Voltage Range"),
            new PowerMeasurementItemStruct(PowerMeasurementItemType.IRAN,    "0.###",  "A", "Current Range"),
            
            new PowerMeasurementItemStruct(PowerMeasurementItemType.LIM1,    "0.00",   "%", "Percentage deviation"),
            new PowerMeasurementItemStruct(PowerMeasurementItemType.LIM2,    "0.00",   "%", "Percentage deviation"),
            new PowerMeasurementItemStruct(PowerMeasurementItemType.LIM3,    "0.00",   "%", "Percentage deviation"),
            new PowerMeasurementItemStruct(PowerMeasurementItemType.LIM4,    "0.00",   "%", "Percentage deviation"),
            new PowerMeasurementItemStruct(PowerMeasurementItemType.LIM5,    "0.00",   "%", "Percentage deviation"),
            new PowerMeasurementItemStruct(PowerMeasurementItemType.LIM6,    "0.00",   "%", "Percentage deviation"),
            
            new PowerMeasurementItemStruct(PowerMeasurementItemType.TIME,    "0.0",    "s", "Integration time"),
            new PowerMeasurementItemStruct(PowerMeasurementItemType.WH,      "0.000",  "Wh", "Watt hour"),
            new PowerMeasurementItemStruct(PowerMeasurementItemType.WHP,     "0.000",  "Wh", "Watt hour Positive"),
            new PowerMeasurementItemStruct(PowerMeasurementItemType.WHM,     "0.000",  "Wh", "Watt hour Negative"),
            new PowerMeasurementItemStruct(PowerMeasurementItemType.AH,      "0.000",  "Ah", "Ampere hour"),
            new PowerMeasurementItemStruct(PowerMeasurementItemType.AHP,     "0.000",  "Ah", "Ampere hour Positive"),
            new PowerMeasurementItemStruct(PowerMeasurementItemType.AHM,     "0.000",  "Ah", "Ampere hour Negative"),
            
            new PowerMeasurementItemStruct(PowerMeasurementItemType.TEMP1,   "0.0",    "°", "Temperature of Enviroment"),
            new PowerMeasurementItemStruct(PowerMeasurementItemType.TEMP2,   "0.0",    "°", "Temperature of Shunt"),
            
            new PowerMeasurementItemStruct(PowerMeasurementItemType.UTHD,    "0.00",   "%",  "Total harmonic distortion of voltage"),
            new PowerMeasurementItemStruct(PowerMeasurementItemType.ITHD,    "0.00",   "%",  "Total harmonic distortion of current"),
            
            new PowerMeasurementItemStruct(PowerMeasurementItemType.UDC,     "0.0000", "V",  "DC component of voltage"),
            new PowerMeasurementItemStruct(PowerMeasurementItemType.IDC,     "0.0000", "A",  "DC component of current"),
        };



        /// <summary>
        /// Assigning Type already sets Value to NaN, and the next line repeats it. FormatTable is
        /// ready here because field initializers run before the constructor body. For example, IRMS
        /// gets unit "A", format "0.0000" and "True RMS Current".
        /// </summary>
        public PowerMeasurementItem(PowerMeasurementItemType type)
        {
            this.Type = type;
            this.Value = Single.NaN;

            foreach (PowerMeasurementItemStruct t in FormatTable)
                if (t.Type == type)
                {
                    this._Unit = t.Unit;
                    this._StringFormat = t.StringFormat;
                    this._Description = t.Description;
                    return;
                }
        }

        /// <summary>
        /// Chains to the typed constructor with EMPTY, which has no row in FormatTable. Unit,
        /// format and description therefore stay empty, and ValueString shows "-----".
        /// </summary>
        public PowerMeasurementItem()
            : this(PowerMeasurementItemType.EMPTY)
        {
        }
    }

    /// <summary>
    /// Types holds the array passed in by reference, not a copy, so later changes to that array
    /// show through.
    /// </summary>
    public struct PowerMeasurementOptionItemStruct
    {
        public PowerMeasurementItemType[] Types;
        public HMC8015OptionType Option;

        public PowerMeasurementOptionItemStruct(HMC8015OptionType option, PowerMeasurementItemType[] types)
        {
            this.Types = types;
            this.Option = option;
        }
    }
}
