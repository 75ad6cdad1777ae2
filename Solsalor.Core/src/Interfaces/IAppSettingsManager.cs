/*
 * Contract for loading and saving the SolsalorSettings object.
 */
using Solsalor.Core.Models;

namespace Solsalor.Core.Interfaces
{
    public interface IAppSettingsManager
    {
        SolsalorSettings GetSettings();
        void SaveSettings(SolsalorSettings settings);
    }
}
