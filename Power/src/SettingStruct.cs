using System;
using System.Linq;
namespace Power
{
    /// <summary>
    /// HMC8015Structures
    /// </summary>
    public struct SettingStruct
    {
        /// <summary>
        /// SCPI command
        /// </summary>
        public string SCPI;
        /// <summary>
        /// Name
        /// </summary>
        public string Name;
        /// <summary>
        /// value type
        /// </summary>
        public Type Type;
        /// <summary>
        /// Option at which this is use 0 always use
        /// </summary>
        public TalteVan.Poweranalyzer.HMC8015OptionType Option;
        /// <summary>
        /// Has this a new value? and must write to device?
        /// </summary>
        public bool IsChanged;
        /// <summary>
        /// Can write to device
        /// </summary>
        public bool CanWrite;
        /// <summary>
        /// Can read from device
        /// </summary>
        public bool CanRead;
        /// <summary>
        /// set true if no parameter can be write
        /// </summary>
        public bool DontUseParameter;

        /// <summary>
        /// set always properties automaticaly
        /// </summary>
        /// <param name="scpi"></param>
        /// <param name="name"></param>
        /// <param name="type"></param>
        public SettingStruct(string scpi, string name, Type type) :
            this(scpi, name, type, TalteVan.Poweranalyzer.HMC8015OptionType.NONE, true, true, false)
        {
        }

        /// <summary>
        /// set always properties automaticaly
        /// </summary>
        /// <param name="scpi"></param>
        /// <param name="name"></param>
        /// <param name="type">Valuetype</param>
        public SettingStruct(string scpi, string name, Type type, bool DontUseParameter)
            : this(scpi, name, type, TalteVan.Poweranalyzer.HMC8015OptionType.NONE, true, true, DontUseParameter)
        {
        }

        /// <summary>
        /// set always properties automaticaly
        /// </summary>
        /// <param name="scpi"></param>
        /// <param name="name"></param>
        /// <param name="type">Valuetype</param>
        /// <param name="option">in which the option will this be use</param>
        public SettingStruct(string scpi, string name, Type type, TalteVan.Poweranalyzer.HMC8015OptionType option)
            : this(scpi, name, type, option, true, true, false)
        {
        }

        /// <summary>
        /// Create a structure
        /// </summary>
        /// <param name="scpi">Scpi command</param>
        /// <param name="name">Name</param>
        /// <param name="type">Valuetype</param>
        /// <param name="option">in which the option will this be use</param>
        /// <param name="write">can be written to device</param>
        /// <param name="read">can be read from device</param>
        /// <param name="NoParameter">set true if no parameter can be write</param>
        public SettingStruct(string scpi, string name, Type type, TalteVan.Poweranalyzer.HMC8015OptionType option,
            bool write, bool read, bool NoParameter)
        {
            // Every constructor funnels here. IsChanged always starts false, so a new setting is
            // never marked for writing until something sets it.
            SCPI = scpi;
            Name = name;
            Type = type;
            Option = option;
            IsChanged = false;
            CanWrite = write;
            CanRead = read;
            DontUseParameter = NoParameter;
            // A parameterless command cannot be read back, so CanRead is forced off even if read
            // was passed as true. CanWrite is left as given.
            if (DontUseParameter) { CanRead = false; }
        }
    }


}
