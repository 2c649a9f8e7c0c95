using System.Windows.Forms;
using System.IO.Ports;
using BriviNor;

namespace TalteVan.Powersupply
{
}
