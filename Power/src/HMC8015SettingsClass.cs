/*
 * Holds device-wide and per-channel settings of a power analyzer and converts them to SCPI
 * commands and back. Setters record their changes through ApplyPropertyChange, and the
 * PropertyChanged handler flags the matching entry of SCPItoSettings. getDeviceSettings then walks
 * that table in order, formats a command for each flagged entry that passes the channel and option
 * checks, appends any queued raw commands and clears every flag. In the other direction,
 * setDeviceSettings takes a table name and a reply string, converts the reply according to the
 * target property's type, and writes it between StopTracking and StartTracking. The Options array,
 * loaded the same way from the *OPT reply, decides which option-gated entries may be sent.
 */
namespace Power
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using TalteVan.Poweranalyzer;
    using System.Globalization;
    using System.ComponentModel;
    using HMLibrary;

    /// <summary>
    /// Most settable properties pass ApplyPropertyChange a selector for their own backing field,
    /// such as x =&gt; x._Limit1High. That link is what ties a setter to its change flag in
    /// SCPItoSettings.
    /// </summary>
    public class HMC8015SettingsClass : NotifyPropertyChangeObject
    {
        /// <summary>
        /// Keeps the raw identification reply as received. The parsed parts are stored separately
        /// in Manufacturer, Model, Serialnumber and Version.
        /// </summary>
        string _idn = null;
        string _DeviceName = null;

        /// <summary>
        /// The Start, Stop and Reset fields are set back to false right after each set, so they
        /// work as one-shot commands rather than lasting state.
        /// </summary>
        bool _IntegratorEnable = false;
        IntegratorModeType _IntegratorMode;
        float _IntegratorDuration;
        DateTime _IntegratorStarttime;
        bool _IntegratorStart = false;
        bool _IntegratorStop = false;
        bool _IntegratorReset = false;

        bool _PeakHoldEnable = false;
        bool _PeakHoldReset = false;

        /// <summary>
        /// Six identical limit groups, each with a high bound, a low bound, the measured item it
        /// watches and an on/off flag. Each group maps to the CHAN{0}:LIMn entries of
        /// SCPItoSettings, which are gated on an option.
        /// </summary>
        float _Limit1High;
        float _Limit1Low;
        PowerMeasurementItemType _Limit1Source;
        bool _Limit1Activate;
        float _Limit2High;
        float _Limit2Low;
        PowerMeasurementItemType _Limit2Source;
        bool _Limit2Activate;
        float _Limit3High;
        float _Limit3Low;
        PowerMeasurementItemType _Limit3Source;
        bool _Limit3Activate;
        float _Limit4High;
        float _Limit4Low;
        PowerMeasurementItemType _Limit4Source;
        bool _Limit4Activate;
        float _Limit5High;
        float _Limit5Low;
        PowerMeasurementItemType _Limit5Source;
        bool _Limit5Activate;
        float _Limit6High;
        float _Limit6Low;
        PowerMeasurementItemType _Limit6Source;
        bool _Limit6Activate;


        /// <summary>
        /// The field is public, but writing it directly bypasses ApplyPropertyChange, so
        /// CHAN{0}:NAME is not flagged. Only the Name setter flags it.
        /// </summary>
        public string _Name = null;

        bool _AinEnable = false;

        bool _AoutEnable = false;
        AOutModeType _AoutMode;

        bool _DinEnable = false;
        DInModeType _DinMode;
        bool _DinIvert = false;

        bool _DoutEnable = false;
        DOutModeType _DoutMode;
        bool _DoutIvert = false;


        bool _SensorEnable = false;
        SensorModeType _SensorType;
        float _SensorShuntResistance;
        float _SensorClampRatio;
        float _SensorRange;

        AcqModeType _AcqMode;
        AcqSyncType _AcqSync;
        bool _BWLFilter = false;
        bool _FrequencyFilter = false;
        bool _DigitalFilter = false;

        bool _AutorangeCurrent = false;
        bool _AutorangeVoltage = false;
        bool _InvertCurrent = false;
        bool _InvertVoltage = false;
        ushort _CFCurrent;
        ushort _CFVoltage;
        float _RangeCurrent;              
        float _RangeVoltage;
        /// <summary>
        /// The ordered list of measurement items for the channel. The constructor sets a four-item
        /// default, and getDeviceSettings sends the list comma-joined through
        /// PowerMeasurementItemList.TypesToString.
        /// </summary>
        PowerMeasurementItemType[] _Measument;
        public DataFomatType _DataFomat;

        ViewType _ViewMode;

        /// <summary>
        /// FifoMode and InrushAutoTrigger have no SCPItoSettings entry, so getDeviceSettings never
        /// sends them. The other inrush fields each map to a CHAN{0}:INR entry.
        /// </summary>
        FifiModeType _FifoMode;
        bool _InrushAutoTrigger;
        bool _InrushActivate;
        float _InrushTime;
        InrushTriggerModeType _InrushTriggerMode;
        InrushTriggerSlopeType _InrushTriggerVoltageSlope;
        float _InrushTriggerVoltageLevel;
        InrushTriggerSlopeType _InrushTriggerCurrentSlope;
        float _InrushTriggerCurrentLevel;     

        /// <summary>
        /// Each entry pairs an SCPI command template with a property name, the value type used for
        /// parsing, and optionally an option or a trailing true. A {0} in a template is replaced by
        /// Channel. A dotted name such as OperationRegister.PTRansition addresses a property of a
        /// register object rather than of this class. Entries are emitted in table order, so each
        /// register's three entries and the channel entries keep this sequence on the wire. The
        /// trailing true appears only on the one-shot Start, Stop, Reset and PeakHoldReset entries.
        /// </summary>
        public SettingStruct[] SCPItoSettings = 
        { 
            new SettingStruct("*IDN", "IdentificationString", typeof(string)),
            new SettingStruct("*OPT", "Options", typeof(HMC8015OptionType[])),



            new SettingStruct("STATus:QUEStionable:ENABle", "QuestioanableRegister.EnableEventRegister", typeof(UInt16 )),
            new SettingStruct("STATus:QUEStionable:PTRansition", "QuestioanableRegister.PTRansition", typeof(UInt16 )),
            new SettingStruct("STATus:QUEStionable:NTRansition", "QuestioanableRegister.NTRansition", typeof(UInt16 )),

            new SettingStruct("STATus:OPERation:ENABle", "OperationRegister.EnableEventRegister", typeof(UInt16 )),
            new SettingStruct("STATus:OPERation:PTRansition", "OperationRegister.PTRansition", typeof(UInt16 )),
            new SettingStruct("STATus:OPERation:NTRansition", "OperationRegister.NTRansition", typeof(UInt16 )),

            


            new SettingStruct("INTegrator:STAT", "IntegratorEnable", typeof(System.Boolean)),
            new SettingStruct("INTegrator:MODE", "IntegratorMode", typeof(IntegratorModeType)),
            new SettingStruct("INTegrator:DUR", "IntegratorDuration", typeof(float)),
            new SettingStruct("INTegrator:STIM", "IntegratorStarttime", typeof(DateTime)),
            new SettingStruct("INTegrator:STAR", "IntegratorStart", typeof(bool), true),
            new SettingStruct("INTegrator:STOP", "IntegratorStop", typeof(bool), true),
            new SettingStruct("INTegrator:RES", "IntegratorReset", typeof(bool), true),
            
            

            new SettingStruct("CHAN{0}:LIM1:HIGH", "Limit1High", typeof(float), HMC8015OptionType.HMC8015_OPT_C001_RACK32),
            new SettingStruct("CHAN{0}:LIM1:LOW", "Limit1Low", typeof(float), HMC8015OptionType.HMC8015_OPT_C001_RACK32),
            new SettingStruct("CHAN{0}:LIM1:SOUR", "Limit1Source", typeof(PowerMeasurementItemType), HMC8015OptionType.HMC8015_OPT_C001_RACK32),
            new SettingStruct("CHAN{0}:LIM1:STAT", "Limit1Activate", typeof(bool), HMC8015OptionType.HMC8015_OPT_C001_RACK32),
            new SettingStruct("CHAN{0}:LIM2:HIGH", "Limit2High", typeof(float), HMC8015OptionType.HMC8015_OPT_C001_RACK32),
            new SettingStruct("CHAN{0}:LIM2:LOW", "Limit2Low", typeof(float), HMC8015OptionType.HMC8015_OPT_C001_RACK32),
            new SettingStruct("CHAN{0}:LIM2:SOUR", "Limit2Source", typeof(PowerMeasurementItemType), HMC8015OptionType.HMC8015_OPT_C001_RACK32),
            new SettingStruct("CHAN{0}:LIM2:STAT", "Limit2Activate", typeof(bool), HMC8015OptionType.HMC8015_OPT_C001_RACK32),
            new SettingStruct("CHAN{0}:LIM3:HIGH", "Limit3High", typeof(float), HMC8015OptionType.HMC8015_OPT_C001_RACK32),
            new SettingStruct("CHAN{0}:LIM3:LOW", "Limit3Low", typeof(float), HMC8015OptionType.HMC8015_OPT_C001_RACK32),
            new SettingStruct("CHAN{0}:LIM3:SOUR", "Limit3Source", typeof(PowerMeasurementItemType), HMC8015OptionType.HMC8015_OPT_C001_RACK32),
            new SettingStruct("CHAN{0}:LIM3:STAT", "Limit3Activate", typeof(bool), HMC8015OptionType.HMC8015_OPT_C001_RACK32),
            new SettingStruct("CHAN{0}:LIM4:HIGH", "Limit4High", typeof(float), HMC8015OptionType.HMC8015_OPT_C001_RACK32),
            new SettingStruct("CHAN{0}:LIM4:LOW", "Limit4Low", typeof(float), HMC8015OptionType.HMC8015_OPT_C001_RACK32),
            new SettingStruct("CHAN{0}:LIM4:SOUR", "Limit4Source", typeof(PowerMeasurementItemType), HMC8015OptionType.HMC8015_OPT_C001_RACK32),
            new SettingStruct("CHAN{0}:LIM4:STAT", "Limit4Activate", typeof(bool), HMC8015OptionType.HMC8015_OPT_C001_RACK32),
            new SettingStruct("CHAN{0}:LIM5:HIGH", "Limit5High", typeof(float), HMC8015OptionType.HMC8015_OPT_C001_RACK32),
            new SettingStruct("CHAN{0}:LIM5:LOW", "Limit5Low", typeof(float), HMC8015OptionType.HMC8015_OPT_C001_RACK32),
            new SettingStruct("CHAN{0}:LIM5:SOUR", "Limit5Source", typeof(PowerMeasurementItemType), HMC8015OptionType.HMC8015_OPT_C001_RACK32),
            new SettingStruct("CHAN{0}:LIM5:STAT", "Limit5Activate", typeof(bool), HMC8015OptionType.HMC8015_OPT_C001_RACK32),
            new SettingStruct("CHAN{0}:LIM6:HIGH", "Limit6High", typeof(float), HMC8015OptionType.HMC8015_OPT_C001_RACK32),
            new SettingStruct("CHAN{0}:LIM6:LOW", "Limit6Low", typeof(float), HMC8015OptionType.HMC8015_OPT_C001_RACK32),
            new SettingStruct("CHAN{0}:LIM6:SOUR", "Limit6Source", typeof(PowerMeasurementItemType), HMC8015OptionType.HMC8015_OPT_C001_RACK32),
            new SettingStruct("CHAN{0}:LIM6:STAT", "Limit6Activate", typeof(bool), HMC8015OptionType.HMC8015_OPT_C001_RACK32),



            new SettingStruct("CHAN{0}:PEAK:ACT", "PeakHoldEnable", typeof(bool)),
            new SettingStruct("CHAN{0}:PEAK:RESET", "PeakHoldReset", typeof(bool), true),



            new SettingStruct("CHAN{0}:SENS", "SensorEnable", typeof(bool), HMC8015OptionType.HMC8015_OPT_C001_RACK32),
            new SettingStruct("CHAN{0}:SENS:MODE", "SensorType", typeof(SensorModeType), HMC8015OptionType.HMC8015_OPT_C001_RACK32),
            new SettingStruct("CHAN{0}:SENS:CCL", "SensorClampRatio", typeof(float), HMC8015OptionType.HMC8015_OPT_C001_RACK32),
            new SettingStruct("CHAN{0}:SENS:EXTS", "SensorShuntResistance", typeof(float), HMC8015OptionType.HMC8015_OPT_C001_RACK32),
            new SettingStruct("CHAN{0}:SENS:RANG", "SensorRange", typeof(float), HMC8015OptionType.HMC8015_OPT_C001_RACK32),

            new SettingStruct("CHAN{0}:AINP", "AinEnable", typeof(bool), HMC8015OptionType.HMC8015_OPT_C001_RACK32),

            new SettingStruct("CHAN{0}:AOUT", "AoutEnable", typeof(bool), HMC8015OptionType.HMC8015_OPT_C001_RACK32),
            new SettingStruct("CHAN{0}:AOUT:MODE", "AoutMode", typeof(AOutModeType), HMC8015OptionType.HMC8015_OPT_C001_RACK32),

            new SettingStruct("CHAN{0}:DINP", "DinEnable", typeof(bool), HMC8015OptionType.HMC8015_OPT_C001_RACK32),
            new SettingStruct("CHAN{0}:DINP:MODE", "DinMode", typeof(DInModeType), HMC8015OptionType.HMC8015_OPT_C001_RACK32),
            new SettingStruct("CHAN{0}:DINP:INV", "DinIvert", typeof(float), HMC8015OptionType.HMC8015_OPT_C001_RACK32),

            new SettingStruct("CHAN{0}:DOUT", "DoutEnable", typeof(bool), HMC8015OptionType.HMC8015_OPT_C001_RACK32),
            new SettingStruct("CHAN{0}:DOUT:MODE", "DoutMode", typeof(DOutModeType), HMC8015OptionType.HMC8015_OPT_C001_RACK32),
            new SettingStruct("CHAN{0}:DOUT:INV", "DoutIvert", typeof(bool), HMC8015OptionType.HMC8015_OPT_C001_RACK32),



            new SettingStruct("CHAN{0}:VOLT:RANG", "RangeVoltage", typeof(float)),
            new SettingStruct("CHAN{0}:VOLT:CFAC", "CFVoltage", typeof(uint)),
            new SettingStruct("CHAN{0}:VOLT:INV", "InvertVoltage", typeof(bool)),
            new SettingStruct("CHAN{0}:VOLT:RANG:AUTO", "AutorangeVoltage", typeof(bool)),
            
            new SettingStruct("CHAN{0}:CURR:RANG", "RangeCurrent", typeof(float)),
            new SettingStruct("CHAN{0}:CURR:CFAC", "CFCurrent", typeof(uint)),
            new SettingStruct("CHAN{0}:CURR:INV", "InvertCurrent", typeof(bool)),
            new SettingStruct("CHAN{0}:CURR:RANG:AUTO", "AutorangeCurrent", typeof(bool)),
            
            new SettingStruct("CHAN{0}:MODE", "AcqMode", typeof(AcqModeType)),
            new SettingStruct("CHAN{0}:MODE:PLL", "AcqSync", typeof(AcqSyncType)),
            new SettingStruct("CHAN{0}:MODE:FREQ", "FrequencyFilter", typeof(bool)),
            new SettingStruct("CHAN{0}:MODE:ANAL", "BWLFilter", typeof(bool)),
            new SettingStruct("CHAN{0}:MODE:DIG", "DigitalFilter", typeof(bool)),

            new SettingStruct("CHAN{0}:MEAS:FUNC", "Measument", typeof(PowerMeasurementItemType[])),
            new SettingStruct("CHAN{0}:MEAS:FORM", "DataFomat", typeof(DataFomatType)),

            new SettingStruct("CHAN{0}:NAME", "Name", typeof(string)),

            new SettingStruct("CHAN{0}:INR:ACT", "InrushActivate", typeof(bool), HMC8015OptionType.HMC8015_OPT_C001_RACK32),
            new SettingStruct("CHAN{0}:INR:TIME", "InrushTime", typeof(float), HMC8015OptionType.HMC8015_OPT_C001_RACK32),
            new SettingStruct("CHAN{0}:INR:TRIG", "InrushTriggerMode", typeof(InrushTriggerModeType), HMC8015OptionType.HMC8015_OPT_C001_RACK32),
            new SettingStruct("CHAN{0}:INR:VOLT:SLOP", "InrushTriggerVoltageSlope", typeof(InrushTriggerSlopeType), HMC8015OptionType.HMC8015_OPT_C001_RACK32),
            new SettingStruct("CHAN{0}:INR:VOLT:LEV", "InrushTriggerVoltageLevel", typeof(float), HMC8015OptionType.HMC8015_OPT_C001_RACK32),
            new SettingStruct("CHAN{0}:INR:CURR:SLOP", "InrushTriggerCurrentSlope", typeof(InrushTriggerSlopeType), HMC8015OptionType.HMC8015_OPT_C001_RACK32),
            new SettingStruct("CHAN{0}:INR:CURR:LEV", "InrushTriggerCurrentLevel", typeof(float), HMC8015OptionType.HMC8015_OPT_C001_RACK32),


            new SettingStruct("VIEW", "ViewMode", typeof(ViewType), HMC8015OptionType.HMC8015_OPT_C001_RACK32),
            new SettingStruct("SYST:NAME", "DeviceName", typeof(string)),
        };



        /// <summary>
        /// The two register objects are created before anything else, because getDeviceSettings and
        /// setDeviceSettings dereference them without null checks.
        /// </summary>
        public HMC8015SettingsClass()
        {

            QuestioanableRegister = new HMC8015QuestioanableStatusRegisterClass();
            OperationRegister = new HMC8015OperationStatusRegisterClass();

            // The default measurement list is P, URMS, FU and IRMS, in that order, with ASCII data
            // format. Channel 1 means device-wide entries are also sent by getDeviceSettings.
            Measument = new PowerMeasurementItemType[] {PowerMeasurementItemType.P, PowerMeasurementItemType.URMS, PowerMeasurementItemType.FU, PowerMeasurementItemType.IRMS};
            DataFomat = DataFomatType.ASC;
            Channel = 1;
            // NaN marks that no identification string has been parsed yet. A failed parse in
            // IdentificationString sets 0 instead, so the two cases stay distinct.
            Version = float.NaN;
            RemoteLock = true;
            ScpiCommands = new List<string>();
            // This runs through the InrushTime setter and its inrush side effects. Any
            // notification it raises reaches no SelectPropertyAsChanged call yet, because the
            // handler is attached only below.
            InrushTime = 0.016f;

            // The handler is attached last so that none of the default assignments above flags an
            // SCPItoSettings entry. A fresh instance therefore sends nothing until a property is
            // changed.
            PropertyChanged += new PropertyChangedEventHandler(HMC8015SettingsClass_PropertyChanged);
        }
        /// <summary>
        /// Set by SelectPropertyAsChanged whenever any name is flagged, even a name with no table
        /// entry. It is cleared at the end of getDeviceSettings.
        /// </summary>
        public bool PropertysIsChanged
        {
            get;
            set;
        }






        #region Device Info

        #region SCPI Com

        /// <summary>
        /// True only when the queue exists and holds at least one command. getDeviceSettings checks
        /// this before sending and clearing the queue.
        /// </summary>
        [Description("")]
        [Category("SCPI")]
        public bool IsScpiCommandsAvailable { get { if (ScpiCommands == null) return false; if (ScpiCommands.Count > 0) return true; return false; } }

        /// <summary>
        /// Raw commands queued by callers. getDeviceSettings appends them after all table commands,
        /// in queue order, and then empties the list.
        /// </summary>
        [Description("")]
        [Category("SCPI")]
        public List<string> ScpiCommands { get; set; }

        #endregion


        /// <summary>
        /// Substituted for {0} in table templates and in queued commands. When it is above 1,
        /// entries whose template has no {0} are skipped by getDeviceSettings; these include the
        /// status registers, VIEW and SYST:NAME.
        /// </summary>
        [Description("")]
        [Category("General")]
        public UInt32 Channel { get; set; }

        [Category("General"), Description("")]
        public bool RemoteLock { get; set; }

        [Description("")]
        [Category("General")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public HMC8015OperationStatusRegisterClass OperationRegister { get; set; }

        [Category("General")]
        [Description("")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public HMC8015QuestioanableStatusRegisterClass QuestioanableRegister { get; set; }
        
        /// <summary>
        /// The setter is private, so this is filled only by reflection in setDeviceSettings from
        /// the *OPT reply. It stays null until then, and while it is null IsCommandAllowed rejects
        /// every option-gated entry.
        /// </summary>
        [Category("General")]
        [Description("")]
        public HMC8015OptionType[] Options { get; private set; }

        /// <summary>
        /// Joins the options with newlines and trims the final one. Options A and B give "A\nB";
        /// null or an empty array gives "".
        /// </summary>
        public string OptionsString
        {
            get 
            {
                if (Options == null)
                    return "";

                string str = "";
                foreach (var item in Options)
                {
                    str += item.ToString() + "\n";
                }

                if (str != "")
                    str = str.Remove(str.Length - 1, 1);

                return str;
            }
        }

        /// <summary>
        /// The setter splits a comma-separated reply into its four parts: manufacturer, model,
        /// serial number and version.
        /// </summary>
        [Description("")]
        [Category("General")]
        public string IdentificationString
        {
            get
            {
                return _idn;
            }
            set
            {
                _idn = value;
                // A null or empty reply is stored but not parsed, so the four parts keep their
                // earlier values. On a fresh instance Version stays NaN.
                if (_idn == null || _idn == "")
                    return;

                // A reply of "A,B,C,1.05" gives iString = {"A", "B", "C", "1.05"}. Field 2 is the
                // serial number and field 3 is the version.
                string[] iString = _idn.Split(",".ToCharArray());

                try
                {
                    Manufacturer = iString[0];
                    Model = iString[1];
                    // The dot is replaced by the current culture's currency decimal separator
                    // before parsing. In a culture that uses a comma, "1.05" becomes "1,05", which
                    // parses to 1.05. Version is assigned before Serialnumber, so a bad version
                    // skips that assignment and goes to the catch.
                    Version = float.Parse(iString[3].Replace(".", CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator));
                    Serialnumber = iString[2];
                }
                catch
                {
                    // Fewer than four fields, or a version that does not parse, blanks all four
                    // parts and sets Version to 0.
                    Manufacturer = "";
                    Model = "";
                    Version = 0;
                    Serialnumber = "";
                }
            }
        }


        [Category("General")]
        [Description("")]
        public float Version { get; private set; }

        [Description("")]
        [Category("General")]
        public string Manufacturer { get; private set; }

        [Description("")]
        [Category("General")]
        public string Model { get; private set; }

        [Category("General")]
        [Description("")]
        public string Serialnumber { get; private set; }


        /// <summary>
        /// Maps to SYST:NAME, which has no {0}, so it is sent only while Channel is 1 or less. It
        /// is sent wrapped in double quotes.
        /// </summary>
        [Category("General")]
        [Description("")]
        public string DeviceName 
        {
            set
            { this.ApplyPropertyChange(ref _DeviceName, x => x._DeviceName, value); }
            get
            { return _DeviceName; }
        }

        #endregion



        #region Integrator


        [Category("Integrator")]
        [Description("")]
        public bool IntegratorEnable
        {
            set
            { this.ApplyPropertyChange(ref _IntegratorEnable, x => x._IntegratorEnable, value); }
            get
            { return _IntegratorEnable; }
        }

        [Category("Integrator")]
        [Description("")]
        public IntegratorModeType IntegratorMode
        {
            set
            { this.ApplyPropertyChange(ref _IntegratorMode, x => x._IntegratorMode, value); }
            get
            { return _IntegratorMode; }
        }

        [Description("")]
        [Category("Integrator")]
        public float IntegratorDuration
        {
            set
            { this.ApplyPropertyChange(ref _IntegratorDuration, x => x._IntegratorDuration, value); }
            get
            { return _IntegratorDuration; }
        }


        /// <summary>
        /// A TimeSpan view of IntegratorDuration, which is stored in seconds. Writing this property
        /// goes through the IntegratorDuration setter, so the change is flagged.
        /// </summary>
        [Category("Integrator")]
        [Description("")]
        public TimeSpan IntegratorDurationSpan
        {
            // TotalSeconds is narrowed to float. A span of 90 s stores 90.
            set { IntegratorDuration = (float)value.TotalSeconds; }
            // The cast applies to the float before the multiplication, so fractional seconds are
            // dropped. 2.7 becomes 2, and 2 * 10,000,000 ticks gives a span of exactly 2 s.
            get { return new TimeSpan((long)_IntegratorDuration * 10000000); }
        }

        [Category("Integrator")]
        [Description("")]
        public DateTime IntegratorStarttime
        {
            set
            { this.ApplyPropertyChange(ref _IntegratorStarttime, x => x._IntegratorStarttime, value); }
            get
            { return _IntegratorStarttime; }
        }


        /// <summary>
        /// A one-shot command property. Setting true flags INTegrator:STAR and also turns
        /// IntegratorEnable on, which flags INTegrator:STAT.
        /// </summary>
        [Description("")]
        [Category("Integrator")]
        public bool IntegratorStart
        {
            set
            {
                this.ApplyPropertyChange(ref _IntegratorStart, x => x._IntegratorStart, value);
                // Only a true value enables the integrator. Setting false neither disables it nor
                // touches IntegratorEnable.
                if (value)
                    IntegratorEnable = true;

                // The field is cleared without notification, so the getter reads false again and
                // the next true is once more seen as a change.
                _IntegratorStart = false;
            }
            get
            { return _IntegratorStart; }
        }

        /// <summary>
        /// Same one-shot pattern as IntegratorStart, but with no side effect on IntegratorEnable.
        /// </summary>
        [Description("")]
        [Category("Integrator")]
        public bool IntegratorStop
        {
            set
            {
                this.ApplyPropertyChange(ref _IntegratorStop, x => x._IntegratorStop, value);
                // Cleared silently so that every later true counts as a new change and is flagged
                // again.
                _IntegratorStop = false;
            }
            get
            { return _IntegratorStop; }
        }

        /// <summary>
        /// One-shot like IntegratorStop. Each true flags INTegrator:RES once.
        /// </summary>
        [Description("")]
        [Category("Integrator")]
        public bool IntegratorReset
        {
            set
            {
                this.ApplyPropertyChange(ref _IntegratorReset, x => x._IntegratorReset, value);
                _IntegratorReset = false;
            }
            get
            { return _IntegratorReset; }
        }

        #endregion

        #region Peak hold

        [Description("")]
        [Category("Peak hold")]
        public bool PeakHoldEnable
        {
            set
            { this.ApplyPropertyChange(ref _PeakHoldEnable, x => x._PeakHoldEnable, value); }
            get
            { return _PeakHoldEnable; }
        }

        /// <summary>
        /// One-shot property mapped to CHAN{0}:PEAK:RESET. It is cleared right after the change is
        /// applied, so the getter normally reads false.
        /// </summary>
        [Category("Peak hold")]
        [Description("")]
        public bool PeakHoldReset
        {
            set
            {
                this.ApplyPropertyChange(ref _PeakHoldReset, x => x._PeakHoldReset, value);
                _PeakHoldReset = false;
            }
            get
            { return _PeakHoldReset; }
        }

        #endregion

        #region Limits

        /// <summary>
        /// The six limit groups share one pattern: each setter flags its own CHAN{0}:LIMn entry.
        /// None of them checks that Low is below High.
        /// </summary>
        [Category("Limits")]
        [Description("")]
        public float Limit1High
        {
            set
            { this.ApplyPropertyChange(ref _Limit1High, x => x._Limit1High, value); }
            get
            { return _Limit1High; }
        }

        [Category("Limits")]
        [Description("")]
        public float Limit1Low
        {
            set
            { this.ApplyPropertyChange(ref _Limit1Low, x => x._Limit1Low, value); }
            get
            { return _Limit1Low; }
        }

        [Description("")]
        [Category("Limits")]
        public PowerMeasurementItemType Limit1Source
        {
            set
            { this.ApplyPropertyChange(ref _Limit1Source, x => x._Limit1Source, value); }
            get
            { return _Limit1Source; }
        }

        [Category("Limits")]
        [Description("")]
        public bool Limit1Activate
        {
            set
            { this.ApplyPropertyChange(ref _Limit1Activate, x => x._Limit1Activate, value); }
            get
            { return _Limit1Activate; }
        }

        [Description("")]
        [Category("Limits")]
        public float Limit2High
        {
            set
            { this.ApplyPropertyChange(ref _Limit2High, x => x._Limit2High, value); }
            get
            { return _Limit2High; }
        }

        [Description("")]
        [Category("Limits")]
        public float Limit2Low
        {
            set
            { this.ApplyPropertyChange(ref _Limit2Low, x => x._Limit2Low, value); }
            get
            { return _Limit2Low; }
        }

        [Description("")]
        [Category("Limits")]
        public PowerMeasurementItemType Limit2Source
        {
            set
            { this.ApplyPropertyChange(ref _Limit2Source, x => x._Limit2Source, value); }
            get
            { return _Limit2Source; }
        }

        [Description("")]
        [Category("Limits")]
        public bool Limit2Activate
        {
            set
            { this.ApplyPropertyChange(ref _Limit2Activate, x => x._Limit2Activate, value); }
            get
            { return _Limit2Activate; }
        }

        [Category("Limits")]
        [Description("")]
        public float Limit3High
        {
            set
            { this.ApplyPropertyChange(ref _Limit3High, x => x._Limit3High, value); }
            get
            { return _Limit3High; }
        }

        [Description("")]
        [Category("Limits")]
        public float Limit3Low
        {
            set
            { this.ApplyPropertyChange(ref _Limit3Low, x => x._Limit3Low, value); }
            get
            { return _Limit3Low; }
        }

        [Description("")]
        [Category("Limits")]
        public PowerMeasurementItemType Limit3Source
        {
            set
            { this.ApplyPropertyChange(ref _Limit3Source, x => x._Limit3Source, value); }
            get
            { return _Limit3Source; }
        }

        [Category("Limits")]
        [Description("")]
        public bool Limit3Activate
        {
            set
            { this.ApplyPropertyChange(ref _Limit3Activate, x => x._Limit3Activate, value); }
            get
            { return _Limit3Activate; }
        }

        [Description("")]
        [Category("Limits")]
        public float Limit4High
        {
            set
            { this.ApplyPropertyChange(ref _Limit4High, x => x._Limit4High, value); }
            get
            { return _Limit4High; }
        }

        [Description("")]
        [Category("Limits")]
        public float Limit4Low
        {
            set
            { this.ApplyPropertyChange(ref _Limit4Low, x => x._Limit4Low, value); }
            get
            { return _Limit4Low; }
        }

        [Description("")]
        [Category("Limits")]
        public PowerMeasurementItemType Limit4Source
        {
            set
            { this.ApplyPropertyChange(ref _Limit4Source, x => x._Limit4Source, value); }
            get
            { return _Limit4Source; }
        }

        [Category("Limits")]
        [Description("")]
        public bool Limit4Activate
        {
            set
            { this.ApplyPropertyChange(ref _Limit4Activate, x => x._Limit4Activate, value); }
            get
            { return _Limit4Activate; }
        }

        [Category("Limits")]
        [Description("")]
        public float Limit5High
        {
            set
            { this.ApplyPropertyChange(ref _Limit5High, x => x._Limit5High, value); }
            get
            { return _Limit5High; }
        }

        [Category("Limits")]
        [Description("")]
        public float Limit5Low
        {
            set
            { this.ApplyPropertyChange(ref _Limit5Low, x => x._Limit5Low, value); }
            get
            { return _Limit5Low; }
        }

        [Category("Limits")]
        [Description("")]
        public PowerMeasurementItemType Limit5Source
        {
            set
            { this.ApplyPropertyChange(ref _Limit5Source, x => x._Limit5Source, value); }
            get
            { return _Limit5Source; }
        }

        [Category("Limits")]
        [Description("")]
        public bool Limit5Activate
        {
            set
            { this.ApplyPropertyChange(ref _Limit5Activate, x => x._Limit5Activate, value); }
            get
            { return _Limit5Activate; }
        }

        [Description("")]
        [Category("Limits")]
        public float Limit6High
        {
            set
            { this.ApplyPropertyChange(ref _Limit6High, x => x._Limit6High, value); }
            get
            { return _Limit6High; }
        }

        [Category("Limits")]
        [Description("")]
        public float Limit6Low
        {
            set
            { this.ApplyPropertyChange(ref _Limit6Low, x => x._Limit6Low, value); }
            get
            { return _Limit6Low; }
        }

        [Category("Limits")]
        [Description("")]
        public PowerMeasurementItemType Limit6Source
        {
            set
            { this.ApplyPropertyChange(ref _Limit6Source, x => x._Limit6Source, value); }
            get
            { return _Limit6Source; }
        }

        [Description("")]
        [Category("Limits")]
        public bool Limit6Activate
        {
            set
            { this.ApplyPropertyChange(ref _Limit6Activate, x => x._Limit6Activate, value); }
            get
            { return _Limit6Activate; }
        }

        #endregion

        /// <summary>
        /// Maps to CHAN{0}:NAME. On the way out the value is quoted; on the way in, quotes and
        /// newlines are stripped.
        /// </summary>
        [Category("General")]
        [Description("")]
        public string Name
        {
            get
            { return _Name; }
            set
            { this.ApplyPropertyChange(ref _Name, x => x._Name, value); }
        }

        #region Analog In- and Outputs

        [Description("")]
        [Category("Analog Input")]
        public bool AinEnable
        {
            set { this.ApplyPropertyChange(ref _AinEnable, x => x._AinEnable, value); }
            get { return _AinEnable; }
        }


        [Description("")]
        [Category("Analog Output")]
        public bool AoutEnable
        {
            set { this.ApplyPropertyChange(ref _AoutEnable, x => x._AoutEnable, value); }
            get { return _AoutEnable; }
        }

        [Description("")]
        [Category("Analog Output")]
        public AOutModeType AoutMode
        {
            set { this.ApplyPropertyChange(ref _AoutMode, x => x._AoutMode, value); }
            get { return _AoutMode; }
        }

        #endregion

        #region Digital In- and Outputs

        [Category("Digital Input")]
        [Description("")]
        public bool DinEnable
        {
            set { this.ApplyPropertyChange(ref _DinEnable, x => x._DinEnable, value); }
            get { return _DinEnable; }
        }

        [Description("")]
        [Category("Digital Input")]
        public DInModeType DinMode
        {
            set { this.ApplyPropertyChange(ref _DinMode, x => x._DinMode, value); }
            get { return _DinMode; }
        }

        /// <summary>
        /// The getter and setter use the bool field. When a reply is loaded, setDeviceSettings
        /// picks the parser from this bool property type, so "ON", "OFF", "1" or "0" are accepted.
        /// </summary>
        [Description("")]
        [Category("Digital Input")]
        public bool DinIvert
        {
            set { this.ApplyPropertyChange(ref _DinIvert, x => x._DinIvert, value); }
            get { return _DinIvert; }
        }


        [Category("Digital Output")]
        [Description("")]
        public bool DoutEnable
        {
            set { this.ApplyPropertyChange(ref _DoutEnable, x => x._DoutEnable, value); }
            get { return _DoutEnable; }
        }

        [Category("Digital Output")]
        [Description("")]
        public DOutModeType DoutMode
        {
            set { this.ApplyPropertyChange(ref _DoutMode, x => x._DoutMode, value); }
            get { return _DoutMode; }
        }

        [Description("")]
        [Category("Digital Output")]
        public bool DoutIvert
        {
            set { this.ApplyPropertyChange(ref _DoutIvert, x => x._DoutIvert, value); }
            get { return _DoutIvert; }
        }

        #endregion

        #region Sensor

        [Description("")]
        [Category("Sensor")]
        public bool SensorEnable
        {
            set { this.ApplyPropertyChange(ref _SensorEnable, x => x._SensorEnable, value); }
            get { return _SensorEnable; }
        }

        [Description("")]
        [Category("Sensor")]
        public SensorModeType SensorType
        {
            set { this.ApplyPropertyChange(ref _SensorType, x => x._SensorType, value); }
            get { return _SensorType; }
        }

        [Description("")]
        [Category("Sensor")]
        public float SensorShuntResistance
        {
            set { this.ApplyPropertyChange(ref _SensorShuntResistance, x => x._SensorShuntResistance, value); }
            get { return _SensorShuntResistance; }
        }

        [Description("")]
        [Category("Sensor")]
        public float SensorClampRatio
        {
            set { this.ApplyPropertyChange(ref _SensorClampRatio, x => x._SensorClampRatio, value); }
            get { return _SensorClampRatio; }
        }

        [Description("")]
        [Category("Sensor")]
        public float SensorRange
        {
            set { this.ApplyPropertyChange(ref _SensorRange, x => x._SensorRange, value); }
            get { return _SensorRange; }
        }

        #endregion

        #region ACQ


        [Category("ACQ")]
        [Description("")]
        public AcqModeType AcqMode
        {
            set { this.ApplyPropertyChange(ref _AcqMode, x => x._AcqMode, value); }
            get { return _AcqMode; }
        }

        [Description("")]
        [Category("ACQ")]
        public AcqSyncType AcqSync
        {
            set { this.ApplyPropertyChange(ref _AcqSync, x => x._AcqSync, value); }
            get { return _AcqSync; }
        }

        [Description("")]
        [Category("ACQ")]
        public bool BWLFilter
        {
            set { this.ApplyPropertyChange(ref _BWLFilter, x => x._BWLFilter, value); }
            get { return _BWLFilter; }
        }

        [Description("")]
        [Category("ACQ")]
        public bool FrequencyFilter
        {
            set { this.ApplyPropertyChange(ref _FrequencyFilter, x => x._FrequencyFilter, value); }
            get { return _FrequencyFilter; }
        }

        [Description("")]
        [Category("ACQ")]
        public bool DigitalFilter
        {
            set { this.ApplyPropertyChange(ref _DigitalFilter, x => x._DigitalFilter, value); }
            get { return _DigitalFilter; }
        }

        [Description("")]
        [Category("ACQ")]
        public bool AutorangeCurrent
        {
            set { this.ApplyPropertyChange(ref _AutorangeCurrent, x => x._AutorangeCurrent, value); }
            get { return _AutorangeCurrent; }
        }


        [Category("ACQ")]
        [Description("")]
        public bool AutorangeVoltage
        {
            set { this.ApplyPropertyChange(ref _AutorangeVoltage, x => x._AutorangeVoltage, value); }
            get { return _AutorangeVoltage; }
        }

        [Description("")]
        [Category("ACQ")]
        public bool InvertCurrent
        {
            set { this.ApplyPropertyChange(ref _InvertCurrent, x => x._InvertCurrent, value); }
            get { return _InvertCurrent; }
        }

        [Category("ACQ")]
        [Description("")]
        public bool InvertVoltage
        {
            set { this.ApplyPropertyChange(ref _InvertVoltage, x => x._InvertVoltage, value); }
            get { return _InvertVoltage; }
        }


        /// <summary>
        /// The property is ushort, so setDeviceSettings parses replies with UInt16.Parse. It
        /// chooses the parser by the property type, not by the type listed in the table entry.
        /// </summary>
        [Category("ACQ")]
        [Description("")]
        public ushort CFCurrent
        {
            set { this.ApplyPropertyChange(ref _CFCurrent, x => x._CFCurrent, value); }
            get { return _CFCurrent; }
        }

        [Description("")]
        [Category("ACQ")]
        public ushort CFVoltage
        {
            set { this.ApplyPropertyChange(ref _CFVoltage, x => x._CFVoltage, value); }
            get { return _CFVoltage; }
        }


        [Category("ACQ")]
        [Description("")]
        public float RangeCurrent
        {
            set { this.ApplyPropertyChange(ref _RangeCurrent, x => x._RangeCurrent, value); }
            get { return _RangeCurrent; }
        }

        [Description("")]
        [Category("ACQ")]
        public float RangeVoltage
        {
            set { this.ApplyPropertyChange(ref _RangeVoltage, x => x._RangeVoltage, value); }
            get { return _RangeVoltage; }
        }


        /// <summary>
        /// Replacing the array flags CHAN{0}:MEAS:FUNC. getDeviceSettings sends the whole list
        /// comma-joined, and replies are parsed back with PowerMeasurementItemList.ParseTypes.
        /// </summary>
        [Category("ACQ")]
        [Description("")]
        public PowerMeasurementItemType[] Measument
        {
            set { this.ApplyPropertyChange(ref _Measument, x => x._Measument, value); }
            get { return _Measument; }
        }

        [Description("")]
        [Category("ACQ")]
        public DataFomatType DataFomat
        {
            set { this.ApplyPropertyChange(ref _DataFomat, x => x._DataFomat, value); }
            get { return _DataFomat; }
        }

        #endregion


        /// <summary>
        /// Maps to VIEW, which is device-wide and gated on an option. It is sent only when Channel
        /// is 1 or less and Options contains that option.
        /// </summary>
        [Description("")]
        [Category("View")]
        public ViewType ViewMode
        {
            set { this.ApplyPropertyChange(ref _ViewMode, x => x._ViewMode, value); }
            get { return _ViewMode; }
        }


        #region Inrush

        /// <summary>
        /// Has no field or table entry of its own; it reads and writes ViewMode. True selects the
        /// INR view. False selects NUM, even if the view was some third mode before.
        /// </summary>
        [Description("")]
        [Category("Inrush")]
        public bool InrushMode
        {
            get
            {
                if (_ViewMode == ViewType.INR)
                    return true;
                else
                    return false;
            }
            set
            {
                if (value)
                    ViewMode = ViewType.INR;
                else
                    ViewMode = ViewType.NUM;
            }
        }


        /// <summary>
        /// Notifies on change but has no table entry, so getDeviceSettings never turns it into a
        /// command.
        /// </summary>
        [Description("")]
        [Category("Inrush")]
        public FifiModeType FifoMode
        {
            set { this.ApplyPropertyChange(ref _FifoMode, x => x._FifoMode, value); }
            get { return _FifoMode; }
        }

        /// <summary>
        /// The value is stored directly, without ApplyPropertyChange, so this property raises no
        /// change notification of its own.
        /// </summary>
        [Description("")]
        [Category("Inrush")]
        public bool InrushAutoTrigger
        {
            set 
            {
                _InrushAutoTrigger = value;

                // Turning auto trigger on also switches InrushActivate on when it was off, and
                // that change is flagged. Turning it off leaves InrushActivate as it is.
                if (InrushActivate == false)
                {
                    if (value == true)
                        InrushActivate = true;
                }
            }
            get { return _InrushAutoTrigger; }
        }

        [Category("Inrush")]
        [Description("")]
        public bool InrushActivate
        {
            set { this.ApplyPropertyChange(ref _InrushActivate, x => x._InrushActivate, value); }
            get { return _InrushActivate; }
        }

        [Description("")]
        [Category("Inrush")]
        public float InrushTime
        {
            set
            {
                this.ApplyPropertyChange(ref _InrushTime, x => x._InrushTime, value);
                // Any change the user makes to an inrush parameter turns off an active capture, so
                // the new value is not applied to a capture already running.
                if (InrushActivate && IsTrackingEnabled())
                    InrushActivate = false;

                // Auto trigger is cleared here only while tracking is enabled. The trigger setters
                // below clear it unconditionally, even during a setDeviceSettings load.
                if (IsTrackingEnabled())
                    InrushAutoTrigger = false;
            }
            get { return _InrushTime; }
        }


        /// <summary>
        /// The same pattern is shared by this setter and the three slope and level setters below
        /// it. They store and flag the value, switch InrushActivate off while tracking is on, and
        /// always clear InrushAutoTrigger.
        /// </summary>
        [Description("")]
        [Category("Inrush")]
        public InrushTriggerModeType InrushTriggerMode
        {
            set
            {
                this.ApplyPropertyChange(ref _InrushTriggerMode, x => x._InrushTriggerMode, value);   
                         
                if(InrushActivate && IsTrackingEnabled())
                    InrushActivate = false;

                // This runs regardless of tracking, so loading the trigger mode from a reply also
                // clears InrushAutoTrigger.
                InrushAutoTrigger = false;
            }
            get { return _InrushTriggerMode; }
        }

        [Category("Inrush")]
        [Description("")]
        public InrushTriggerSlopeType InrushTriggerVoltageSlope
        {
            set
            {
                this.ApplyPropertyChange(ref _InrushTriggerVoltageSlope, x => x._InrushTriggerVoltageSlope, value);
                if (InrushActivate && IsTrackingEnabled())
                    InrushActivate = false;

                InrushAutoTrigger = false;
            }
            get { return _InrushTriggerVoltageSlope; }
        }

        [Description("")]
        [Category("Inrush")]
        public float InrushTriggerVoltageLevel
        {
            set
            {
                this.ApplyPropertyChange(ref _InrushTriggerVoltageLevel, x => x._InrushTriggerVoltageLevel, value); 
                if (InrushActivate && IsTrackingEnabled())
                    InrushActivate = false;

                InrushAutoTrigger = false;
            }
            get { return _InrushTriggerVoltageLevel; }
        }

        [Category("Inrush")]
        [Description("")]
        public InrushTriggerSlopeType InrushTriggerCurrentSlope
        {
            set
            {
                this.ApplyPropertyChange(ref _InrushTriggerCurrentSlope, x => x._InrushTriggerCurrentSlope, value);  
                if (InrushActivate && IsTrackingEnabled())
                    InrushActivate = false;

                InrushAutoTrigger = false;
            }
            get { return _InrushTriggerCurrentSlope; }
        }

        [Category("Inrush")]
        [Description("")]
        public float InrushTriggerCurrentLevel
        {
            set
            {
                this.ApplyPropertyChange(ref _InrushTriggerCurrentLevel, x => x._InrushTriggerCurrentLevel, value);  
                if (InrushActivate && IsTrackingEnabled())
                    InrushActivate = false;

                InrushAutoTrigger = false;
            }
            get { return _InrushTriggerCurrentLevel; }
        }

        #endregion


        #region Automatic Settngs IO




        /// <summary>
        /// Loads a single reply into the property named by a SCPItoSettings name. Plain names
        /// address this object; names such as OperationRegister.PTRansition address a register
        /// object. A name that is not in the table throws. A reply that does not fit the property's
        /// type throws from the parse call.
        /// </summary>
        public void setDeviceSettings(string PropertyName, string scpi)
        {
            // A plain name gives one segment. A register name gives two segments: the register,
            // then its property.
            string[] str = PropertyName.Split('.');

            PropertyInfo para = null;
            object reval = null;
            
            object mainObj = this;

            string Mainobj = "";
            SettingStruct ss = new SettingStruct();
            foreach (string item in str)
            {
                // The match is against the whole PropertyName, not the current segment, so every
                // segment finds the same entry. For an unknown name the loop body never runs and
                // para stays null.
                foreach (SettingStruct item2 in SCPItoSettings)
                {
                    if (item2.Name == PropertyName)
                    {
                        // A register name as the first segment moves the target object from this
                        // instance to that register. It also records the register name, so later
                        // segments can fetch the register again.
                        if (item == "QuestioanableRegister")
                        {
                            mainObj = QuestioanableRegister;
                            Mainobj = item;
                        }
                        else if (item == "OperationRegister")
                        {
                            mainObj = OperationRegister;
                            Mainobj = item;
                        }
                        else if (item == "PTRansition")
                        {
                            // For PTRansition the register is fetched again by reflection, using
                            // the name recorded in the first pass. That requires the register
                            // segment to come first.
                            mainObj = GetType().GetProperty(Mainobj).GetValue(this, null);
                        }
                        else if (item == "NTRansition")
                        {
                            mainObj = GetType().GetProperty(Mainobj).GetValue(this, null);
                        }
                    
                        // para is replaced on each segment, so the last segment decides. For
                        // QuestioanableRegister.PTRansition, the first pass looks up a property
                        // named QuestioanableRegister on the register itself, and the second pass
                        // finds PTRansition on that register.
                        para = mainObj.GetType().GetProperty(item);
                        reval = null;

                        ss = item2;
                        break;
                    }
                }
            }

            // Reached whenever PropertyName has no table entry.
            if (para == null)
                throw new Exception("Type not founded");

            if (para.PropertyType == typeof(float))
            {
                // As in IdentificationString, the dot is swapped for the current culture's
                // currency decimal separator. "230.5" becomes "230,5" in a comma culture, and the
                // result is 230.5.
                reval = float.Parse(scpi.Replace(".", CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator));
            }
            else if (para.PropertyType == typeof(UInt32))
            {
                reval = UInt32.Parse(scpi.Replace(".", CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator));
            }
            else if (para.PropertyType == typeof(bool))
            {
                // The substring tests run in this order: "1" or "ON" gives true, then "0" or "OFF"
                // gives false. A reply of "1\n" is true. Any other text throws.
                if (scpi.Contains("1") || scpi.Contains("ON"))
                {
                    reval = true;
                }
                else if (scpi.Contains("0") || scpi.Contains("OFF"))
                {
                    reval = false;
                }
                else
                {
                    throw new Exception("Format error: " + scpi + " to bool");
                }
            }
            else if (para.PropertyType == typeof(HMC8015OptionType[]))
            {
                // Each comma-separated item has its quotes removed and is parsed as an option
                // name. An unknown name throws, so nothing is assigned.
                List<HMC8015OptionType> list = new List<HMC8015OptionType>();
                foreach (string item in scpi.Split(',').ToList())
                {
                    list.Add((HMC8015OptionType)Enum.Parse(typeof(HMC8015OptionType), item.Replace("\"", "")));
                }
                reval = list.ToArray();                            
            }
            else if (para.PropertyType == typeof(PowerMeasurementItemType[]))
            {
                reval = PowerMeasurementItemList.ParseTypes(scpi);
            }
            else if (para.PropertyType == typeof(string))
            {
                // Strips every double quote and newline, so a reply of "\"Bench\"\n" is stored as
                // Bench.
                reval = scpi.Replace("\"", "").Replace("\n", "");
            }
            else if (para.PropertyType == typeof(UInt16))
            {
                // Parsed as plain text with no separator replacement. The status register values
                // are whole numbers.
                reval = UInt16.Parse(scpi);
            }
            else if (para.PropertyType == typeof(DateTime))
            {
                // Expects six comma fields: year, month, day, hour, minute, second. Any other
                // count stores default(DateTime) instead of throwing.
                string[] data = scpi.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                if (data.Length == 6)
                {
                    reval = new DateTime(int.Parse(data[0]), int.Parse(data[1]), int.Parse(data[2]), int.Parse(data[3]), int.Parse(data[4]), int.Parse(data[5]));
                }
                else
                {
                    reval = default(DateTime);
                }
            }
            else if (para.PropertyType.IsEnum == true)
            {
                // Enums are parsed with the type listed in the table entry, after removing
                // newlines. An unknown name throws.
                reval = Enum.Parse(ss.Type, scpi.Replace("\n", ""));               
            }

            // The write happens with tracking stopped. The inrush setters consult
            // IsTrackingEnabled, so during a load they keep InrushActivate as it is.
            StopTracking();
            para.SetValue(mainObj, reval, null);
            StartTracking();

            // NTRansition is the last of each register's three table entries.
            // ApplyConditionalRegister is set on the register only after that reply has been
            // loaded.
            if (PropertyName == "OperationRegister.NTRansition")
                OperationRegister.ApplyConditionalRegister = true;
            else if (PropertyName == "QuestioanableRegister.NTRansition")
                QuestioanableRegister.ApplyConditionalRegister = true;


        }



        #endregion


        /// <summary>
        /// Drops the first character of the reported name before matching. A reported name of
        /// "_Limit1High" becomes "Limit1High", which is the form used in SCPItoSettings.
        /// </summary>
        void HMC8015SettingsClass_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            SelectPropertyAsChanged(e.PropertyName.Remove(0, 1));
        }




        /// <summary>
        /// Flags the first table entry whose Name matches exactly; a name with no entry flags
        /// nothing. In both cases PropertysIsChanged is set, so callers can tell that something
        /// changed.
        /// </summary>
        public void SelectPropertyAsChanged(string Name)
        {
            for (int i = 0; i < SCPItoSettings.Count(); i++)
            {
                if (SCPItoSettings[i].Name == Name)
                {
                    SCPItoSettings[i].IsChanged = true;
                    break;
                }
            }
            PropertysIsChanged = true;
        }




        /// <summary>
        /// Builds the list of commands to send, in table order followed by the queued raw commands.
        /// Afterwards it clears every change flag and the queue, so a second call without new
        /// changes returns an empty array.
        /// </summary>
        public string[] getDeviceSettings()
        {
            List<string> str = new List<string>();


            // A change inside a register object is carried over to table flags here. Of the three
            // names, only EnableEventRegister has an entry in the table, so that is the one that
            // gets flagged.
            if (OperationRegister.PropertyIsChanged)
            {
                SelectPropertyAsChanged("OperationRegister.EnableEventRegister");
                SelectPropertyAsChanged("OperationRegister.StateEventRegister");
                SelectPropertyAsChanged("OperationRegister.ConditionalUpdating");

                OperationRegister.PropertyIsChanged = false;
            }

            if (QuestioanableRegister.PropertyIsChanged)
            {
                SelectPropertyAsChanged("QuestioanableRegister.EnableEventRegister");
                SelectPropertyAsChanged("QuestioanableRegister.StateEventRegister");
                SelectPropertyAsChanged("QuestioanableRegister.ConditionalUpdating");

                QuestioanableRegister.PropertyIsChanged = false;
            }

            // The dotted-name split is used only to tell register entries apart from plain ones.
            foreach (var item in SCPItoSettings)
            {
                string[] names = item.Name.Split(".".ToCharArray());

                // With Channel at 0 or 1 every entry is a candidate. Above 1, only templates
                // containing {0} are, so device-wide entries wait until Channel is 1 again.
                if (Channel <= 1 || item.SCPI.Contains("{0}"))
                {
                    if (item.IsChanged)
                    {
                        // Any flagged entry of a register emits all three of its commands, in the
                        // order PTRansition, NTRansition, ENABle. If two entries of the same
                        // register are flagged, the triple is emitted twice.
                        if (names[0] == "QuestioanableRegister")
                        {
                            str.Add(string.Format("STATus:QUEStionable:PTRansition {0}", QuestioanableRegister.PTRansition));
                            str.Add(string.Format("STATus:QUEStionable:NTRansition {0}", QuestioanableRegister.NTRansition));
                            str.Add(string.Format("STATus:QUEStionable:ENABle {0}", QuestioanableRegister.EnableEventRegister));
                        }
                        else if (names[0] == "OperationRegister")
                        {
                            str.Add(string.Format("STATus:OPERation:PTRansition {0}", OperationRegister.PTRansition));
                            str.Add(string.Format("STATus:OPERation:NTRansition {0}", OperationRegister.NTRansition));
                            str.Add(string.Format("STATus:OPERation:ENABle {0}", OperationRegister.EnableEventRegister));
                        }

                        else if (item.Name == "Options")
                        {

                        }

                        else if (item.Name == "IdentificationString")
                        {

                        }
                        else
                        {
                            // Entries are also skipped here when their option is missing. Their
                            // flags are still cleared at the end, so they are not retried on the
                            // next call.
                            if (IsCommandAllowed(item.Option) == false)
                                continue;

                            // This is a direct lookup on this class. Dotted names never reach this
                            // point because the register branches above handle them.
                            PropertyInfo pi = GetType().GetProperty(item.Name);

                            object obj = pi.GetValue(this, null);

                            string vString = "";
                            // When the entry takes no parameter, or the table does not mark it
                            // writable, vString stays empty. The command is then sent with only a
                            // trailing space.
                            if (item.DontUseParameter == false)
                            {
                                if (item.CanWrite)
                                {
                                    if (pi.PropertyType == typeof(float))
                                    {
                                        // ToString follows the current culture, so a comma decimal
                                        // is turned back into a dot: 1,5 is sent as 1.5.
                                        vString = obj.ToString().Replace(",", ".");
                                    }
                                    else if (pi.PropertyType == typeof(bool))
                                    {
                                        // The instrument receives ON or OFF, which
                                        // setDeviceSettings also accepts on the way back.
                                        vString = ((bool)obj ? "ON" : "OFF");
                                    }
                                    else if (pi.PropertyType == typeof(PowerMeasurementItemType[]))
                                    {
                                        // Uses the Measument property directly rather than obj.
                                        // This branch is reached only for the MEAS:FUNC entry, the
                                        // only array-typed one handled here.
                                        vString = PowerMeasurementItemList.TypesToString(Measument, ",");
                                    }
                                    else if (pi.PropertyType == typeof(string))
                                    {
                                        // Strings are wrapped in double quotes. setDeviceSettings
                                        // strips them again when a reply is loaded.
                                        vString = "\"" + ((string)obj) + "\"";
                                    }
                                    else if (pi.PropertyType == typeof(DateTime))
                                    {
                                        DateTime date = (DateTime)obj;
                                        // The same six-field layout that setDeviceSettings parses:
                                        // year, month, day, hour, minute, second.
                                        vString = string.Format("{0},{1},{2},{3},{4},{5}",
                                            date.Year, date.Month, date.Day, date.Hour, date.Minute, date.Second);
                                    }
                                    else
                                    {
                                        // Enums are sent as their names and integer types as plain
                                        // numbers. This matches what Enum.Parse and UInt16.Parse
                                        // expect on the way back.
                                        vString = obj.ToString();
                                    }
                                }
                            }


                            // {0} in the template takes Channel, {1} takes the value, and {2} is
                            // empty. With Channel 2 and value 5.5, "CHAN{0}:LIM1:HIGH" gives
                            // "CHAN2:LIM1:HIGH 5.5".
                            str.Add(string.Format(item.SCPI + " {1}{2}", Channel, vString, ""));
                        }
                    }
                }
            }

            if (IsScpiCommandsAvailable)
            {
                for (int i = 0; i < ScpiCommands.Count; i++)
                {
                    string vString = "";
                    string SCPICommand = ScpiCommands[i];

                    // Queued commands go through the same format, so any {0} in them also becomes
                    // Channel. Each one is sent with a trailing space, because vString is empty.
                    str.Add(string.Format(SCPICommand + " {1}{2}", Channel, vString, ""));
                }

                // The queue is emptied after sending, so each queued command goes out once.
                ScpiCommands.Clear();
            }

            PropertysIsChanged = false;

            // Clears the flag on every entry, including entries skipped by the channel or option
            // checks above.
            for (int i = 0; i < SCPItoSettings.Count(); i++)
            {
                SCPItoSettings[i].IsChanged = false;
            }

            return str.ToArray();
        }




        /// <summary>
        /// An entry with the default option value needs no option. Any other entry is allowed only
        /// if Options contains it. Options is null until *OPT has been read, in which case no
        /// option-gated command is allowed.
        /// </summary>
        bool IsCommandAllowed(HMC8015OptionType option)
        {
            if (option == default(HMC8015OptionType))
                return true;

            if (Options == null)
                return false;

            foreach (var item in Options)
            {
                if (option == item)
                    return true;

            }
            return false;
        }

    }
}
