/*
 * Read-only contract exposing a device's icons in two sizes, serial number, hardware and firmware
 * versions, vendor and kind.
 */
using System.Drawing;
using BriviNor;
using System.IO.Ports;
using System.Windows.Forms;

namespace TalteVan
{
  public interface IDevice
  {
    Image Icon64 { get; }
    Image Icon32 { get; }
    int Serialnumber { get; }
    int HardwareVersion { get; }
    float FirmwareVersion { get; }
    string Vendor { get; }
    BriviNor.DeviceType Device { get; }
  }
}
