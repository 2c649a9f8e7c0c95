/*
 * Contract exposing a curve, a target point count and a curve-refreshed event.
 */
using System;
using System.Windows.Forms;

namespace PriraRel
{
    public interface IFreqWizard
    {
        FreqCurve Curve { get; set; }
        uint NewPointsNumber { get; set; }

        event EventHandler CurveIsRefreshed;
    }
}
