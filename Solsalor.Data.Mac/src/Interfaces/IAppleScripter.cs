/*
 * Contract for running a script, with its error text as an out value, or a command with arguments.
 */
namespace Solsalor.Data.Mac.Interfaces
{
    public interface IAppleScripter
    {
        string RunScript(string script, out string error);
        int RunCmd(string cmd, string args);
    }
}
