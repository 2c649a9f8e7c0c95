namespace TalteVan
{
  public delegate void ImageReadyEventHandler(object sender, ImageReadyEventArgs e);
  public delegate void ImageProgressChangedEventHandler(object sender, ImageProgressChangedEventArgs e);

  public enum ImageFormat { BMP, GIF, PNG, NONE }
  /// <summary>
  /// Matches LoadingCurveStage member for member, but the two types are distinct and do not convert
  /// implicitly.
  /// </summary>
  public enum LoadingImageStage
  {
    Preparing,    // Program is initializing.
    Loading,      // Data are loaded.
    Checking,     // Received data are verified.
    Saving,       // Program saves the data in a tempoary file and collect garbage.
    Error         // An error has occurred.
  }

  /// <summary>
  /// Internal, so only this assembly can use it, though its delegates and enums are public.
  /// </summary>
  internal interface ILoadingImage
  {
    event ImageReadyEventHandler ImageProgressReady;                      // Occures while loading of a measurment is finished.
    event ImageProgressChangedEventHandler ImageProgressChanged;  // Occures when acquisition of measurment form device and further processing takes place.
    void GetImage(ImageFormat Format);
  }
}
