/*
 * Lists the link kinds a device can use, including a NONE and a DEMO value.
 */
using System.IO.Ports;
using System.Xml.Serialization;
using System.Collections.Concurrent;
using System.Windows.Forms;
using FTD2XX_NET;
using NationalInstruments.NI4882;
using TalteVan;

namespace BriviNor
{
  public enum ConnectionType { NONE, COM, USB, GPIB, LAN, DEMO }
}
