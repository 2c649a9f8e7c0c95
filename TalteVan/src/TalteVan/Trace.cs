using System;
using System.Collections.Generic;



namespace TalteVan
{
    /// <summary>
    /// A Trace
    /// </summary>
    public class Trace
    {
        #region Variables

        /// <summary>
        /// Index = 1
        /// </summary>
        internal double[] _x = new double[0];

        /// <summary>
        /// If TraceType = NORMAL Index = 2
        /// If TraceType = MIN-MAX Index = 3
        /// </summary>
        internal double[] _y1 = new double[0];
        /// <summary>
        /// If TraceType = NORMAL Index = 2
        /// If TraceType = MIN-MAX Index = 3
        /// </summary>
        internal double[] _y2 = new double[0];

        /// <summary>
        /// CH1 - CH4, MATH1 - MATH4
        /// </summary>
        public TraceChannel Channel = TraceChannel.NONE;

        /// <summary>
        /// Point or no connection Points
        /// </summary>
        public TracePoints ShowPoints = TracePoints.NONE;

        /// <summary>
        /// WORD, BYTE, HISTORY, ASCII
        /// </summary>
        public TraceFormat Format = TraceFormat.NONE;

        /// <summary>
        /// NONE, NORMAL, MIN-MAX
        /// </summary>
        public TraceType Type = TraceType.NORMAL;

        /// <summary>
        /// Number of y arrays in use: 0 for NONE, 1 for NORMAL, 2 for MIN-MAX. Set by the
        /// constructor and again by SetCurve.
        /// </summary>
        public byte TraceCount = 0;

        #region X_Start_and_Increment
        /// <summary>
        /// Amplitude per Bit value
        /// </summary>
        public float YINC = float.MaxValue;

        /// <summary>
        /// De-normalisation point for the amplitude value.
        /// </summary>
        public float YOR = float.MaxValue;

        /// <summary>
        /// Refervence Point for the amplitude value.
        /// </summary>
        public float YREF = float.MaxValue;

        /// <summary>
        /// Time per bit value
        /// </summary>
        public float XINC = float.MaxValue;

        /// <summary>
        /// Time of the first data point from the trigger point.
        /// </summary>
        public float XOR = float.MaxValue;

        /// <summary>
        /// Reference Point for the time
        /// </summary>
        public float XREF = float.MaxValue;
        #endregion X_Start_and_Increment

        public TraceBorder Border = TraceBorder.NONE; // only InternalUse
        #endregion Variables

        #region Fuction
        public Trace(TraceBorder border, TraceChannel ch, TraceFormat format, TracePoints showpoints, TraceType type)
        {
            // set the variables
            Border = border;
            Channel = ch;
            Format = format;
            ShowPoints = showpoints;
            Type = type;

            // Any Type not listed leaves TraceCount at 0.
            switch (Type)
            {
                case TraceType.MINMAX:
                    TraceCount = 2;     // only for internal use
                    break;

                case TraceType.NONE:
                    TraceCount = 0;
                    break;

                case TraceType.NORMAL:
                    TraceCount = 1;     // only for internal use
                    break;
            }
        }

        /// <summary>
        /// For NORMAL and MIN-MAX the internal array itself is returned, so writes by the caller
        /// change the trace. For other types a fresh empty array is returned.
        /// </summary>
        public double[] X
        {
            get
            {
                switch (Type)
                {
                    case TraceType.NORMAL:
                        return _x;

                    case TraceType.MINMAX:
                        return _x;

                    default:
                        return new double[0];
                }
            }
        }

        public double[] Y1
        {
            get
            {
                switch (Type)
                {
                    case TraceType.NORMAL:
                        return _y1;

                    case TraceType.MINMAX:
                        return _y1;

                    default:
                        return new double[0];
                }
            }
        }

        /// <summary>
        /// For NORMAL this returns _y1, so callers can read Y1 and Y2 the same way for both types.
        /// </summary>
        public double[] Y2
        {
            get
            {
                switch (Type)
                {
                    case TraceType.NORMAL:
                        return _y1;

                    case TraceType.MINMAX:
                        return _y2;

                    default:
                        return new double[0];
                }
            }
        }

        /// <summary>
        /// Copies the trace. Useful if you want to change the trace later, because arrays are linked.
        /// </summary>
        /// <param name="x">array</param>
        /// <param name="y">array</param>
        public void GetTrace(ref float[] x, ref float[] y)
        {
            for (int i = 0; i < _x.Length; i++) x[i] = (float)_x[i];
            for (int i = 0; i < _y1.Length; i++) y[i] = (float)_y1[i];
        }

        /// <summary>
        /// Copies the trace. Useful if you want to change the trace later, because arrays are linked.
        /// </summary>
        /// <param name="x">array</param>
        /// <param name="yMin">array</param>
        /// <param name="yMax">array</param>
        public void GetTrace(ref float[] x, ref float[] yMin, ref float[] yMax)
        {
            for (int i = 0; i < _x.Length; i++) x[i] = (float)_x[i];
            for (int i = 0; i < _y1.Length; i++) yMin[i] = (float)_y1[i];
            for (int i = 0; i < _y2.Length; i++) yMax[i] = (float)_y2[i];
        }

        /// <summary>
        /// Copies the trace. Useful if you want to change the trace later, because arrays are linked.
        /// </summary>
        /// <param name="x">array</param>
        /// <param name="y">array</param>
        public void GetTrace(ref double[] x, ref double[] y)
        {
            // New arrays are sized by _x and filled index by index, so _y1 must be at least as
            // long as _x.
            x = new double[_x.Length];
            y = new double[_x.Length];

            for (int i = 0; i < _x.Length; i++)
            {
                x[i] = _x[i];
                y[i] = _y1[i];
            }
        }

        /// <summary>
        /// Copies the trace. Useful if you want to change the trace later, because arrays are linked.
        /// </summary>
        /// <param name="x">array</param>
        /// <param name="yMin">array</param>
        /// <param name="yMax">array</param>
        public void GetTrace(ref double[] x, ref double[] yMin, ref double[] yMax)
        {
            // Unlike the two-array overload, shorter y arrays are tolerated; missing entries stay
            // 0.
            x = new double[_x.Length];
            yMax = new double[_x.Length];
            yMin = new double[_x.Length];

            for (int i = 0; i < _x.Length; i++)
            {
                x[i] = _x[i];

                if (i < _y1.Length)
                    yMin[i] = _y1[i];

                if (i < _y2.Length)
                    yMax[i] = _y2[i];
            }
        }

        /// <summary>
        /// Gets the trace as csv data.
        /// </summary>
        /// <param name="decimalSeparator">The decimal separator.</param>
        /// <param name="separator">The separator.</param>
        /// <returns>The trace in CSV format.</returns>
        public string[] GetTraceAsCSV(char decimalSeparator, char separator)
        {
            List<string> csv = new List<string>();

            csv.Add(String.Format("t{0}V", separator));

            // _y1 must be at least as long as _x. Each row ends in "\n"; the header row does not.
            for (int i = 0; i < _x.Length; i++)
            {
                // Values are written in invariant form with '.' replaced by decimalSeparator, so
                // no digits are dropped and 0 gives "0".
                csv.Add(String.Format("{0}{1}{2}\n", _x[i].ToString(System.Globalization.CultureInfo.InvariantCulture).Replace('.', decimalSeparator), separator, _y1[i].ToString(System.Globalization.CultureInfo.InvariantCulture).Replace('.', decimalSeparator)));
            }
            return csv.ToArray();
        }

        /// <summary>
        /// Is called from the Class MIVOMEX_IO_Funktions, don't use this
        /// </summary>
        /// <param name="xValue">The x value.</param>
        /// <param name="yValue">The y value.</param>
        /// <param name="yinc"></param>
        /// <param name="yor"></param>
        /// <param name="yref"></param>
        /// <param name="xinc"></param>
        /// <param name="xor"></param>
        /// <param name="xref"></param>
        public virtual void SetCurve(double[] xValue, double[] yValue, float yinc, float yor, float yref, float xinc, float xor, float xref)
        {
            // The given arrays are stored, not copied, so later changes by the caller show through
            // X and Y1. Type is not changed here, and X and Y1 return the data only for NORMAL or
            // MIN-MAX.
            _x = xValue;
            _y1 = yValue;
            TraceCount = 1;

            YINC = yinc;
            YOR = yor;
            YREF = yref;
            XINC = xinc;
            XOR = xor;
            XREF = xref;
        }

        /// <summary>
        /// Is called from the Class MIVOMEX_IO_Funktions, don't use this
        /// </summary>
        /// <param name="xValue"></param>
        /// <param name="yMinValue"></param>
        /// <param name="yMaxValue"></param>
        public virtual void SetCurve(double[] xValue, double[] yMinValue, double[] yMaxValue, float yinc, float yor, float yref, float xinc, float xor, float xref)
        {
            // Arrays are stored without copying. TraceCount becomes 2 whatever Type is.
            _x = xValue;
            _y1 = yMinValue;
            _y2 = yMaxValue;
            TraceCount = 2;

            YINC = yinc;
            YOR = yor;
            YREF = yref;
            XINC = xinc;
            XOR = xor;
            XREF = xref;
        }
        #endregion Function
    }
}
