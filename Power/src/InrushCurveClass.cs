/*
 * Holds one sampled inrush waveform for a ZedGraph plot, together with its Y-axis range settings
 * and two markers for its highest and lowest points. SetValues turns a raw sample array into
 * time-stamped point pairs and rebuilds both markers from the extremes it finds. The visibility
 * setters tie marker visibility to curve visibility, so hiding the curve hides both markers. Other
 * property setters store their values through ApplyPropertyChange from the
 * NotifyPropertyChangeObject base.
 */
using System;
using ZedGraph;
using HMLibrary;


namespace Power
{
    public class InrushCurveClass : NotifyPropertyChangeObject
    {
        #region Fields

        #endregion

        #region Properties
        private bool _IsVisible = true;
        private bool _ShowZeroLine;
        private bool _IsMarkerVisible = true;
        
        /*************************************************************/
        //
        // Visibility of this curve
        //
        /*************************************************************/
        public bool IsVisible
        {
            get { return _IsVisible; }
            // When the curve is shown, the markers follow the stored IsMarkerVisible flag; they
            // are updated before the field itself, and both MarkerMax and MarkerMin must be
            // non-null here.
            set 
            {
                //
                // Enable / Disable Markers as well
                //
                if (value)
                    {
                    // Visibility of this curve in the plot is set to TRUE, therefore set visibility of the markers
                    // to IsMarkerVisible
                    MarkerMax.IsVisible = _IsMarkerVisible;
                    MarkerMin.IsVisible = _IsMarkerVisible;
                    }
                else
                    {
                    // Visibility is disabled, so always hide the markers
                    MarkerMax.IsVisible = false;
                    MarkerMin.IsVisible = false;
                    }               

                this.ApplyPropertyChange(ref _IsVisible, o => o._IsVisible, value);
            }
        }

        /*************************************************************/
        //
        // Visibility of Markers
        //
        /*************************************************************/        
        public bool IsMarkerVisible
        {
            // Sets both markers directly from the value, whatever the curve's current IsVisible
            // state.
            set 
            {
                MarkerMax.IsVisible = value;
                MarkerMin.IsVisible = value;

                this.ApplyPropertyChange(ref _IsMarkerVisible, o => o._IsMarkerVisible, value);
            }

            get { return _IsMarkerVisible; }
        }

        public MarkerClass MarkerMax { get; set; }
        public MarkerClass MarkerMin { get; set; }

        /// <summary>
        /// PointPairs of Curve
        /// </summary>
        public PointPairList Curve { get; private set; }
        
        /// <summary>
        /// Type of Curve (Voltage or Current)
        /// </summary>
        public CurveSource Source { get; set; }

        /*************************************************************/
        //
        // Show Zero Line
        //
        /*************************************************************/     
        public bool ShowZeroLine 
        {
            get { return _ShowZeroLine; }
            set
            {
                this.ApplyPropertyChange(ref _ShowZeroLine, o => o._ShowZeroLine, value);
            }
        }

        #region Y-Axis

        #region YMaxAuto


        private bool _YMaxAuto = true;
        public bool YMaxAuto
        {
            get { return _YMaxAuto; }
            set
            {
                this.ApplyPropertyChange(ref _YMaxAuto, o => o._YMaxAuto, value);
            }
        }
        #endregion YMaxAuto

        #region YMax

        private float _YMax = 1;
        public float YMax
        {
            get { return _YMax; }
            set
            {
                this.ApplyPropertyChange(ref _YMax, o => o._YMax, value);
            }
        }
        #endregion YMax

        #region YMinAuto

        private bool _YMinAuto = true;
        public bool YMinAuto
        {
            get { return _YMinAuto; }
            set
            {
                this.ApplyPropertyChange(ref _YMinAuto, o => o._YMinAuto, value);
            }
        }
        #endregion YMinAuto

        #region YMin

        private float _YMin = -1;
        public float YMin
        {
            get { return _YMin; }
            set
            {
                this.ApplyPropertyChange(ref _YMin, o => o._YMin, value);
            }
        }
        #endregion YMin       
        #endregion Y-Axis
        #endregion Properties

        #region Methods
        /// <summary>
        /// Sample i gets time TimeStep*(i+1), so the first point sits one step in, not at zero:
        /// TimeStep 0.001 and samples {2, 5, -3} give (0.001,2), (0.002,5) and (0.003,-3), with the
        /// max marker at (0.002,5) and the min marker at (0.003,-3).
        /// </summary>
        public void SetValues(float[] Curve, float TimeStep)
        {
            // Any finite sample beats these start values; with an empty array they remain, so both
            // markers are built at X 0 with Y at double.MinValue and double.MaxValue.
            PointPair pointPairMax = new PointPair(0, double.MinValue);
            PointPair pointPairMin = new PointPair(0, double.MaxValue);

            PointPairList list = new PointPairList();

            for (int i = 0; i < Curve.Length; i++)
            {
                PointPair pp = new PointPair(TimeStep * (i + 1), Curve[i]);

                // Infinite samples still go into the list but are left out of the extremes; NaN
                // also drops out, because both comparisons are false for it.
                if (!double.IsInfinity(pp.Y))
                {
                    // Strict comparisons keep the earliest sample when values tie.
                    if (pp.Y > pointPairMax.Y)
                        pointPairMax = pp;

                    if (pp.Y < pointPairMin.Y)
                        pointPairMin = pp;

                }                

                list.Add(pp);
            }

            this.Curve = list;


            // New marker objects replace the old ones, so anything still holding the previous
            // MarkerMax or MarkerMin keeps a stale object.
            MarkerMax = new MarkerClass(pointPairMax.X, pointPairMax.Y, TimeStep, Source, true, MarkerMax.IsVisible);
            MarkerMin = new MarkerClass(pointPairMin.X, pointPairMin.Y, TimeStep, Source, false, MarkerMax.IsVisible);

            
        }


        #endregion Methods

        #region Constructors
        public InrushCurveClass():this(CurveSource.Voltage)
        {

        }
        public InrushCurveClass(CurveSource source)
        {
            this.Source = source;
            this.Curve = new PointPairList();

            YMaxAuto = true;
            YMinAuto = true;
            // Current curves default to a Y range of -1 to 1, and every other source to -30 to 30.
            if (Source == CurveSource.Current)
            {
                YMax = 1;
                YMin = -1;
            }
            else
            {
                YMax = 30;
                YMin = -30;
            }

            // The markers must exist before IsVisible is set on the next step, because its setter
            // writes to both of them.
            MarkerMax = new MarkerClass();
            MarkerMin = new MarkerClass();

            IsVisible = true;
        }
        #endregion Constructors
    }
}
