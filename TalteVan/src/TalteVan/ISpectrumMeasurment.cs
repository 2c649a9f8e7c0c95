/*
 * Declares the contract for a spectrum measurement runner. Callers attach an HMSMeasurement, start
 * and stop the run, and receive progress and completion events. Enums give the error codes, the
 * stage and the final result.
 */
using System.Collections.Concurrent;

namespace TalteVan
{
  public delegate void MeasurementReadyEventHandler(object sender, MeasurementReadyEventArgs e);
  public delegate void MeasurementProgressChangedEventHandler(object sender, MeasurementProgressChangedEventArgs e);

  public enum MeasurementError { NONE, 
                                 NoAnswerFormDevice, 
                                 RMODisNotActive, 
                                 ConvertingError, 
                                 CantFindFreqInMeasurement, 
                                 FWIsTooOld, 
                                 NotSupportedInterface
                               }

  public enum MeasurementStage
  {
    /// <summary>
    /// The stages carry explicit values 0 to 2, so their integer form stays fixed even if members
    /// are reordered.
    /// </summary>
    Preparation = 0,
    Measuring = 1,
    End = 2
  }

  /// <summary>
  /// NotSupportedInterface and FWIsTooOld also appear in MeasurementError, but the two enums have
  /// separate, unrelated values.
  /// </summary>
  public enum MeasurementResult { NotAllFrequencysWereScanned, Running, Finished, Aborted, ConnectionFail, NotSupportedInterface, FWIsTooOld }
  
  public interface ISpectrumMeasurment
  {
    event MeasurementReadyEventHandler MeasurementProgressReady;          // Occures while loading of a measurment is finished.
    event MeasurementProgressChangedEventHandler MeasurementProgressChanged;  // Occures when acquisition of measurment form device and further processing takes place.
    bool StartMeasurement();
    void StopMeasurement();
    SpectrumAnalyzer.HMSMeasurement Measurement { get; set; }
    uint PointsToReportProgress { get; set; }
  }
}
