/*
 * Enums for analyzer settings: the level unit, RBW choices numbered from F1kHz at 0, and the
 * detector mode.
 */
using TalteVan;
using BriviNor;
using System.Windows.Forms;
using System.Collections.Concurrent;

namespace TalteVan
{
  public enum Unit { dBm, dbuV }
  public enum RBW { F1kHz = 0, F3kHz, F10kHz, F30kHz, F100kHz, F200kHz, F300kHz, F1MHz, CISPR200Hz, CISPR9kHz, CISPR120kHz, CISPR1MHz}
  public enum Detector { PEAK, AVG, QPEAK, RMS }
}
