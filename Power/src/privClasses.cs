/*
 * Declares an internal background-state enumeration and a voltage-or-current curve selector.
 */
namespace Power
{
    internal enum bgState { bgMeasurement, bgStarted, bgSettingsWrite, bgSettingsRead, bgError }
    public enum CurveSource { Voltage, Current }
}
