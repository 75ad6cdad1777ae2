/*
 * Result codes returned by ISyncService.Sync, from Success to Unkown.
 */
namespace Solsalor.Core
{
    public enum SolsalorStatusCodes
    {
        Success,
        NoEmail,
        ServerError,
        NoSignaturesAndCampaigns,
        IsSynching,
        Unkown
    }
}
