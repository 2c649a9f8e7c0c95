/*
 * A power-analyzer model that adds nothing and inherits all HPoweranalyzer behaviour.
 */
namespace TalteVan.Poweranalyzer
{
    public class HMC8015 : HPoweranalyzer
    {
    }
}
