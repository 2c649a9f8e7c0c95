/*
 * Holds the X-axis settings for the inrush plot: a minimum and a maximum bound, an auto flag for
 * each, and two markers. Each bound and flag setter stores its value through ApplyPropertyChange
 * from the NotifyPropertyChangeObject base, while the markers are plain properties.
 */
using HMLibrary;
using ZedGraph;

namespace Power
{
    public class InrushXAxisClass : NotifyPropertyChangeObject
    {

        #region Properties

        #region XMaxAuto

        private bool _XMaxAuto;
        public bool XMaxAuto
        {
            get { return _XMaxAuto; }
            set
            {
                this.ApplyPropertyChange(ref _XMaxAuto, o => o._XMaxAuto, value);
            }
        }
        #endregion XMaxAuto

        #region XMinAuto

        private bool _XMinAuto;
        public bool XMinAuto
        {
            get { return _XMinAuto; }
            set
            {
                this.ApplyPropertyChange(ref _XMinAuto, o => o._XMinAuto, value);
            }
        }
        #endregion XMinAuto

        #region XMin

        private float _XMin;
        public float XMin
        {
            get { return _XMin; }
            set
            {
                this.ApplyPropertyChange(ref _XMin, o => o._XMin, value);
            }
        }
        #endregion

        #region XMax

        private float _XMax;
        public float XMax
        {
            get { return _XMax; }
            set
            {
                this.ApplyPropertyChange(ref _XMax, o => o._XMax, value);
            }
        }
        #endregion


        public MarkerClass Marker1 { get; set; }
        public MarkerClass Marker2 { get; set; }
        #endregion

        #region Constructors
        /// <summary>
        /// Starts with both auto flags on, stores the fixed bounds 0.008 and 0.012 alongside them,
        /// and creates both markers through MarkerClass's parameterless constructor.
        /// </summary>
        public  InrushXAxisClass()
	{
            Marker1 = new MarkerClass();
            Marker2 = new MarkerClass();

            XMin = 0.008f;
            XMax = 0.012f;
            XMaxAuto = true;
            XMinAuto = true;
	}

        #endregion Constructors
    }
}
