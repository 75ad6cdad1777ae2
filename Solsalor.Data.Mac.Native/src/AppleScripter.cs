/*
 * Runs AppleScript source in-process through NSAppleScript and runs external commands as child
 * processes. Each script run and its outcome are traced through Mvx.Trace.
 */
using AppKit;
using Foundation;
using Solsalor.Data.Mac.Interfaces;
using MvvmCross.Platform;
using System.Diagnostics;

namespace Solsalor.Data.Mac.Native
{
    public class AppleScripter : IAppleScripter
    {
        /// <summary>
        /// Returns the script's result as text, or an empty string when there is none. The error
        /// output is always assigned: it holds the error dictionary's text, or an empty string when
        /// no error was reported.
        /// </summary>
        public string RunScript(string script, out string error)
        {
            var thescript = new NSAppleScript(script);
            Mvx.Trace($"Run AppleScripter: <{script}>");
            var result = thescript.ExecuteAndReturnError(out NSDictionary errorInfo);
            Mvx.Trace($"AppleScripter run with return Value: {result } and Failure {errorInfo}");
            var returnData = string.Empty;
            if (result != null)
            {
                returnData = result.ToString();
            }
            if (errorInfo != null)
            {
                error = errorInfo.ToString();
            }
            else
            {
                error = string.Empty;
            }
            Mvx.Trace($"Data: {returnData} & Error: {error}");
            return returnData;
        }
        /// <summary>
        /// Blocks the caller until the process exits and returns its exit code. The redirected
        /// output is read and dropped, so a full pipe can't block the process; nothing from the
        /// streams is passed back.
        /// </summary>
        public int RunCmd(string cmd, string args)
        {
            using var proc = Process.Start(new ProcessStartInfo()
            {
                FileName = cmd,
                Arguments = args,
                CreateNoWindow = false,
                UseShellExecute = false,
                ErrorDialog = true,
                WindowStyle = ProcessWindowStyle.Normal,
                RedirectStandardError = true,
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            });

            proc.BeginOutputReadLine();
            proc.BeginErrorReadLine();
            proc.WaitForExit();
            return proc.ExitCode;
        }
    }
}
