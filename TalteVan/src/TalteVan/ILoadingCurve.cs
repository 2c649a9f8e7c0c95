namespace TalteVan
{
  public delegate void CurveReadyEventHandler(object sender, CurveReadyEventArgs e);
  public delegate void CurveProgressChangedEventHandler(object sender, CurveProgressChangedEventArgs e);


  /// <summary>
  /// NONE is declared last, so an unset LoadingError field reads as CanNotOpenPort (value 0), not
  /// NONE.
  /// </summary>
  public enum LoadingError
  {
    CanNotOpenPort,                                 // COM port could not be accessed.
    NoAnswer,                                       // Device gave no answer.
    ReadingHeader,                                  // The currvent header could not be read.
    NotAllData,                                     // Not all points of the curve has been loaded successfully.
    Converting,
    NotSupportedFormat,                             // Current is given in that format.
    DeviceNotReadyForSignalCapturing,               // Current can't be acquired because the device is busy.
    StateOfSignalCapturingIsUnknow,                 // No Error report.
    NotDefinedError,                                // Any unknown error.
    NONE
  }

  /// <summary>
  /// Values count up from zero in declaration order, so reordering members changes any stored or
  /// compared stage numbers.
  /// </summary>
  public enum LoadingCurveStage
  {
    Preparing,    // Program is initializing.
    Loading,      // Data are loaded.
    Checking,     // Received data are verified.
    Saving,       // Program saves the data in a tempoary file and collect garbage.
    Error,       // An error has occurred.
  }

  /// <summary>
  /// Implementers raise CurveProgressChanged during loading and CurveProgressReady once at the end.
  /// </summary>
  public interface ILoadingCurve
  {
    event CurveReadyEventHandler CurveProgressReady;        // Occures while loading of a curve is finished.
    event CurveProgressChangedEventHandler CurveProgressChanged;  // Occures when acquisition of curve form device and the recalculation takes place.
  }
}
