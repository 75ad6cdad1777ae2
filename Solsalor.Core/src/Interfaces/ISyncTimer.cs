/*
 * Contract to start a sync timer, optionally in diagnosis mode, and stop it.
 */
namespace Solsalor.Core.Interfaces
{
    public interface ISyncTimer
    {
        void Start(bool isDiagnosis);
        void Stop();
    }
}
