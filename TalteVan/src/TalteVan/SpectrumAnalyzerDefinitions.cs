using TalteVan;
using FTD2XX_NET;

namespace TalteVan
{
}
