/*
 * Models the points of an arbitrary curve, the limits of each instrument, and the checks of a
 * point against those limits. EasyArbCurvePoint holds a duration, a voltage, a current and an
 * interpolation flag, and its setter keeps the duration non-negative. PowersupplyPoint keeps a
 * fixed table of limits keyed by device type. GetDeviceLimits returns the matching entry or a
 * fallback record, and the device classes read PointsNumber from it to cap how many points they
 * send. CheckEasyArbCurvePoint returns every limit a point breaks. Its device overload looks up
 * the limits first and returns no problems for NONE.
 */
using System;
using System.Collections.Generic;
using TalteVan;

namespace TalteVan.Powersupply
{
    /// <summary>
    /// Point of easy arb curve
    /// </summary>
    [Serializable()]
    public class EasyArbCurvePoint
    {
        #region Memebers
        /// <summary>
        /// These private properties wrap the backing fields declared below, and the public
        /// properties read and write through them.
        /// </summary>
        private double _Duration
        {
            get { return _Duration_backingField; }
            set { _Duration_backingField = value; }
        }
        private double _V
        {
            get { return _V_backingField; }
            set { _V_backingField = value; }
        }
        private double _A
        {
            get { return _A_backingField; }
            set { _A_backingField = value; }
        }
        private bool _I
        {
            get { return _I_backingField; }
            set { _I_backingField = value; }
        }
        /// <summary>
        /// Duration of this point
        /// </summary>
        public double Duration
        {
            get { return _Duration; }
            // A negative duration is stored as its magnitude, so -0.5 becomes 0.5.
            set { _Duration = Math.Abs(value); }
        }
        /// <summary>
        /// Voltage at this point
        /// </summary>
        public double V
        {
            get { return _V; }
            set { _V = value; }
        }
        /// <summary>
        /// Current at this point
        /// </summary>
        public double A
        {
            get { return _A; }
            set { _A = value; }
        }
        /// <summary>
        /// Interpolation: true=enabled
        /// </summary>
        public bool I
        {
            get { return _I; }
            set { _I = value; }
        }
        private double _Duration_backingField;

        private double _V_backingField;

        private double _A_backingField;

        private bool _I_backingField;
        #endregion
        /// <summary>
        /// A default point has duration 1, voltage 1, current 1 and interpolation off.
        /// </summary>
        public EasyArbCurvePoint() : this(1, 1, 1) { }
        /// <summary>
        /// The copy goes through the main constructor, so it gets the same zero check and setters
        /// as a new point.
        /// </summary>
        public EasyArbCurvePoint(EasyArbCurvePoint p) : this(p.Duration, p.V, p.A, p.I) { }
        public EasyArbCurvePoint(double t, double v, double a) : this(t, v, a, false) { }
        public EasyArbCurvePoint(double t, double v, double a, bool i)
        {
            // minimum time 10 ms
            if (t == 0) t = 0.01f;
            // Only an exact zero is replaced, and 0.01f widened to double is about 0.0099999998. A
            // value such as 0.001 passes unchanged, and a negative t is made positive by the
            // Duration setter.
            Duration = t;
            V = v;
            A = a;
            I = i;
        }
    }
    /// <summary>
    /// Description of device limits
    /// </summary>
    public struct EasyArbCurvePointLimits
    {
        /// <summary>
        /// GetDeviceLimits matches entries on this key.
        /// </summary>
        public BriviNor.DeviceType Device;
        public float Vmax;
        public float Vmin;
        public float Amax;
        public float Amin;
        /// <summary>
        /// Compared with A*V of a point.
        /// </summary>
        public float Power;
        /// <summary>
        /// These fields are the duration bounds. The lower bound gets 1% of slack in
        /// CheckEasyArbCurvePoint.
        /// </summary>
        public float Dmax;
        public float Dmin;
        /// <summary>
        /// When this is false, a point with interpolation set is reported as
        /// InterpolationNotSupported.
        /// </summary>
        public bool Int;
        public float IntTime;
        public uint ChannelCount;
        /// <summary>
        /// Every table entry sets this to -1.
        /// </summary>
        public int Channel;
        /// <summary>
        /// The device classes put at most this many points into one data list and drop the rest.
        /// </summary>
        public uint PointsNumber;

        /// <summary>
        /// Arguments map to the fields in order, and the table below depends on that order.
        /// </summary>
        public EasyArbCurvePointLimits(BriviNor.DeviceType device, float vmax, float vmin, float amax, float amin, float power, float dmax, float dmin, bool interpolation, float inttime, uint channelcount, int channel, uint pointsnumber)
        {
            Device = device;
            Vmax = vmax;
            Vmin = vmin;
            Amax = amax;
            Amin = amin;
            Power = power;
            Dmax = dmax;
            Dmin = dmin;
            Int = interpolation;
            IntTime = inttime;
            ChannelCount = channelcount;
            Channel = channel;
            PointsNumber = pointsnumber;
        }

    };
    public static class PowersupplyPoint
    {
        /// <summary>
        /// Check point of curve with limits
        /// </summary>
        /// <param name="point">Checking this point</param>
        /// <param name="limits">Limits </param>
        /// <returns>Problems</returns>
        public static EasyArbCurvePointResult[] CheckEasyArbCurvePoint(EasyArbCurvePoint point,
            EasyArbCurvePointLimits limits)
        {
            // Each check runs on its own, so one point can yield several results, added in the
            // order below. An empty array means the point breaks no limit.
            List<EasyArbCurvePointResult> ret = new List<EasyArbCurvePointResult>();
            if (point.V > limits.Vmax)
                ret.Add(EasyArbCurvePointResult.VoltageHigh);
            if (point.V < limits.Vmin)
                ret.Add(EasyArbCurvePointResult.VoltageLow);
            if (point.A > limits.Amax)
                ret.Add(EasyArbCurvePointResult.CurrentHigh);
            if (point.A < limits.Amin)
                ret.Add(EasyArbCurvePointResult.CurrentLow);
            // For an NGE entry, 12 V at 3 A gives 36, which is above 33.60, so PowerMax is
            // reported. The current alone stays under the 3.025 limit.
            if (point.A * point.V > limits.Power)
                ret.Add(EasyArbCurvePointResult.PowerMax);
            if (point.Duration > limits.Dmax)
                ret.Add(EasyArbCurvePointResult.DurationLong);
            // The lower duration bound has 1% of slack. With Dmin 0.01 the cutoff is 0.0099, so a
            // duration stored from 0.01f (about 0.0099999998) is not reported as short. With Dmin
            // 0.001 the cutoff is 0.00099.
            if (point.Duration < limits.Dmin-  limits.Dmin/100)
                ret.Add(EasyArbCurvePointResult.DurationShort);
            // Only a point with interpolation on, checked against limits that do not allow it, is
            // flagged.
            if (point.I && !limits.Int)
            {     
                ret.Add(EasyArbCurvePointResult.InterpolationNotSupported);
            }            
            return ret.ToArray();
        }
        #region Device list
        /// <summary>
        /// Each device type appears once. Each entry follows the constructor order: device, Vmax,
        /// Vmin, Amax, Amin, Power, Dmax, Dmin, interpolation, IntTime, ChannelCount, Channel,
        /// PointsNumber.
        /// </summary>
        private static EasyArbCurvePointLimits[] Limits = new[] {
            new EasyArbCurvePointLimits
            (BriviNor.DeviceType.HMP2020,
                32.05f,
                0.00F,
                10.01F,
                0.0005F,
                200.04F,
                60.0f,
                0.01f,
                false,
                0.001F,
                2,
                -1,
                128),
            new EasyArbCurvePointLimits
            (BriviNor.DeviceType.HMP2030,
                32.05f,
                0.00F,
                5.01F,
                0.0005F,
                80.04F,
                60.0f,
                0.01f,
                false,
                0.001F,
                3,
                -1,
                128),
            new EasyArbCurvePointLimits
            (BriviNor.DeviceType.HMP4030,
                32.05f,
                0.00F,
                10.01F,
                0.0005F,
                160.57F,
                60.0f,
                0.01f,
                false,
                0.001F,
                3,
                -1,
                128),
            new EasyArbCurvePointLimits
            (BriviNor.DeviceType.HMP4040,
                32.05f,
                0.00F,
                10.01F,
                0.0005F,
                160.57F,
                60.0f,
                0.01f,
                false,
                0.001F,
                4,
                -1,
                128),
            new EasyArbCurvePointLimits
            (BriviNor.DeviceType.HMC8041,
                32.05f,
                0.00F,
                10.01F,
                0.0001F,
                100.00F,
                60.0f,
                0.01f,
                true,
                0.001F,
                1,
                -1,
                512),
            new EasyArbCurvePointLimits
            (BriviNor.DeviceType.HMC8042,
                32.05f,
                0.00F,
                5.01F,
                0.0001F,
                50.00F,
                60.0f,
                0.01f,
                true,
                0.001F,
                2,
                -1,
                512),
            new EasyArbCurvePointLimits
            (BriviNor.DeviceType.HMC8043,
                32.05f,
                0.00F,
                3.01F,
                0.0001F,
                30.00F,
                60.0f,
                0.01f,
                true,
                0.001F,
                3,
                -1,
                512),
            new EasyArbCurvePointLimits
            (BriviNor.DeviceType.NGE102,
                32.20f,
                0.00F,
                3.025F,
                0.0003F,
                33.60F,
                600f,
                0.01f,
                false,
                0.001F,
                2,
                -1,
                128),
            new EasyArbCurvePointLimits
            (BriviNor.DeviceType.NGE103,
                32.20f,
                0.00F,
                3.025F,
                0.0003F,
                33.60F,
                600f,
                0.01f,
                false,
                0.001F,
                3,
                -1,
                128),
            new EasyArbCurvePointLimits
            (BriviNor.DeviceType.NGE102B,
                32.20f,
                0.00F,
                3.025F,
                0.0003F,
                33.60F,
                600f,
                0.01f,
                false,
                0.001F,
                2,
                -1,
                128),
            new EasyArbCurvePointLimits
            (BriviNor.DeviceType.NGE103B,
                32.20f,
                0.00F,
                3.025F,
                0.0003F,
                33.60F,
                600f,
                0.01f,
                false,
                0.001F,
                3,
                -1,
                128),
            new EasyArbCurvePointLimits
            (BriviNor.DeviceType.NGM201,
                20.05f,
                0.00F,
                6.01f,
                0.001F,
                60.00F,
                31000f,
                0.001f,
                true,
                1.0E-04F,
                1,
                -1,
                4096),
            new EasyArbCurvePointLimits
            (BriviNor.DeviceType.NGM202,
                20.05f,
                0.00F,
                6.01f,
                0.001F,
                60.00F,
                31000f,
                0.001f,
                true,
                1.0E-04F,
                2,
                -1,
                4096),
            new EasyArbCurvePointLimits
            (BriviNor.DeviceType.NGL201,
                20.05f,
                0.00F,
                6.01F,
                0.001F,
                60.00F,
                31000f,
                0.001f,
                true,
                1.0E-04F,
                1,
                -1,
                4096),
            new EasyArbCurvePointLimits
            (BriviNor.DeviceType.NGL202,
                20.05f,
                0.00F,
                6.01F,
                0.001F,
                60.00F,
                31000f,
                0.001f,
                true,
                1.0E-04F,
                2,
                -1,
                4096),
            new EasyArbCurvePointLimits
            (BriviNor.DeviceType.NGP802,
                32.05f,
                0.00F,
                20.01F,
                0.001F,
                200.00F,
                31000f,
                0.001f,
                true,
                1.0E-04F,
                2,
                -1,
                4096),
            new EasyArbCurvePointLimits
            (BriviNor.DeviceType.NGP822,
                64.05f,
                0.00F,
                10.01F,
                0.001F,
                200.00F,
                31000f,
                0.001f,
                true,
                1.0E-04F,
                2,
                -1,
                4096),
            new EasyArbCurvePointLimits
            (BriviNor.DeviceType.NGP804,
                32.05f,
                0.00F,
                20.01F,
                0.001F,
                200.00F,
                31000f,
                0.001f,
                true,
                1.0E-04F,
                4,
                -1,
                4096),
            new EasyArbCurvePointLimits
            (BriviNor.DeviceType.NGP824,
                64.05f,
                0.00F,
                10.01F,
                0.001F,
                200.00F,
                31000f,
                0.001f,
                true,
                1.0E-04F,
                4,
                -1,
                4096),
            new EasyArbCurvePointLimits
            (BriviNor.DeviceType.NGA101,
                35.05f,
                0.00F,
                6.05F,
                0.001F,
                41.00F,
                600f,
                0.01f,
                false,
                0.001F,
                1,
                -1,
                128),
            new EasyArbCurvePointLimits
            (BriviNor.DeviceType.NGA102,
                35.05f,
                0.00F,
                6.05F,
                0.001F,
                41.00F,
                600f,
                0.01f,
                false,
                0.001F,
                2,
                -1,
                128),
            new EasyArbCurvePointLimits
            (BriviNor.DeviceType.NGA141,
                100.05f,
                0.00F,
                2.03F,
                0.001F,
                41.00F,
                600f,
                0.01f,
                false,
                0.001F,
                1,
                -1,
                128),
            new EasyArbCurvePointLimits
            (BriviNor.DeviceType.NGA142,
                100.05f,
                0.00F,
                2.03F,
                0.001F,
                41.00F,
                600f,
                0.01f,
                false,
                0.001F,
                2,
                -1,
                128),
            new EasyArbCurvePointLimits
            (BriviNor.DeviceType.NGU201,
                20.05f,
                0.00F,
                8.01F,
                0.001F,
                60.00F,
                31000f,
                0.001f,
                true,
                1.0E-04F,
                1,
                -1,
                2048),
            new EasyArbCurvePointLimits
            (BriviNor.DeviceType.NGU401,
                20.05f,
                0.00F,
                8.01F,
                0.001F,
                60.00F,
                31000f,
                0.001f,
                true,
                1.0E-04F,
                1,
                -1,
                2048)


         };
        /// <summary>
        /// Get limits of device
        /// </summary>
        /// <param name="device">Getting device</param>
        /// <returns>Result</returns>
        public static EasyArbCurvePointLimits GetDeviceLimits(BriviNor.DeviceType device)
        {
            // Scans the table in order and returns the first entry whose Device matches. Because
            // the entry is a struct, the caller gets a copy and cannot change the table through
            // it.
            foreach (EasyArbCurvePointLimits e in Limits)
            {
                if (e.Device == device) return e;
            }
            // Any type not in the table, NONE included, gets this record: Vmin and Amin 99, Power
            // 999, Dmax 60, Dmin 0.001, interpolation allowed, four channels and 1024 points. The
            // device classes therefore cap an unlisted instrument at 1024 points.
            return new EasyArbCurvePointLimits(BriviNor.DeviceType.NONE, 99, 99, 99, 99, 999, 60, 0.001f, true, 0.01f, 4, -1, 1024);
        }
        /// <summary>
        /// Check point with known device
        /// </summary>
        /// <param name="point">Point of arb curve</param>
        /// <param name="device">Device </param>
        /// <returns>Problems</returns>
        public static EasyArbCurvePointResult[] CheckEasyArbCurvePoint(EasyArbCurvePoint point,
            BriviNor.DeviceType device)
        {
            List<EasyArbCurvePointResult> ret = new List<EasyArbCurvePointResult>();
            // NONE skips checking and returns an empty result, without consulting the fallback
            // record.
            if (device == BriviNor.DeviceType.NONE) return ret.ToArray();
            EasyArbCurvePointLimits limits = GetDeviceLimits(device);
            // A type that is not NONE but is missing from the table is checked against the
            // fallback record from GetDeviceLimits.
            ret.AddRange(CheckEasyArbCurvePoint(point, limits));
            return ret.ToArray();

        }
        #endregion
    }

}
