// Plain stand-in for Xamarin.Mac's Foundation (the macOS host is not rebuilt): AppleScript, run as
// macOS runs it, through osascript (on this machine the stand-in that stubs/install puts at
// /usr/bin/osascript). The answer comes back as the descriptor's text, a failure as the error
// dictionary.
using System.Collections.Generic;
using System.Diagnostics;

namespace Foundation
{
    public partial class NSAppleScript : NSObject
    {
        readonly string source;

        public NSAppleScript(string source)
        {
            this.source = source;
        }

        /// <summary>Hands the script to osascript on its standard input; a failing exit gives null and its error output.</summary>
        public NSAppleEventDescriptor ExecuteAndReturnError(out NSDictionary errorInfo)
        {
            var process = Process.Start(new ProcessStartInfo("/usr/bin/osascript")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            });
            process.StandardInput.Write(source);
            process.StandardInput.Close();
            var error = process.StandardError.ReadToEndAsync();
            var output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();

            if (process.ExitCode != 0)
            {
                errorInfo = new NSDictionary(new Dictionary<string, object>
                {
                    ["NSAppleScriptErrorMessage"] = error.Result.Trim(),
                    ["NSAppleScriptErrorNumber"] = process.ExitCode
                });
                return null;
            }

            errorInfo = null;
            return new NSAppleEventDescriptor(output.TrimEnd('\n'));
        }
    }
}
