namespace TalteVan
{
    /// <summary>
    /// Completion data for a curve load: the point arrays, whether the load was cancelled, and the
    /// exception that ended it, if any.
    /// </summary>
    public class CurveReadyEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CurveReadyEventArgs"/> class.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <param name="cancelled">if set to <c>true</c> [cancelled].</param>
        /// <param name="er">The er.</param>
        public CurveReadyEventArgs(double[] x, double[] y,
                               bool cancelled, System.Exception er)
        {
            // The arrays are stored as given, not copied, and their lengths are not checked
            // against each other; a later change by the sender is seen here.
            this.X = x;
            this.Y = y;
            this.Cancelled = cancelled;
            Error = er;
        }


        /// <summary>
        /// Gets the X.
        /// </summary>
        /// <value>The X.</value>
        public double[] X { get; private set; }


        /// <summary>
        /// Gets the Y.
        /// </summary>
        /// <value>The Y.</value>
        public double[] Y { get; private set; }

        /// <summary>
        /// Gets the error.
        /// </summary>
        /// <value>The error.</value>
        public System.Exception Error { get; private set; }


        /// <summary>
        /// Gets value indicating that load was cancelled.
        /// </summary>
        /// <value><c>true</c> if cancelled; otherwise, <c>false</c>.</value>
        public bool Cancelled { get; private set; }
    }

    /// <summary>
    /// Progress report for a curve load. The error is a LoadingError value rather than an
    /// exception, and the percentage is passed through without range checking.
    /// </summary>
    public class CurveProgressChangedEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CurveProgressChangedEventArgs"/> class.
        /// </summary>
        /// <param name="percentage">The percentage.</param>
        /// <param name="stage">The stage.</param>
        /// <param name="er">The er.</param>
        public CurveProgressChangedEventArgs(int percentage, LoadingCurveStage stage, LoadingError er)
        {
            Stage = stage;
            Percentage = percentage;
            Error = er;
        }


        /// <summary>
        /// Gets the stage.
        /// </summary>
        /// <value>The stage.</value>
        public LoadingCurveStage Stage { get; private set; }


        /// <summary>
        /// Gets the error.
        /// </summary>
        /// <value>The error.</value>
        public LoadingError Error { get; private set; }


        /// <summary>
        /// Gets the percentage.
        /// </summary>
        /// <value>The percentage.</value>
        public int Percentage { get; private set; }
    }

    /// <summary>
    /// Completion data for an image load, with the same cancelled and error pair as the curve
    /// result.
    /// </summary>
    public class ImageReadyEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ImageReadyEventArgs"/> class.
        /// </summary>
        /// <param name="im">The im.</param>
        /// <param name="cancelled">if set to <c>true</c> [cancelled].</param>
        /// <param name="er">The er.</param>
        public ImageReadyEventArgs(System.Drawing.Image im, bool cancelled, System.Exception er)
        {
            // The image is stored by reference, so the handler and the sender share one object and
            // disposing it in one affects the other.
            this.Image = im;
            this.Cancelled = cancelled;
            this.Error = er;
        }


        /// <summary>
        /// Gets the image.
        /// </summary>
        /// <value>The image.</value>
        public System.Drawing.Image Image { get; private set; }


        /// <summary>
        /// Gets the error.
        /// </summary>
        /// <value>The error.</value>
        public System.Exception Error { get; private set; }


        /// <summary>
        /// Gets value indicating that load was cancelled.
        /// </summary>
        /// <value><c>true</c> if cancelled; otherwise, <c>false</c>.</value>
        public bool Cancelled { get; private set; }
    }

    /// <summary>
    /// Progress report for an image load; the percentage is stored as given, with no check that it
    /// lies between 0 and 100.
    /// </summary>
    public class ImageProgressChangedEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ImageProgressChangedEventArgs"/> class.
        /// </summary>
        /// <param name="percentage">The percentage.</param>
        /// <param name="stage">The stage.</param>
        /// <param name="er">The er.</param>
        public ImageProgressChangedEventArgs(int percentage, LoadingImageStage stage, LoadingError er)
        {
            Stage = stage;
            Percentage = percentage;
            Error = er;
        }


        /// <summary>
        /// Gets the stage.
        /// </summary>
        /// <value>The stage.</value>
        public LoadingImageStage Stage { get; private set; }


        /// <summary>
        /// Gets the error.
        /// </summary>
        /// <value>The error.</value>
        public LoadingError Error { get; private set; }


        /// <summary>
        /// Gets the percentage.
        /// </summary>
        /// <value>The percentage.</value>
        public int Percentage { get; private set; }
    }

    /// <summary>
    /// Completion data for a trace load. The trace is exposed as Curve, so the property name
    /// differs from the type name.
    /// </summary>
    public class TraceReadyEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TraceReadyEventArgs"/> class.
        /// </summary>
        /// <param name="s">The s.</param>
        /// <param name="cancelled">if set to <c>true</c> [cancelled].</param>
        /// <param name="er">The er.</param>
        public TraceReadyEventArgs(Trace s,
                               bool cancelled, System.Exception er)
        {
            this.Curve = s;
            this.Cancelled = cancelled;
            Error = er;
        }


        /// <summary>
        /// Gets the curve.
        /// </summary>
        /// <value>The curve.</value>
        public Trace Curve { get; private set; }


        /// <summary>
        /// Gets the error.
        /// </summary>
        /// <value>The error.</value>
        public System.Exception Error { get; private set; }


        /// <summary>
        /// Gets value indicating that load was cancelled.
        /// </summary>
        /// <value><c>true</c> if cancelled; otherwise, <c>false</c>.</value>
        public bool Cancelled { get; private set; }
    }

    /// <summary>
    /// Progress report for a trace load. It reuses LoadingCurveStage, so curve and trace loads
    /// share one set of stage values.
    /// </summary>
    public class TraceProgressChangedEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TraceProgressChangedEventArgs"/> class.
        /// </summary>
        /// <param name="percentage">The percentage.</param>
        /// <param name="stage">The stage.</param>
        /// <param name="er">The er.</param>
        public TraceProgressChangedEventArgs(int percentage, LoadingCurveStage stage, LoadingError er)
        {
            Stage = stage;
            Percentage = percentage;
            Error = er;
        }


        /// <summary>
        /// Gets the stage.
        /// </summary>
        /// <value>The stage.</value>
        public LoadingCurveStage Stage { get; private set; }


        /// <summary>
        /// Gets the error.
        /// </summary>
        /// <value>The error.</value>
        public LoadingError Error { get; private set; }


        /// <summary>
        /// Gets the percentage.
        /// </summary>
        /// <value>The percentage.</value>
        public int Percentage { get; private set; }
    }

    /// <summary>
    /// Completion data for a spectrum measurement, carrying the result object with the usual
    /// cancelled and error pair.
    /// </summary>
    public class MeasurementReadyEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MeasurementReadyEventArgs"/> class.
        /// </summary>
        /// <param name="measurement">Measurement result object.</param>
        /// <param name="cancelled">if set to <c>true</c> [cancelled].</param>
        /// <param name="er">The er.</param>
        public MeasurementReadyEventArgs(SpectrumAnalyzer.HMSMeasurement measurement,
                               bool cancelled, System.Exception er)
        {
            // Unlike the other result properties, Measurement has a public setter, so a handler
            // can replace the result after construction.
            this.Measurement = measurement;
            this.Cancelled = cancelled;
            Error = er;
        }

        /// <summary>
        /// Gets the error.
        /// </summary>
        /// <value>The error.</value>
        public System.Exception Error { get; private set; }


        /// <summary>
        /// Gets value indicating that load was cancelled.
        /// </summary>
        /// <value><c>true</c> if cancelled; otherwise, <c>false</c>.</value>
        public bool Cancelled { get; private set; }

        /// <summary>
        /// Gets or sets the measurement.
        /// </summary>
        /// <value>The measurement.</value>
        public SpectrumAnalyzer.HMSMeasurement Measurement { get; set; }
    }

    /// <summary>
    /// Progress report for a spectrum measurement. Besides stage and error it carries the current
    /// frequency and level arrays and the indexes of results that changed, so a listener can update
    /// only those points.
    /// </summary>
    public class MeasurementProgressChangedEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MeasurementProgressChangedEventArgs"/> class.
        /// </summary>
        /// <param name="frequency">The frequency array of measurement.</param>
        /// <param name="level">The level array of measurement.</param>
        /// <param name="indexes">The indexes of changed measurement results.</param>
        /// <param name="percentage">The percent progress change.</param>
        /// <param name="stage">Current stage of data acquirement.</param>
        /// <param name="er">The error value if error occured.</param>
        public MeasurementProgressChangedEventArgs(double[] frequency, double[] level,
            int[] indexes,  float percentage,
            MeasurementStage stage,  MeasurementError er)
        {
            // All three arrays are kept by reference, not copied; if the sender keeps filling
            // them, a handler reading later sees newer values.
            Stage = stage;
            Error = er;
            Frequency = frequency;
            Level = level;
            // The percentage is a float here, unlike the int used by the other progress reports,
            // so fractional progress is kept.
            ProgressPercentage = percentage;
            Indexes = indexes;
        }

        /// <summary>
        /// Gets the current acquirement stage.
        /// </summary>
        /// <value>The stage.</value>
        public MeasurementStage Stage { get; private set; }

        /// <summary>
        /// Gets the error.
        /// </summary>
        /// <value>The error.</value>
        public MeasurementError Error { get; private set; }


        /// <summary>
        /// Gets the progress percentage.
        /// </summary>
        /// <value>The progress percentage.</value>
        public float ProgressPercentage { get; private set; }

        /// <summary>
        /// Gets the frequency array of measurement.
        /// </summary>
        /// <value>The frequency.</value>
        public double[] Frequency { get; private set; }

        /// <summary>
        /// Gets the level array of measurement.
        /// </summary>
        /// <value>The level.</value>
        public double[] Level { get; private set; }

        /// <summary>
        /// Gets the indexes.
        /// </summary>
        /// <value>The indexes.</value>
        public int[] Indexes { get; private set; }
    }

    /// <summary>
    /// Completion data for a waveform transfer: cancelled and error, plus the amplitude, offset and
    /// point count reported with it.
    /// </summary>
    public class CurveTransferringReadyEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CurveTransferringReadyEventArgs"/> class.
        /// </summary>
        /// <param name="cancelled">if set to <c>true</c> [cancelled].</param>
        /// <param name="er">The er.</param>
        /// <param name="a">The a.</param>
        /// <param name="o">The o.</param>
        /// <param name="points">The points.</param>
        public CurveTransferringReadyEventArgs(
                               bool cancelled, System.Exception er, float a, float o, uint points)
        {
            Cancelled = cancelled;
            Error = er;
            Amplitude = a;
            Offset = o;
            // Points is unsigned, so a negative count cannot be represented, and zero is passed
            // through unchecked.
            Points = points;
        }

        /// <value>The error.</value>
        public System.Exception Error { get; private set; }


        /// <value><c>true</c> if cancelled; otherwise, <c>false</c>.</value>
        public bool Cancelled { get; private set; }


        /// <value>The amplitude.</value>
        public float Amplitude { get; private set; }


        /// <value>The offset.</value>
        public float Offset { get; private set; }


        /// <value>The points.</value>
        public uint Points { get; private set; }
    }

    /// <summary>
    /// Progress report for a waveform transfer. It uses TransferringCurveStage for the stage but
    /// the same LoadingError as the load reports.
    /// </summary>
    public class CurveTransferringProgressChangedEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CurveTransferringProgressChangedEventArgs"/> class.
        /// </summary>
        /// <param name="percentage">The percentage.</param>
        /// <param name="stage">The stage.</param>
        /// <param name="er">The er.</param>
        public CurveTransferringProgressChangedEventArgs(int percentage, TransferringCurveStage stage, LoadingError er)
        {
            Stage = stage;
            Percentage = percentage;
            Error = er;
        }


        /// <summary>
        /// Gets the stage.
        /// </summary>
        /// <value>The stage.</value>
        public TransferringCurveStage Stage { get; private set; }


        /// <summary>
        /// Gets the error.
        /// </summary>
        /// <value>The error.</value>
        public LoadingError Error { get; private set; }


        /// <summary>
        /// Gets the percentage.
        /// </summary>
        /// <value>The percentage.</value>
        public int Percentage { get; private set; }
    }

}
