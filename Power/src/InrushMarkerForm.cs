/*
 * A Windows Forms window built from a ZedGraph control that exposes that graph pane's object list
 * as Markers.
 */
using System.Windows.Forms;
using ZedGraph;


namespace Power
{
    public partial class InrushMarkerForm : Form
    {
        public GraphObjList Markers
        { get; set; }

        public InrushMarkerForm(ZedGraphControl z)
        {
            InitializeComponent();
            this.Markers = z.GraphPane.GraphObjList;
        }
    }
}
