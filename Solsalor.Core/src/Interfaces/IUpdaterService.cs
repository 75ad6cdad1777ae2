/*
 * Contract to check for updates; feedUrl defaults to null and intervall to 60.
 */
namespace Solsalor.Core.Interfaces
{
    public interface IUpdaterService
    {
        void CheckForUpdates(bool disableUpdate, string feedUrl = null, int intervall = 60 );
    }
}
