/*
 * Defines how curve-transfer progress is reported: two event-handler delegates with their argument
 * types, a stage enumeration ending in Error, and an interface raising ready and progress-changed
 * events.
 */
namespace TalteVan
{
    public delegate void CurveTransferringReadyEventHandler(object sender, CurveTransferringReadyEventArgs e);
    public delegate void CurveTransferringProgressChangedEventHandler(object sender, CurveTransferringProgressChangedEventArgs e);
    public enum TransferringCurveStage
    {
        Preparing,
        Loading,
        Applying,
        Error
    }
    public interface ITransferringCurve
    {
        event CurveTransferringReadyEventHandler CurveTransferringProgressReady;
        event CurveTransferringProgressChangedEventHandler CurveTransferringProgressChanged;
    }
}
