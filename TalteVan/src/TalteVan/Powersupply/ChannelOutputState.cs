/*
 * Declares channel output states (None, On, Off) and EasyArb curve-point results naming voltage,
 * current, duration, interpolation, power or point-count limits.
 */
using BriviNor;

namespace TalteVan.Powersupply
{
    public enum ChannelOutputState
    {
        None,
        On,
        Off
    }
    public enum EasyArbCurvePointResult
    {
        VoltageHigh,
        VoltageLow,
        CurrentHigh,
        CurrentLow,
        DurationLong,
        DurationShort,
        InterpolationNotSupported,
        PowerMax,
        PointsMax
    }
}
