/*
 * Registers the app as a hidden login item by running AppleScript through /usr/bin/osascript, and
 * verifies the result by listing login item names. AddStartAtLogin picks the item name from
 * App.IsMelvalinApp and escapes the path so it can sit inside an AppleScript string literal. It
 * then runs the make-login-item script until GetItems reports the name, at most three times.
 * Success is decided by a final GetItems check, not by osascript exit codes.
 */
using System;
using System.Diagnostics;
using Foundation;
using Solsalor.Core;

namespace Solsalor.Data.Mac.Native
{
    public class HelperTools
    {
        public static bool AddStartAtLogin(string apppath)
        {
            string args = string.Empty;
            // Escaping keeps a path that contains quotes or backslashes from closing the
            // AppleScript string literal early.
            string escapedPath = EscapeForScript(apppath);

            if (App.IsMelvalinApp)
            {
                // The doubled braces are string.Format escapes and produce the literal braces of
                // the AppleScript record.
                args = string.Format("-e 'tell application \"System Events\" to make login item at end with properties {{path:\"{0}\", name:\"Melvalin\", hidden:true}}'", escapedPath);

                int attempts = 0;
                // Contains is a substring test on the returned name list, so any listed name that
                // contains "Melvalin" counts as present.
                while (!GetItems().Contains("Melvalin"))
                {
                    using var proc1 = Process.Start(new ProcessStartInfo
                    {
                        FileName = "/usr/bin/osascript",
                        Arguments = args,
                        CreateNoWindow = false,
                        UseShellExecute = false,
                        ErrorDialog = true,
                        WindowStyle = ProcessWindowStyle.Normal,
                        RedirectStandardError = true,
                        RedirectStandardInput = true,
                        RedirectStandardOutput = true
                    });
                    proc1.WaitForExit();

                    attempts++;
                    // Caps the loop at three runs. If the item never appears, the script runs
                    // three times and the final check returns false.
                    if (attempts == 3)
                    {
                        break;
                    }
                }

                return GetItems().Contains("Melvalin");
            }
            else
            {
                args = string.Format("-e 'tell application \"System Events\" to make login item at end with properties {{path:\"{0}\", name:\"Solsalor\", hidden:true}}'", escapedPath);

                int attempts = 0;
                while (!GetItems().Contains("Solsalor"))
                {
                    using var proc1 = Process.Start(new ProcessStartInfo
                    {
                        FileName = "/usr/bin/osascript",
                        Arguments = args,
                        CreateNoWindow = false,
                        UseShellExecute = false,
                        ErrorDialog = true,
                        WindowStyle = ProcessWindowStyle.Normal,
                        RedirectStandardError = true,
                        RedirectStandardInput = true,
                        RedirectStandardOutput = true
                    });
                    proc1.WaitForExit();

                    attempts++;
                    if (attempts == 3)
                    {
                        break;
                    }
                }

                return GetItems().Contains("Solsalor");
            }
        }

        /// <summary>
        /// Backslashes are doubled first so that the backslashes added before quotes are not
        /// doubled again. For example, a"b becomes a\"b and C:\x becomes C:\\x. A null value is
        /// returned unchanged.
        /// </summary>
        private static string EscapeForScript(string value)
        {
            if (value == null)
            {
                return value;
            }
            return value.Replace("\\", "\\\\").Replace("\"", "\\\"");
        }

        /// <summary>
        /// Returns only the first line of osascript's standard output, which for this script is the
        /// list of login item names, or an empty string when nothing is printed.
        /// </summary>
        public static string GetItems()
        {
            string _getCmd = "-e 'tell application \"System Events\" to get the name of every login item'"; ;
            using var proc = Process.Start(new ProcessStartInfo
            {
                FileName = "/usr/bin/osascript",
                Arguments = _getCmd,
                CreateNoWindow = false,
                UseShellExecute = false,
                ErrorDialog = true,
                WindowStyle = ProcessWindowStyle.Normal,
                RedirectStandardError = true,
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            });
            // Output is read before waiting for exit, so the child is not left blocked on a full
            // output pipe.
            var output = proc.StandardOutput.ReadLine();

            proc.WaitForExit();

            return output ?? string.Empty;
        }
    }
}
