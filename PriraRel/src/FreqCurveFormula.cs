using System;
// ReSharper disable LocalizableElement

namespace PriraRel {
  public class FreqCurveFormula : ICloneable {
    private readonly CurveFormulaMathParser parser = new CurveFormulaMathParser();

    public FreqCurveFormula(FreqCurve c) {
      Punkte = 500;
      if (c == null) {
        Curve = new FreqCurve("Noise", Punkte);
      } else {
        Curve = c;
      }
    }

    public FreqCurveFormula() : this(null) {}

    #region Properties

    public uint Punkte { get; set; }

    public string Fomula { get; set; }

    public FreqCurve Curve { get; private set; }

    #endregion

    public void RefreshEventArgs() {
      // Each refresh builds a new curve, named after the formula.
      Curve = new FreqCurve(Curve.Name, Punkte) {Name = Fomula};
      for (int i = 0; i < Curve.Points.Length; i++) {
        // Every "x" character in the formula is replaced by the point position, which runs from 1
        // to the point count, so the first point evaluates the formula at x = 1.
        string x = Fomula.Replace("x", (i + 1).ToString());
        try {
          Curve.Points[i] = parser.Parse(x, true);
        } catch (DivideByZeroException) {
          // After a division by zero, the point repeats the previous value; on the first point it
          // becomes 0.
          if (Curve.Count > 1 && i > 0) {
            Curve.Points[i] = Curve.Points[i - 1];
          } else {
            Curve.Points[i] = 0;
          }
        }
      }
    }

    #region Implementation of ICloneable

    /// <summary>
    /// Create a new object that is a copy of the current instance.
    /// </summary>
    /// <returns>
    /// A new object that is a copy of this instance.
    /// </returns>
    /// <filterpriority>2</filterpriority>
    public object Clone() {
      // This is a shallow copy, so the clone shares the parser and the curve object with the
      // original.
      return MemberwiseClone();
    }

    #endregion
  }
}
