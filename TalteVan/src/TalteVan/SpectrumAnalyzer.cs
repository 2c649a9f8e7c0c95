namespace TalteVan
{
}
