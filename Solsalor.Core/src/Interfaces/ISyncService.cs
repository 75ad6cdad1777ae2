/*
 * Contract for running a sync asynchronously with hard, manual or diagnosis options, returning a
 * status code and raising start and end events.
 */
using System;
using System.Threading.Tasks;

namespace Solsalor.Core.Interfaces
{
    public interface ISyncService
    {
        event EventHandler SyncStarts;
        event EventHandler SyncEnds;
        bool IsSyncing { get; set; }

        Task<SolsalorStatusCodes> Sync(bool hardSync = false, bool manualSync = false, bool isDiagnosis=false);

        void GetOutlookEmail();

        void DeleteAllSignature();
    }
}
