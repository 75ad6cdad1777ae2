using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Solsalor.Tests
{
    /// <summary>
    /// Runs the program (MainClass) as a process on the stand-in host, in the given HOME, and
    /// talks to its console: each Step sends a line and returns what the program printed up to its
    /// next prompt (the console's "> " or an alert's "Button number: ").
    /// </summary>
    public sealed class AppProcess : IDisposable
    {
        static readonly string[] prompts = { "\n> ", "Button number: " };
        readonly Process process;
        readonly StringBuilder output = new StringBuilder();
        readonly StringBuilder errors = new StringBuilder();
        int read;
        bool ended;

        public AppProcess(string home, params string[] args)
        {
            var start = new ProcessStartInfo("dotnet")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                WorkingDirectory = AppContext.BaseDirectory
            };
            start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Solsalor.Mac.dll"));
            foreach (var arg in args)
                start.ArgumentList.Add(arg);
            start.Environment["HOME"] = home;
            process = Process.Start(start);
            process.ErrorDataReceived += (sender, e) => { lock (errors) errors.AppendLine(e.Data); };
            process.BeginErrorReadLine();
            Task.Run(() =>
            {
                var buffer = new char[4096];
                int count;
                while ((count = process.StandardOutput.Read(buffer, 0, buffer.Length)) > 0)
                    lock (output) { output.Append(buffer, 0, count); Monitor.PulseAll(output); }
                lock (output) { ended = true; Monitor.PulseAll(output); }
            });
        }

        /// <summary>Sends the line (none for the first screen) and returns the output up to the next prompt or the program's end.</summary>
        public string Step(string line = null)
        {
            if (line != null)
                process.StandardInput.WriteLine(line);
            var end = DateTime.UtcNow.AddSeconds(60);
            lock (output)
            {
                while (!ended && !(output.Length > read && prompts.Any(p => output.ToString().EndsWith(p, StringComparison.Ordinal))))
                {
                    if (!Monitor.Wait(output, TimeSpan.FromMilliseconds(500)) && DateTime.UtcNow > end)
                        throw new TimeoutException("No prompt after: " + output.ToString(read, output.Length - read) + "\nerrors: " + errors);
                }
                var text = output.ToString(read, output.Length - read);
                read = output.Length;
                return text;
            }
        }

        /// <summary>Whether the program ends by itself, with its input still open, within 20 seconds.</summary>
        public bool EndsByItself() => process.WaitForExit(20000);

        /// <summary>Ends the input and waits for the program to end.</summary>
        public void Dispose()
        {
            process.StandardInput.Close();
            if (!process.WaitForExit(20000))
                process.Kill(true);
            process.Dispose();
        }
    }
}
