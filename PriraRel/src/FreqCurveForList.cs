/*
 * Adds a selection flag to a frequency curve, raising SelectionIsChaned whenever the flag is
 * assigned. Every constructor forwards to the FreqCurve base.
 */
using System;


namespace PriraRel
{
    /// <summary>
    /// формапимпульса для чето
    /// </summary>
    public class FreqCurveForList : FreqCurve
    {
        #region Selection

        private bool _IsSelected { get; set; }

        public bool IsSelected
        {
            get { return _IsSelected; }
            set
            {
                // The event fires on every assignment, even when the value does not change.
                _IsSelected = value;
                if (SelectionIsChaned != null)
                {
                    SelectionIsChaned(this, new EventArgs());
                }

            }
        }

        #endregion Selection

        #region Events
        public event EventHandler SelectionIsChaned;
        #endregion Events

        public FreqCurveForList(string name, UInt32 points)
            : base(name, points)
        {
        }
        public FreqCurveForList(string name, double[] points)
            : base(name, points)
        {
        }
        /// <summary>
        /// Builds from an existing curve's name, points and frequency through the base constructor.
        /// </summary>
        public FreqCurveForList(FreqCurve c)
            : base(c.Name, c.Points, c.Frequency)
        {
        }
        public FreqCurveForList()
            : this(new FreqCurve("", 0))
        {
        }

    }
}
