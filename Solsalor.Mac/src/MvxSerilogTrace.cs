/*
 * Adapts the framework's trace calls to a Serilog logger and, when the diagnosis setting is on,
 * also copies selected error codes to a plain text file. Before every trace call DiagnosisMode
 * compares the current setting with the cached flag and, only when it changed, disposes the
 * current logger and builds a new rolling-file logger: verbose output in a Diagnosis folder while
 * diagnosis is on, error-only output otherwise. The folder root depends on which app flavour is
 * running. Diagnostic, Error and Warning levels are forwarded; other levels are not written.
 */
using System;
using System.IO;
using System.Linq;
using Solsalor.Core.Interfaces;
using MvvmCross.Platform;
using MvvmCross.Platform.Platform;
using Serilog;
using Serilog.Events;

namespace Solsalor.Mac
{
    public class MvxSerilogTrace : IMvxTrace
    {
        private ILogger logger;
        private readonly IAppSettingsManager appSettingsManager;
        /// <summary>
        /// Error codes that, when found anywhere in an error message during diagnosis, cause a line
        /// to be appended to the errors file.
        /// </summary>
        string[] eCodes = new string[] { "E501", "E502", "E503", "E504", "E505", "E506", "E507", "E508", "E509", "E510", "E511" };
        /// <summary>
        /// Cached state of the diagnosis setting; starting false means a first check with the
        /// setting off keeps the logger passed to the constructor.
        /// </summary>
        bool isDiagnosis = false;
        /// <summary>
        /// Errors file path, set only when diagnosis is switched on.
        /// </summary>
        private string filename = "";
        public MvxSerilogTrace(ILogger logger)
        {
            this.logger = logger;
            appSettingsManager = Mvx.Resolve<IAppSettingsManager>();
        }

        public void Trace(MvxTraceLevel level, string tag, Func<string> message)
        {
            // The message delegate is evaluated at once, before the level is checked.
            Trace(level, tag, message());
        }

        public void Trace(MvxTraceLevel level, string tag, string message)
        {

            DiagnosisMode();
            switch (level)
            {
                case MvxTraceLevel.Diagnostic:
                    logger.Information(tag + message);
                    break;
                case MvxTraceLevel.Error:
                    logger.Error(tag + message);
                    if (isDiagnosis)
                    {
                        if (eCodes.Any(s => message.Contains(s)))
                        {
                            if (message.Contains("(") && message.Contains(")"))
                            {
                                // Takes the text between the first '(' and the first ')': for
                                // "Sync failed (E503) retry", Remove gives "Sync failed (E503" and
                                // Substring after the '(' leaves "E503".
                                var code = message.Remove(message.IndexOf(')')).Substring(message.IndexOf('(') + 1);
                                File.AppendAllText(filename, code + " \n");
                            }
                            else
                            {
                                // Without both brackets the whole message is written.
                                File.AppendAllText(filename, message + " \n");
                            }
                        }
                    }
                    break;
                case MvxTraceLevel.Warning:
                    logger.Warning(tag + message);
                    break;
            }
        }

        public void Trace(MvxTraceLevel level, string tag, string message, params object[] args)
        {
            DiagnosisMode();
            switch (level)
            {
                case MvxTraceLevel.Diagnostic:
                    logger.Information(tag + message, args);
                    break;
                case MvxTraceLevel.Error:
                    logger.Error(tag + message, args);
                    if (isDiagnosis)
                    {
                        // The code search looks at the raw template, not at the text formatted
                        // with args.
                        if (eCodes.Any(s => message.Contains(s)))
                        {
                            if (message.Contains("(") && message.Contains(")"))
                            {
                                var code = message.Remove(message.IndexOf(')')).Substring(message.IndexOf('(') + 1);
                                File.AppendAllText(filename, code + " \n");
                            }
                            else
                            {
                                File.AppendAllText(filename, message + " \n");
                            }

                        }
                    }
                    break;
                case MvxTraceLevel.Warning:
                    logger.Warning(tag + message, args);
                    break;
            }
        }

        public void DiagnosisMode()
        {
            var current = appSettingsManager.GetSettings();
            // Runs on every trace, so the settings are read each time, but the logger is only
            // rebuilt when the flag changes.
            if (isDiagnosis == current.Daignosis)
                return;
            else
            {
                // The previous logger is disposed before being replaced; the injected one is
                // disposed too if it implements IDisposable.
                isDiagnosis = current.Daignosis;
                (logger as IDisposable)?.Dispose();
                if (isDiagnosis)
                {
                    var path = "";
                    if (Solsalor.Core.App.IsMelvalinApp)
                    {
                        this.filename = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "Library", "Melvalin Signatures", "Diagnosis", "Errors.txt");
                        path = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "Library", "Melvalin Signatures", "Diagnosis", "Diagnosis-log-{Date}.txt");
                    }
                    else
                    {
                        this.filename = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "Library", "solsalor", "Diagnosis", "Errors.txt");
                        path = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "Library", "solsalor", "Diagnosis", "Diagnosis-log-{Date}.txt");
                    }
                    // {Date} is filled in by the rolling-file sink, so a new file starts each day;
                    // each file is capped at 10485760 bytes (10 MiB) and only the newest 3 are
                    // kept.
                    logger = new LoggerConfiguration()
                        .WriteTo
                        .RollingFile(path, LogEventLevel.Verbose, fileSizeLimitBytes: 10485760, retainedFileCountLimit: 3)
                        .CreateLogger();
                }
                else
                {
                    string path = "";
                    if (Solsalor.Core.App.IsMelvalinApp)
                    {
                        // Outside diagnosis only Error events and above reach the file.
                        path = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "Library", "Melvalin Signatures", "log-{Date}.txt");
                        logger = new LoggerConfiguration()
                           .WriteTo
                           .RollingFile(path, LogEventLevel.Error, fileSizeLimitBytes: 10485760, retainedFileCountLimit: 3)
                           .CreateLogger();
                    }
                    else
                    {
                        path = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "Library", "solsalor", "log-{Date}.txt");
                        logger = new LoggerConfiguration()
                           .WriteTo
                           .RollingFile(path, LogEventLevel.Error, fileSizeLimitBytes: 10485760, retainedFileCountLimit: 3)
                           .CreateLogger();
                    }
                  

                }
            }
        }
    }
}
