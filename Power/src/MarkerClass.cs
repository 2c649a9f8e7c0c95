/*
 * Builds a ZedGraph chart marker for one voltage or current value: a text label at (x1, y1)
 * showing the value with its unit, and a dashed horizontal line from x1 minus timeStep to x1 plus
 * timeStep. Setting Source also sets Coord, the coordinate system the label is placed in, so
 * Source must be set before the label is built. Visibility is pushed to every object held in
 * Marker.
 */
using ZedGraph;

namespace Power
{
    public class MarkerClass
    {
        LineObj Line;
        TextObj Text;
        private bool _IsVisible = true;
        public bool IsVisible
        {
            get              
            {
                return _IsVisible;
            }
            set                        
            {
                // Objects added to Marker after this setter runs keep their own IsVisible.
                foreach (GraphObj obj in Marker)
                    obj.IsVisible = value;
                _IsVisible = value;
            }
        }

        public GraphObjList Marker { get; set; }
        public CurveSource Source 
        {
            get
            {
                // Source is not stored on its own; it is read back from Coord: the voltage is drawn
                // against the Y2 axis (AxisXY2Scale), the current against the Y axis.
                if (Coord == CoordType.AxisXY2Scale)
                    return CurveSource.Voltage;
                else
                    return CurveSource.Current;
            }
            set
            {
                if (value == CurveSource.Voltage)
                    Coord = CoordType.AxisXY2Scale;
                else
                    Coord = CoordType.AxisXYScale;
            }
        }
        CoordType Coord;
        public string FormatString { get; set; }
        public string UnitString { get; set; }

        /// <summary>
        /// The parameterless form gives a visible voltage marker at NaN coordinates, labelled as a
        /// maximum.
        /// </summary>
        public MarkerClass() : this(double.NaN, double.NaN, double.NaN, CurveSource.Voltage, true, true) { }
        public MarkerClass(double x1, double y1, double timeStep, CurveSource source, bool IsMax, bool IsVisible)
        {
            // Must come first, because it sets Coord, which the label below is placed with.
            Source = source;
            // Source is read back from Coord, so it is Voltage or Current here and one of the two
            // cases always runs.
            switch(Source)
            {
                case CurveSource.Voltage:
                    FormatString = "0.####";
                    UnitString = "V";
                    break;
                case CurveSource.Current:
                    FormatString = "0.#######";
                    UnitString = "A";
                    break;
            }
            
            Marker = new GraphObjList();

            // Example: x1 = 10 and timeStep = 0.5 give a line from 9.5 to 10.5 at height y1.
            Line = new LineObj(x1 - timeStep, y1, x1 + timeStep, y1);
            Line.IsClippedToChartRect = true;
            Line.Line.Style = System.Drawing.Drawing2D.DashStyle.Dash;
            
            AlignV align = AlignV.Top;
            // With bottom alignment the label's lower edge sits on the point, so a maximum's label
            // is drawn above it and a minimum's below it.
            if (IsMax)
                align = AlignV.Bottom;

            // Example: y1 = 1.23456 on the voltage format gives "1.2346 V".
            Text = new TextObj(string.Format("{0} {1}", y1.ToString(FormatString), UnitString), x1, y1, Coord, AlignH.Center, align);
            Text.FontSpec.Border.IsVisible = false;
            Text.ZOrder = ZOrder.E_BehindCurves;
            Text.IsClippedToChartRect = true;
            
            Marker.Add(Text);     
            
            // Runs after the label is added so that the flag reaches it.
            this.IsVisible = IsVisible;
        }
    }
}
