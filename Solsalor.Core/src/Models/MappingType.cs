/*
 * Kind of item a Mapping describes: signature or campaign.
 */
namespace Solsalor.Core.Models
{
    public enum MappingType
    {
        Signature,
        Campaign
    }
}
