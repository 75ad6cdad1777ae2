/*
 * Contract to open an app by URL and check if a program runs.
 */
namespace Solsalor.Core.Interfaces
{
    public interface IHelperService
    {
        bool OpenApp(string url);
        bool IsRunning(string programm);
    }
}
