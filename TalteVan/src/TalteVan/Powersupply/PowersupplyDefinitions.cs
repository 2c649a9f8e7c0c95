using System.Xml.Serialization;

namespace TalteVan.Powersupply
{
}
