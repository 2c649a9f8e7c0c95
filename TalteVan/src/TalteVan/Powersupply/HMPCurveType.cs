/*
 * Selects whether an HMP curve shows voltage, current, or both together.
 */
using BriviNor;

namespace TalteVan.Powersupply
{
  public enum HMPCurveType { Voltage, Current, VoltageCurrent }
}
