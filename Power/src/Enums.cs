/*
 * Declares the Power namespace's mode and option enumerations, the event-handler delegate types
 * for settings progress and measurement received, started and completed, and the list format and
 * view selections.
 */
namespace Power
{
     /// <summary>
     /// STAT has no explicit value, so it takes 2, following PWM = 1.
     /// </summary>
     public enum DInModeType { FREQ = 0, PWM = 1, STAT };
    
     public enum DOutModeType { FPLL, LIM1, LIM2, LIM3, LIM4, LIM5, LIM6 };
     public enum AOutModeType { VOLT, CURR, POW, LIM1, LIM2, LIM3, LIM4, LIM5, LIM6 };
    
     public enum AcqModeType { DC = 0, AC = 1, EXT = 2, AUTO = 3 };
   
     public enum InrushTriggerModeType { MAN = 0, VOLT = 1, CURR = 2 };
    
     public enum AcqSyncType { VOLT, CURR };
    
     public enum SensorModeType { EXTS = 0, CCL = 1 };
   
     public enum InrushTriggerSlopeType { RIS = 0, FALL = 1 };
    
     public enum IntegratorModeType { MAN = 0, DUR = 1, SPAN = 2, EXT = 3 };
    public enum FifiModeType { WAV = 0, INR = 1 };
    /// <summary>
    /// Both settings delegates take SettingsProgressEventArgs, so one handler method fits either
    /// event.
    /// </summary>
    public delegate void SettingsWriteProgressEventHandler(object sender, SettingsProgressEventArgs e);
    public delegate void SettingsReadProgressEventHandler(object sender, SettingsProgressEventArgs e);

    public delegate void MeasurementIsReceivedEventHandler(object sender, MeasurementIsReceivedEventArgs e);
    public delegate void MeasurementIsStartedEventHandler(object sender, MeasurementIsStartedEventArgs e);
    public delegate void MeasurementIsCompletedEventHandler(object sender, MeasurementIsCompletedEventArgs e);
    public enum HMPowerMeterMeasumentListWriterFormat { BIN = 0, CSV = 1 };
    public enum HMC8015ConditionalEventRegisterEnum { Never, Rise, Fall, Both };
    public enum ViewType { NUM = 0, HARM = 1, TREN = 2, WAV = 3, STAN = 4, INR = 5 };
    /// <summary>
    /// The int base type is stated explicitly, but the values are the same as with the default.
    /// </summary>
    public enum DataFomatType : int { BIN = 0, ASC = 1 };
}
