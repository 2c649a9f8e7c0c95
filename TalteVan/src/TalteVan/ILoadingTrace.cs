/*
 * Defines the option enums for loading a trace (type, format, channel, points, border) and the two
 * event delegates a trace loader exposes through ILoadingTrace. Each of these five enums ends in
 * NONE as its no-selection value.
 */
namespace TalteVan
{
  public enum TraceType { NORMAL, MINMAX, NONE }
  public enum TraceFormat { BYTE, WORD, ASC, CSV, NONE }
  /// <summary>
  /// Seven groups of eight channels share this one enum, so ordinal values run from CH1 at 0 to
  /// FFT8 at 55, with NONE at 56.
  /// </summary>
  public enum TraceChannel { CH1, CH2, CH3, CH4, CH5, CH6, CH7, CH8,
                             ZCH1, ZCH2, ZCH3, ZCH4, ZCH5, ZCH6, ZCH7, ZCH8, 
                             POD1, POD2, POD3, POD4, POD5, POD6, POD7, POD8, 
                             MA1, MA2, MA3, MA4, MA5, MA6, MA7, MA8,
                             RE1, RE2, RE3, RE4, RE5, RE6, RE7, RE8,
                             QMA1, QMA2, QMA3, QMA4, QMA5, QMA6, QMA7, QMA8,
                             FFT1, FFT2, FFT3, FFT4, FFT5, FFT6, FFT7, FFT8,
                             NONE }
  public enum TracePoints { DMAX, MAX, DEF, NONE }
  public enum TraceBorder { LSBF, MSBF, NONE }
  public delegate void TraceReadyEventHandler(object sender, TraceReadyEventArgs e);
  public delegate void TraceProgressChangedEventHandler(object sender, TraceProgressChangedEventArgs e);

  public interface ILoadingTrace
  {
    event TraceReadyEventHandler TraceProgressReady;                  // Occures while loading of a trace is finished.
    event TraceProgressChangedEventHandler TraceProgressChanged;      // Occures when acquisition of trace form device and further processing takes place.
  }
}
