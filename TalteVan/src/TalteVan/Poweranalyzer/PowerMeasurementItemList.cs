/*
 * Holds an ordered list of power analyzer measurement items, one per requested item type, and
 * converts instrument responses in text or binary form into typed values. The item types come
 * first, through the constructor or Types, which rebuilds the list. A parsed value array is then
 * assigned through Values, which copies the values by position and stamps Time. Values can be read
 * back by position, through the type indexer, or through GetValue, which finds the first item of a
 * given type. Static helpers parse comma-separated type names and values, decode four-byte
 * big-endian floats, and join types back into a separated string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;

namespace TalteVan.Poweranalyzer
{
    /// <summary>
    /// Power analyzer Measurement item list
    /// </summary>
    public class PowerMeasurementItemList : List<PowerMeasurementItem>
    {
        /// <summary>
        /// This static table is shared by every list instance. Each entry pairs one instrument
        /// option with the item types that option makes available. The first entry lists eight
        /// types. The second lists eight types followed by four types for each index from 1 to 50,
        /// which is 208 types in all.
        /// </summary>
        public static PowerMeasurementOptionItemStruct[]                Options
                                                                        =
        {
            new PowerMeasurementOptionItemStruct(
                HMC8015OptionType.HMC8015_OPT_C001_RACK32,
                new[] {
                    PowerMeasurementItemType.AIN,
                    PowerMeasurementItemType.DIN,
                    PowerMeasurementItemType.LIM1,
                    PowerMeasurementItemType.LIM2,
                    PowerMeasurementItemType.LIM3,
                    PowerMeasurementItemType.LIM4,
                    PowerMeasurementItemType.LIM5,
                    PowerMeasurementItemType.LIM6
                }
            ),
            new PowerMeasurementOptionItemStruct(
                HMC8015OptionType.HMC8015_OPT_C005_HMPIADD,
                new[] {
                    PowerMeasurementItemType.UPP,
                    PowerMeasurementItemType.UMP,
                    PowerMeasurementItemType.IPP,
                    PowerMeasurementItemType.IMP,
                    PowerMeasurementItemType.PPP,
                    PowerMeasurementItemType.PMP,
                    PowerMeasurementItemType.IDC,
                    PowerMeasurementItemType.UDC,
                    PowerMeasurementItemType.IK1,
                    PowerMeasurementItemType.UK1,
                    PowerMeasurementItemType.PHIIK1,
                    PowerMeasurementItemType.PHIUK1,
                    PowerMeasurementItemType.IK2,
                    PowerMeasurementItemType.UK2,
                    PowerMeasurementItemType.PHIIK2,
                    PowerMeasurementItemType.PHIUK2,
                    PowerMeasurementItemType.IK3,
                    PowerMeasurementItemType.UK3,
                    PowerMeasurementItemType.PHIIK3,
                    PowerMeasurementItemType.PHIUK3,
                    PowerMeasurementItemType.IK4,
                    PowerMeasurementItemType.UK4,
                    PowerMeasurementItemType.PHIIK4,
                    PowerMeasurementItemType.PHIUK4,
                    PowerMeasurementItemType.IK5,
                    PowerMeasurementItemType.UK5,
                    PowerMeasurementItemType.PHIIK5,
                    PowerMeasurementItemType.PHIUK5,
                    PowerMeasurementItemType.IK6,
                    PowerMeasurementItemType.UK6,
                    PowerMeasurementItemType.PHIIK6,
                    PowerMeasurementItemType.PHIUK6,
                    PowerMeasurementItemType.IK7,
                    PowerMeasurementItemType.UK7,
                    PowerMeasurementItemType.PHIIK7,
                    PowerMeasurementItemType.PHIUK7,
                    PowerMeasurementItemType.IK8,
                    PowerMeasurementItemType.UK8,
                    PowerMeasurementItemType.PHIIK8,
                    PowerMeasurementItemType.PHIUK8,
                    PowerMeasurementItemType.IK9,
                    PowerMeasurementItemType.UK9,
                    PowerMeasurementItemType.PHIIK9,
                    PowerMeasurementItemType.PHIUK9,
                    PowerMeasurementItemType.IK10,
                    PowerMeasurementItemType.UK10,
                    PowerMeasurementItemType.PHIIK10,
                    PowerMeasurementItemType.PHIUK10,
                    PowerMeasurementItemType.IK11,
                    PowerMeasurementItemType.UK11,
                    PowerMeasurementItemType.PHIIK11,
                    PowerMeasurementItemType.PHIUK11,
                    PowerMeasurementItemType.IK12,
                    PowerMeasurementItemType.UK12,
                    PowerMeasurementItemType.PHIIK12,
                    PowerMeasurementItemType.PHIUK12,
                    PowerMeasurementItemType.IK13,
                    PowerMeasurementItemType.UK13,
                    PowerMeasurementItemType.PHIIK13,
                    PowerMeasurementItemType.PHIUK13,
                    PowerMeasurementItemType.IK14,
                    PowerMeasurementItemType.UK14,
                    PowerMeasurementItemType.PHIIK14,
                    PowerMeasurementItemType.PHIUK14,
                    PowerMeasurementItemType.IK15,
                    PowerMeasurementItemType.UK15,
                    PowerMeasurementItemType.PHIIK15,
                    PowerMeasurementItemType.PHIUK15,
                    PowerMeasurementItemType.IK16,
                    PowerMeasurementItemType.UK16,
                    PowerMeasurementItemType.PHIIK16,
                    PowerMeasurementItemType.PHIUK16,
                    PowerMeasurementItemType.IK17,
                    PowerMeasurementItemType.UK17,
                    PowerMeasurementItemType.PHIIK17,
                    PowerMeasurementItemType.PHIUK17,
                    PowerMeasurementItemType.IK18,
                    PowerMeasurementItemType.UK18,
                    PowerMeasurementItemType.PHIIK18,
                    PowerMeasurementItemType.PHIUK18,
                    PowerMeasurementItemType.IK19,
                    PowerMeasurementItemType.UK19,
                    PowerMeasurementItemType.PHIIK19,
                    PowerMeasurementItemType.PHIUK19,
                    PowerMeasurementItemType.IK20,
                    PowerMeasurementItemType.UK20,
                    PowerMeasurementItemType.PHIIK20,
                    PowerMeasurementItemType.PHIUK20,
                    PowerMeasurementItemType.IK21,
                    PowerMeasurementItemType.UK21,
                    PowerMeasurementItemType.PHIIK21,
                    PowerMeasurementItemType.PHIUK21,
                    PowerMeasurementItemType.IK22,
                    PowerMeasurementItemType.UK22,
                    PowerMeasurementItemType.PHIIK22,
                    PowerMeasurementItemType.PHIUK22,
                    PowerMeasurementItemType.IK23,
                    PowerMeasurementItemType.UK23,
                    PowerMeasurementItemType.PHIIK23,
                    PowerMeasurementItemType.PHIUK23,
                    PowerMeasurementItemType.IK24,
                    PowerMeasurementItemType.UK24,
                    PowerMeasurementItemType.PHIIK24,
                    PowerMeasurementItemType.PHIUK24,
                    PowerMeasurementItemType.IK25,
                    PowerMeasurementItemType.UK25,
                    PowerMeasurementItemType.PHIIK25,
                    PowerMeasurementItemType.PHIUK25,
                    PowerMeasurementItemType.IK26,
                    PowerMeasurementItemType.UK26,
                    PowerMeasurementItemType.PHIIK26,
                    PowerMeasurementItemType.PHIUK26,
                    PowerMeasurementItemType.IK27,
                    PowerMeasurementItemType.UK27,
                    PowerMeasurementItemType.PHIIK27,
                    PowerMeasurementItemType.PHIUK27,
                    PowerMeasurementItemType.IK28,
                    PowerMeasurementItemType.UK28,
                    PowerMeasurementItemType.PHIIK28,
                    PowerMeasurementItemType.PHIUK28,
                    PowerMeasurementItemType.IK29,
                    PowerMeasurementItemType.UK29,
                    PowerMeasurementItemType.PHIIK29,
                    PowerMeasurementItemType.PHIUK29,
                    PowerMeasurementItemType.IK30,
                    PowerMeasurementItemType.UK30,
                    PowerMeasurementItemType.PHIIK30,
                    PowerMeasurementItemType.PHIUK30,
                    PowerMeasurementItemType.IK31,
                    PowerMeasurementItemType.UK31,
                    PowerMeasurementItemType.PHIIK31,
                    PowerMeasurementItemType.PHIUK31,
                    PowerMeasurementItemType.IK32,
                    PowerMeasurementItemType.UK32,
                    PowerMeasurementItemType.PHIIK32,
                    PowerMeasurementItemType.PHIUK32,
                    PowerMeasurementItemType.IK33,
                    PowerMeasurementItemType.UK33,
                    PowerMeasurementItemType.PHIIK33,
                    PowerMeasurementItemType.PHIUK33,
                    PowerMeasurementItemType.IK34,
                    PowerMeasurementItemType.UK34,
                    PowerMeasurementItemType.PHIIK34,
                    PowerMeasurementItemType.PHIUK34,
                    PowerMeasurementItemType.IK35,
                    PowerMeasurementItemType.UK35,
                    PowerMeasurementItemType.PHIIK35,
                    PowerMeasurementItemType.PHIUK35,
                    PowerMeasurementItemType.IK36,
                    PowerMeasurementItemType.UK36,
                    PowerMeasurementItemType.PHIIK36,
                    PowerMeasurementItemType.PHIUK36,
                    PowerMeasurementItemType.IK37,
                    PowerMeasurementItemType.UK37,
                    PowerMeasurementItemType.PHIIK37,
                    PowerMeasurementItemType.PHIUK37,
                    PowerMeasurementItemType.IK38,
                    PowerMeasurementItemType.UK38,
                    PowerMeasurementItemType.PHIIK38,
                    PowerMeasurementItemType.PHIUK38,
                    PowerMeasurementItemType.IK39,
                    PowerMeasurementItemType.UK39,
                    PowerMeasurementItemType.PHIIK39,
                    PowerMeasurementItemType.PHIUK39,
                    PowerMeasurementItemType.IK40,
                    PowerMeasurementItemType.UK40,
                    PowerMeasurementItemType.PHIIK40,
                    PowerMeasurementItemType.PHIUK40,
                    PowerMeasurementItemType.IK41,
                    PowerMeasurementItemType.UK41,
                    PowerMeasurementItemType.PHIIK41,
                    PowerMeasurementItemType.PHIUK41,
                    PowerMeasurementItemType.IK42,
                    PowerMeasurementItemType.UK42,
                    PowerMeasurementItemType.PHIIK42,
                    PowerMeasurementItemType.PHIUK42,
                    PowerMeasurementItemType.IK43,
                    PowerMeasurementItemType.UK43,
                    PowerMeasurementItemType.PHIIK43,
                    PowerMeasurementItemType.PHIUK43,
                    PowerMeasurementItemType.IK44,
                    PowerMeasurementItemType.UK44,
                    PowerMeasurementItemType.PHIIK44,
                    PowerMeasurementItemType.PHIUK44,
                    PowerMeasurementItemType.IK45,
                    PowerMeasurementItemType.UK45,
                    PowerMeasurementItemType.PHIIK45,
                    PowerMeasurementItemType.PHIUK45,
                    PowerMeasurementItemType.IK46,
                    PowerMeasurementItemType.UK46,
                    PowerMeasurementItemType.PHIIK46,
                    PowerMeasurementItemType.PHIUK46,
                    PowerMeasurementItemType.IK47,
                    PowerMeasurementItemType.UK47,
                    PowerMeasurementItemType.PHIIK47,
                    PowerMeasurementItemType.PHIUK47,
                    PowerMeasurementItemType.IK48,
                    PowerMeasurementItemType.UK48,
                    PowerMeasurementItemType.PHIIK48,
                    PowerMeasurementItemType.PHIUK48,
                    PowerMeasurementItemType.IK49,
                    PowerMeasurementItemType.UK49,
                    PowerMeasurementItemType.PHIIK49,
                    PowerMeasurementItemType.PHIUK49,
                    PowerMeasurementItemType.IK50,
                    PowerMeasurementItemType.UK50,
                    PowerMeasurementItemType.PHIIK50,
                    PowerMeasurementItemType.PHIUK50

                }
            )
        };
        /// <summary>
        /// Starts as the default DateTime value and keeps it until Values is assigned or Time is
        /// set directly. A list that has never received values therefore reports that default
        /// timestamp.
        /// </summary>
        private DateTime                                                time = new DateTime();

     /// <summary>
     /// Builds the list through the Types setter, so it starts with one item per entry of types, in
     /// the same order. A null array fails inside that setter when its Length is read.
     /// </summary>
     public PowerMeasurementItemList(
                PowerMeasurementItemType[]                              types
            )
        {
            // Assigning the property clears the list, which is still empty here, and then adds a
            // fresh item for each type.
            this.Types                                                  = types;
        }

        /// <summary>
        /// Time property of Power analyzer Measurement item list
        /// </summary>
        public DateTime                                                 Time
                                                                        {
                                                                            // A plain assignment with no checks. Values
                                                                            // overwrites this timestamp with DateTime.Now on
                                                                            // every assignment, so a time set here lasts only
                                                                            // until the next value update.
                                                                            set
                                                                            {
                                                                                time = value;
                                                                            }
                                                                            // Returns the stored timestamp. This is the local
                                                                            // clock time of the last Values assignment, unless
                                                                            // Time was set directly after it.
                                                                            get
                                                                            {   
                                                                                return time;
                                                                            }
                                                                        }

        /// <summary>
        /// Values property of Power analyzer Measurement item list
        /// </summary>
        public float[]                                                  Values
        {
            set
            {
                // The timestamp is taken before any copying. It is set even when value is empty
                // and no item changes.
                this.Time                                               = DateTime.Now;
                // Copies by position up to the shorter of the two lengths. With three items and
                // five values, only the first three values are used. With five items and three
                // values, the last two items keep their previous values. Value x always lands in
                // item x, so the incoming array must follow the order in which Types was set.
                for (    int x = 0; x < this.Count && x < value.Length; x++ )
                    this[x].Value                                       = value[x];
            }
            get
            {
                // Builds a new array on each read, so writing into it does not change the items.
                // Its length always equals Count, and its order follows the list.
                float[]     values                                      = new float[ this.Count ];
                for (    int x = 0; x < values.Length; x++ )
                    values[x]                                           = this[x].Value;
                return values;
            }
        }
        /// <summary>
        /// The string is converted with StringToType, which throws for any unknown name other than
        /// "EMPT". The lookup then goes through GetValue(type), which uses a false flag, so a type
        /// absent from the list yields NaN.
        /// </summary>
        public float                                                    GetValue( string typeString, bool IgnoreErros )
        {
            return GetValue( StringToType( typeString ) );
        }
        /// <summary>
        /// Passes false for the flag, so a type absent from the list gives NaN instead of an
        /// exception.
        /// </summary>
        public float                                                    GetValue( PowerMeasurementItemType type )
        {
            return GetValue( type, false );
        }
        /// <summary>
        /// A linear search that returns the value of the first item whose type matches. When types
        /// are duplicated, the later items are never reached. When nothing matches, a true flag
        /// raises an exception and a false flag returns NaN.
        /// </summary>
        public float                                                    GetValue( PowerMeasurementItemType type, bool IgnoreErros )
        {
            foreach (    PowerMeasurementItem item in this )
                if ( item.Type == type ) return item.Value;
            if (    IgnoreErros ) throw new Exception( "Type was not founded" );
            // Callers must test for NaN with float.IsNaN, because an equality comparison with NaN
            // is always false.
            return Single.NaN;
        }

        /// <summary>
        /// Types property of Power analyzer Measurement item list
        /// </summary>
        public PowerMeasurementItemType[]                               Types
        {
            set
            {
                // Clearing first drops every existing item along with its value. Retyping
                // therefore discards earlier measurements instead of merging them, and Time is
                // left unchanged.
                this.Clear();
                // Adds one new item per entry, in array order, and keeps any duplicates. An empty
                // array leaves the list empty, and Values then copies nothing.
                for (    int x = 0; x < value.Length; x++ )
                    this.Add( new PowerMeasurementItem( value[x] ) );
            }
            get
            {
                // Builds a fresh array of the current item types in list order. Values uses the
                // same order, so index x in both arrays refers to the same item.
                PowerMeasurementItemType[]      types                   = new PowerMeasurementItemType[ this.Count ];
                for (    int x = 0; x < types.Length; x++ )
                    types[x]                                            = this[x].Type;
                return types;
            }
        }

        /// <summary>
        /// Returns the first item of the given type. When none matches, it returns a new EMPTY item
        /// that is not added to the list. A caller never receives null, but changes made to that
        /// returned item are not kept in the list.
        /// </summary>
        public PowerMeasurementItem                                     this[PowerMeasurementItemType type]
        {
            get
            {
                foreach (    PowerMeasurementItem item in this )
                    if ( item.Type == type ) return item;
                return new PowerMeasurementItem( PowerMeasurementItemType.EMPTY );
            }
        }

        /// <summary>
        /// Splits a comma-separated list of type names into enum values, in the same order. For
        /// example, "\"UPP\",\"EMPT\",\"IDC\"" gives UPP, EMPTY, IDC. A name that is neither an
        /// enum member nor "EMPT" rethrows the parse exception, so a single bad entry aborts the
        /// whole result.
        /// </summary>
        public static PowerMeasurementItemType[]                        ParseTypes(
                string                                                  stringTypes
            )
        {
            // Newlines are removed everywhere in the string, not only at the end. This stops a
            // trailing newline in a response from becoming part of the last name.
            stringTypes                                                 = stringTypes.Replace( "\n", "" );
            string[]                                                    types
                                                                        = stringTypes.Split( ',' );
            List<PowerMeasurementItemType>                              output
                                                                        = new List<PowerMeasurementItemType>();
            // Quotes are stripped from each name before Enum.Parse, which matches member names
            // case-sensitively. The "EMPT" check runs only after that parse has failed.
            foreach (    string type in types ) try
            {
                output.Add(
                    (PowerMeasurementItemType) Enum.Parse(
                        typeof( PowerMeasurementItemType ),
                        type.Replace( "\"", "" )
                    )
                );
            } catch ( Exception ex ) {

                /**
                 *  The instrument may report the empty item as "EMPT",
                 *  which is mapped to EMPTY here.
                 */
                if (    type.Replace( "\"", "" ) == "EMPT" )
                    output.Add(
                        (PowerMeasurementItemType) Enum.Parse(
                            typeof( PowerMeasurementItemType ),
                            "EMPTY"
                        )
                    );
                else throw ex;
            }
            // Each comma-separated field either adds exactly one type or throws. The result length
            // therefore equals the number of fields, and an empty field throws.
            return output.ToArray();
        }
        /// <summary>
        /// The single-name counterpart of ParseTypes. It applies the same newline and quote
        /// stripping and maps "EMPT" to EMPTY in the same way. Any other unknown name rethrows the
        /// parse exception, which reaches callers of GetValue(string).
        /// </summary>
        public static PowerMeasurementItemType                          StringToType(
                string                                                  stringType
            )
        {
            stringType                                                  = stringType.Replace( "\n", "" );
            PowerMeasurementItemType                                    type;
            try
            {
                // Succeeds whenever the stripped text names an enum member. The remapping below is
                // reached only after this parse fails.
                type                                                    = (PowerMeasurementItemType) Enum.Parse(
                                                                                typeof( PowerMeasurementItemType ),
                                                                                stringType.Replace( "\"", "" )
                                                                            );
            } catch ( Exception ex )
            {
                // The comparison uses the stripped text, so the quoted form "\"EMPT\"" is mapped
                // to EMPTY as well.
                if (    stringType.Replace( "\"", "" ) == "EMPT" )
                {
                    type                                                = PowerMeasurementItemType.EMPTY;
                } else throw ex;
            }
            return type;
        }
        /// <summary>
        /// Reverses the four bytes at offset in place when the host byte order differs from the
        /// order of the data. The littleEndian flag says whether the data is little-endian. When
        /// the two orders match, the bytes are left untouched. The method expects offset + 3 to be
        /// inside the array.
        /// </summary>
        private static void                                             EndianTransfomation(
                Byte[]                                                  data,
                int                                                     offset,
                bool                                                    littleEndian
            )
        {
            if ( BitConverter.IsLittleEndian != littleEndian )
            {
                // Swapping byte 0 with byte 3 and byte 1 with byte 2 reverses the whole group. For
                // example, 3F 80 00 00 becomes 00 00 80 3F.
                Byte    temp;
                temp                                                    = data[offset];
                data[offset]                                            = data[offset + 3];
                data[offset + 3]                                        = temp;
                temp                                                    = data[offset + 1];
                data[offset + 1]                                        = data[offset + 2];
                data[offset + 2]                                        = temp;
            }
        }
        /// <summary>
        /// Decodes a buffer of big-endian 32-bit floats, four bytes per value, into host floats.
        /// For example, the bytes 3F 80 00 00 on a little-endian host are reversed to 00 00 80 3F,
        /// which BitConverter reads as 1.0. The reordering is done in src itself, so the caller's
        /// buffer is changed.
        /// </summary>
        public static float[]                                           ParseValues( byte[] src )
        {
            // Integer division sets the result size, and the loop steps through the buffer four
            // bytes at a time. The buffer length is therefore expected to be a multiple of four;
            // an 8-byte buffer gives two values.
            float[]                                                     ret = new float[ src.Length / 4 ];
            int                                                         k   = 0;
            for(    int i = 0; i < src.Length; i += 4 )
            {
                // Passing false marks the incoming data as big-endian. The swap must happen before
                // ToSingle, which reads the four bytes in host order.
                EndianTransfomation( src, i, false );
                ret[k++]                                                = System.BitConverter.ToSingle( src, i );
            }
            return ret;
        }
        /// <summary>
        /// Parses a comma-separated text response into floats, one per field, in the same order.
        /// For example, "1.5,-INF,NAN\n" gives 1.5, negative infinity and NaN. The result is meant
        /// for the Values setter.
        /// </summary>
        public static float[]                                           ParseValues( string sValues )
        {
            sValues                                                     = sValues.Replace( "\n", "" );
            string[]    valueStrings                                    = sValues.Split( ',' );
            // The size equals the field count. An empty string splits into one empty field, which
            // Single.Parse rejects with an exception.
            float[]     valueList                                       = new float[ valueStrings.Length ];
            // Fields that are neither NAN nor INF go to Single.Parse with the current culture.
            // First, each '.' is replaced by that culture's currency decimal separator. In a
            // culture whose separator is a comma, "2.25" becomes "2,25" and parses as 2.25.
            for (    int x = 0; x < valueList.Length; x++ )
            {
                // These are substring tests, so "NAN" or "INF" is matched anywhere in a field. The
                // NAN test runs first, so a field containing both strings becomes NaN.
                if ( valueStrings[x].Contains( "NAN" ) )
                    valueList[x]                                        = Single.NaN;
                else if ( valueStrings[x].Contains( "INF" ) )
                {
                    // Any minus sign anywhere in an INF field gives negative infinity. Without a
                    // minus sign, the field gives positive infinity.
                    if ( valueStrings[x].Contains( "-" ) )
                        valueList[x]                                    = Single.NegativeInfinity;
                    else
                        valueList[x]                                    = Single.PositiveInfinity;
                }
                else
                    valueList[x] = Single.Parse( valueStrings[x].Replace(
                                                    ".",
                                                    CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator
                                                )
                                    );
            }
            return valueList;
        }
        /// <summary>
        /// Joins the type names in upper case, each followed by separator, and then removes the
        /// last character. With a one-character separator, this strips the trailing separator. For
        /// example, UPP and IDC joined with "," give "UPP,IDC".
        /// </summary>
        public static string                                            TypesToString(
                PowerMeasurementItemType[]                              types,
                string                                                  separator
            )
        {
            string      result                                          = "";
            // The early return for an empty array keeps the Remove call below from running on a
            // zero-length string. With a length of zero, Length - 1 would be negative and Remove
            // would throw.
            if (    types.Length == 0 ) return result;
            foreach (    PowerMeasurementItemType type in types )
                result                                                  += string.Format(
                                                                            "{0}{1}",
                                                                            type.ToString().ToUpper(),
                                                                            separator
                                                                        );
            // Removes exactly one character. That character is the whole trailing separator only
            // when separator is one character long.
            result                                                      = result.Remove(
                                                                            result.Length - 1,
                                                                            1
                                                                        );
            return result;
        }
    }
}
