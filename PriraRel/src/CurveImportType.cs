/*
 * Names two curve kinds, FreqCurve and EasyArbCurve, to choose an import type.
 */
namespace PriraRel
{
    public enum CurveImportType
    {
        FreqCurve,
        EasyArbCurve
    }
}
