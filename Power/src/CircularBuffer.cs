/*
 * Keeps a fixed-size ring of timestamped float samples that ZedGraph can draw directly through
 * IPointList, with each point's X being the sample time as a ZedGraph date number and Y the value.
 * Add stores at the slot given by write and then moves write down, or up when
 * DirectionIsLeftToRight is set. The indexer reads relative to write, so this[0] is always the
 * slot the next Add will overwrite. Unwritten slots hold NaN, which Min, Max and Histogramm skip.
 * CircularBufferList groups up to three buffers and gives each a distinct curve colour.
 */
using System;
using System.Collections.Generic;
using ZedGraph;
using TalteVan.Poweranalyzer;
using System.Drawing;

namespace Power
{
    public class CircularBuffer : IPointList, ICloneable
    {
        // BufferValue is an element in the buffer.

        public PowerMeasurementItemType Type { get; set; }
        public Color Color { get; set; }
        
        struct BufferValue
        {
            public BufferValue(float v, DateTime d)
            {
                Value = v;
                Time = d;
            }
            public float Value;
            public DateTime Time;
        }
        
        /// <summary>
        /// Next slot to write. Every Add leaves it masked into 0..Length-1, and because it is
        /// unsigned, write - index wraps around before the mask is applied.
        /// </summary>
        private UInt32 write;

        /// <summary>
        /// Slots are kept in storage order, and their logical order depends on write and on the
        /// direction.
        /// </summary>
        private BufferValue[] data;

        // Take note that if data.Length is 2048, the arithmetic done get the
        // buffer index will be '& 0x7FF'

        private int dataCounter;

        public bool IsEnabled { get; set; }
        public bool UseOwnScale { get; set; }

        public bool DirectionIsLeftToRight { get; set; }

        public int Length { get {return data.Length;}}

        public object Tag { get; set; }

        public CircularBuffer() : this(2048) { }

	/// <summary>
	/// Clear fills every slot with NaN, so a new buffer plots as gaps and Min/Max ignore it. The
	/// colour stays blue until CircularBufferList assigns one.
	/// </summary>
	public CircularBuffer(int length) {
            data = new BufferValue[length];
            IsEnabled = true;
            UseOwnScale = true;
            Color = Color.Blue;
            Type = PowerMeasurementItemType.EMPTY;
            Clear();
            DirectionIsLeftToRight = false;

	}

	/// <summary>
	/// Scans all Length slots, since Count is the capacity and not the number of samples.
	/// Comparisons with NaN are false, so empty slots never win, and with no samples the result is
	/// float.MinValue.
	/// </summary>
	public double Max()
        {
            double ymax = float.MinValue;
            for (int i=0; i<Count;i++)
            {
                if (this[i].Y>ymax)
                {
                    ymax = this[i].Y;
                }
            }
            return ymax;
        }
	/// <summary>
	/// Mirrors Max: it returns float.MaxValue when every slot is NaN.
	/// </summary>
	public double Min()
        {
            double ymin = float.MaxValue;
            for (int i = 0; i < Count; i++)
            {
                if (this[i].Y < ymin)
                {
                    ymin = this[i].Y;
                }
            }
            return ymin;
        }
	public void Add(DateTime time, System.Single value)
        {
    	    // For speed, this bit masking is used to get the buffer index. The
	    // behavior is the same as a modulo:
	    //
	    //   index = write % buffer_size.
	    //
	    // It depends on the buffer size 'Length' being a power of 2.
	    
	    data[write & (uint)(data.Length-1)] = new BufferValue(value, time);
            // dataCounter stops at Length and tells FirstPoint whether the ring has wrapped.
            if (dataCounter < data.Length)
            {
                dataCounter++;
            }
            // Default trace with Length 4: adding a, b, c and d stores them at 0, 3, 2 and 1 and
            // leaves write at 0, so this[0]..this[3] read a, b, c, d from oldest to newest. Moving
            // upward instead makes this[1] the newest value, and larger indexes step back in time.
            if (DirectionIsLeftToRight)
            {
                write = (write + 1) & (UInt32)(data.Length - 1);
            }
            else
            {
                write = (write - 1) & (UInt32)(data.Length - 1);
            }
        }
       
	/// <summary>
	/// Only Value is reset, and Time keeps its previous contents.
	/// </summary>
	public void Clear()
        {
            for (int i = 0; i < data.Length; i++)
            {
                data[i].Value = float.NaN;
            }
            write = 0;
            dataCounter = 0;
        }
        /// <summary>
        /// Reports the capacity, so ZedGraph walks every slot, including the NaN ones.
        /// </summary>
        public int Count
        {
            get
            {
                return data.Length;
            }
        }
        /// <summary>
        /// Returns the oldest stored sample. Once the ring is full that is the slot at write;
        /// before then it lies dataCounter steps past write. Example with Length 4 after two
        /// default Adds: write is 2 and (2+2)&amp;3 = 0, the slot of the first value.
        /// </summary>
        public PointPair FirstPoint()
        {
                if (dataCounter == data.Length)
                {
                     return new PointPair((double)new XDate(data[write  & (uint)(data.Length-1)].Time), (double)data[write & (uint)(data.Length - 1)].Value);
                }
                else
                {
                    return new PointPair((double)new XDate(data[(write+dataCounter) & (uint)(data.Length - 1)].Time), (double)data[(write + dataCounter) & (uint)(data.Length - 1)].Value);
                }          
        }
        /// <summary>
        /// Unsigned subtraction followed by the mask wraps the offset, e.g. write 1 and index 3
        /// give (1-3)&amp;3 = 2.
        /// </summary>
        public ZedGraph.PointPair this[int index]
        {
            get
            {
                return new PointPair((double)new XDate(data[(write - (UInt32)index) & (uint)(data.Length - 1)].Time), (double)data[(write - (UInt32)index) & (uint)(data.Length - 1)].Value);
                
            }
        }

        /// <summary>
        /// MemberwiseClone alone would share the array, so the array is cloned to give the copy its
        /// own samples (BufferValue is a struct). Tag and the other references stay shared.
        /// </summary>
        public object Clone()
        {
            CircularBuffer copy = (CircularBuffer)this.MemberwiseClone();
            copy.data = (BufferValue[])data.Clone();
            return copy;
        }
        /// <summary>
        /// Builds a histogram whose X values are the lower edges of equal-width bins running from
        /// Min to Max and whose Y values are the counts.
        /// </summary>
        public PointPairList Histogramm()
        {
            double mi = Min();
            double mx = Max();
            PointPairList list = new PointPairList();
            int ncount = 0;
            // Bin count: the whole width when it exceeds 1, one bin when all values are equal,
            // otherwise the width in thousandths, capped at 1000. Example: Min 10 and Max 25.5
            // give 15 bins of width 1.0333; Min 0 and Max 0.25 give 250 bins of width 0.001.
            if (mx-mi>1)
            {
                ncount = (int)(mx-mi);
            }
            else if(mx==mi)
            {
                ncount = 1;
            }
            else {
                ncount = (int)((mx - mi)*1000);
            }
            if (ncount>1000)
            {
                ncount = 1000;
            }
            double interval = (mx - mi) / ncount;
            for (int i=0;i<ncount;i++)
            {
                list.Add(mi +i*interval,0);
            }
            for (int i = 0; i < Count; i++)
            {
                int n = 0;
                if (!double.IsNaN(this[i].Y))
                {
                    // With a single bin the interval is 0, so n stays 0 and every value lands in
                    // that bin.
                    if (interval > 0)
                    {
                        n = (int)((this[i].Y - mi) / interval);
                        // The maximum itself computes to ncount and is folded into the last bin.
                        if (n == ncount)
                            n--;
                    }
                    if (n >= 0 && n < list.Count)
                    {
                        list[n].Y++;
                    }

                }
            }
            return list;
        }
	
    }
    /// <summary>
    /// Holds the curves of one chart, and the three-colour palette is also the limit on curves.
    /// AddCurve enforces that limit, but the inherited Add does not.
    /// </summary>
    public class CircularBufferList : List<CircularBuffer>
    {
        Color[] CurveColors = new Color[] { Color.Blue, Color.Red, Color.Green };
        public CircularBufferList()
        {
        }

        public bool CanAddCurve
        {
            get
            {
                if (this.Count < CurveColors.Length)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        public bool AddCurve(CircularBuffer curve)
        {
            if (!CanAddCurve)
            {
                return false;
            }
            else
            {
                // Overwrites the curve's colour with the first palette colour that no curve in the
                // list uses. CanAddCurve ensures there are fewer than three curves, so a free
                // colour always exists and blue is only the starting value.
                Color color = CurveColors[0];
                foreach (Color col in CurveColors)
                {
                    bool isFree = true;
                    foreach (CircularBuffer b in this)
                    {
                        if (b.Color == col)
                        {
                            isFree = false;
                            break;
                        }
                    }
                    if (isFree)
                    {
                        color = col;
                        break;
                    }
                }
                curve.Color = color;
                this.Add(curve);
                return true;
            }
        }
    }
}
