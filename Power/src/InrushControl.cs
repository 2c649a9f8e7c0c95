using System;
using System.Windows.Forms;
using ZedGraph;

namespace Power
{
    /// <summary>
    /// The inrush view: on a measurement report that carries the inrush event it plots the
    /// captured voltage (Y2, as MarkerClass places voltage markers) and current (Y) over the
    /// capture time, with their maximum and minimum markers. The X range follows InrushXAxisClass (automatic by default).
    /// </summary>
    public class InrushControl : UserControl
    {
        bgPowerWorker _Worker;
        ZedGraphControl zInrush = new ZedGraphControl();

        public InrushCurveClass VoltageCurve { get; private set; }
        public InrushCurveClass CurrentCurve { get; private set; }
        public InrushXAxisClass XAxis { get; private set; }

        public InrushControl()
        {
            VoltageCurve = new InrushCurveClass(CurveSource.Voltage);
            CurrentCurve = new InrushCurveClass(CurveSource.Current);
            XAxis = new InrushXAxisClass();
            zInrush.Dock = DockStyle.Fill;
            zInrush.GraphPane.Title.Text = "Inrush";
            zInrush.GraphPane.XAxis.Title.Text = "s";
            zInrush.GraphPane.YAxis.Title.Text = "A";
            zInrush.GraphPane.Y2Axis.Title.Text = "V";
            zInrush.GraphPane.Y2Axis.IsVisible = true;
            this.Controls.Add(zInrush);
        }

        public bgPowerWorker Worker
        {
            get { return _Worker; }
            set
            {
                _Worker = value;
                if (_Worker != null)
                    _Worker.MeasurementIsReceived += new MeasurementIsReceivedEventHandler(_Worker_MeasurementIsReceived);
            }
        }

        public GraphPane Pane { get { return zInrush.GraphPane; } }

        void _Worker_MeasurementIsReceived(object sender, MeasurementIsReceivedEventArgs e)
        {
            if (!e.Operation.IsInrushEvent || e.FifoVoltage.Length == 0)
                return;
            float timeStep = _Worker.Settings.InrushTime / e.FifoVoltage.Length;
            VoltageCurve.SetValues(e.FifoVoltage, timeStep);
            CurrentCurve.SetValues(e.FifoCurrent, timeStep);

            GraphPane pane = zInrush.GraphPane;
            pane.CurveList.Clear();
            pane.GraphObjList.Clear();
            if (VoltageCurve.IsVisible)
            {
                pane.AddCurve("U", VoltageCurve.Curve, System.Drawing.Color.Blue, SymbolType.None).IsY2Axis = true;
                pane.GraphObjList.AddRange(VoltageCurve.MarkerMax.Marker);
                pane.GraphObjList.AddRange(VoltageCurve.MarkerMin.Marker);
            }
            if (CurrentCurve.IsVisible)
            {
                pane.AddCurve("I", CurrentCurve.Curve, System.Drawing.Color.Red, SymbolType.None);
                pane.GraphObjList.AddRange(CurrentCurve.MarkerMax.Marker);
                pane.GraphObjList.AddRange(CurrentCurve.MarkerMin.Marker);
            }
            pane.XAxis.Scale.MinAuto = XAxis.XMinAuto;
            pane.XAxis.Scale.MaxAuto = XAxis.XMaxAuto;
            if (!XAxis.XMinAuto) pane.XAxis.Scale.Min = XAxis.XMin;
            if (!XAxis.XMaxAuto) pane.XAxis.Scale.Max = XAxis.XMax;
            pane.Y2Axis.Scale.MinAuto = VoltageCurve.YMinAuto;
            pane.Y2Axis.Scale.MaxAuto = VoltageCurve.YMaxAuto;
            if (!VoltageCurve.YMinAuto) pane.Y2Axis.Scale.Min = VoltageCurve.YMin;
            if (!VoltageCurve.YMaxAuto) pane.Y2Axis.Scale.Max = VoltageCurve.YMax;
            pane.YAxis.Scale.MinAuto = CurrentCurve.YMinAuto;
            pane.YAxis.Scale.MaxAuto = CurrentCurve.YMaxAuto;
            if (!CurrentCurve.YMinAuto) pane.YAxis.Scale.Min = CurrentCurve.YMin;
            if (!CurrentCurve.YMaxAuto) pane.YAxis.Scale.Max = CurrentCurve.YMax;
            zInrush.AxisChange();
            zInrush.Invalidate();
        }
    }
}
