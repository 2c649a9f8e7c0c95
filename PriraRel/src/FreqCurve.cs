using System;
using System.ComponentModel;
using ZedGraph;

namespace PriraRel
{
    /// <summary>
    /// A curve of the arbitrary generator: its name, the point values and the frequency at which
    /// the device plays the whole table. As a ZedGraph IPointList it can be drawn directly; point i
    /// is (i, Points[i]).
    /// </summary>
    public class FreqCurve : IPointList
    {
        public string Name { get; set; }

        [Browsable(false)]
        public double[] Points { get; set; }

        public float Frequency { get; set; }

        public int Count
        {
            get { return Points.Length; }
        }

        public PointPair this[int index]
        {
            get { return new PointPair(index, Points[index]); }
        }

        public FreqCurve(string name, uint points)
            : this(name, new double[points])
        {
        }

        public FreqCurve(string name, double[] points)
            : this(name, points, 1000f)
        {
        }

        public FreqCurve(string name, double[] points, float frequency)
        {
            Name = name;
            Points = points;
            Frequency = frequency;
        }

        public object Clone()
        {
            return new FreqCurve(Name, (double[])Points.Clone(), Frequency);
        }
    }
}
