/*
 * Sets up the program's classes in the test's own process for tests that call them directly. The
 * constructor swaps the console for a captured writer and an empty reader. It registers each
 * service interface with its implementation as a lazy singleton, and seeds IAppContext with an
 * empty settings dictionary and the ApiUrl from the stored settings. Dispose restores the earlier
 * console streams before the base cleanup of HOME.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MvvmCross.Platform;
using Solsalor.BuisnessLogic;
using Solsalor.Core;
using Solsalor.Core.Interfaces;
using Solsalor.Data.Mac;
using Solsalor.Data.Mac.Interfaces;
using Solsalor.Data.Mac.Native;

namespace Solsalor.Tests
{
    /// <summary>A fresh HOME with the program's classes registered as Setup.InitializeIoC joins them; the osascript stand-in plays Mail and Outlook from HOME/Library/osascript-replies.</summary>
    public abstract class MailHome : TempHome
    {
        /// <summary>
        /// Kept so Dispose can give later tests the console back.
        /// </summary>
        readonly TextWriter previousOut = Console.Out;
        readonly TextReader previousIn = Console.In;
        /// <summary>
        /// Alerts and prompts the classes print land here, so tests can count and match them.
        /// </summary>
        protected readonly StringWriter output = new StringWriter();

        protected MailHome()
        {
            Console.SetOut(output);
            // An empty reader makes any console read hit end of input at once. Tests that need an
            // answer replace it first.
            Console.SetIn(new StringReader(""));
            // Lazy registration builds each class on first Resolve, so dependencies are found then
            // rather than in this order.
            Mvx.LazyConstructAndRegisterSingleton<INetworkClient, MacNetworkClient>();
            Mvx.LazyConstructAndRegisterSingleton<IAppleScripter, AppleScripter>();
            Mvx.LazyConstructAndRegisterSingleton<IAppContext, Solsalor.Core.Models.AppContext>();
            Mvx.LazyConstructAndRegisterSingleton<ILoginSessionManager, LoginSessionManager>();
            Mvx.LazyConstructAndRegisterSingleton<ISignatureServer, SignatureServer>();
            Mvx.LazyConstructAndRegisterSingleton<ISyncService, SyncService>();
            Mvx.LazyConstructAndRegisterSingleton<IHelperService, HelperService>();
            Mvx.LazyConstructAndRegisterSingleton<ISignatureManager, SignatureManager>();
            Mvx.LazyConstructAndRegisterSingleton<IEmailClientProvider, MacEmailClientProvider>();
            Mvx.LazyConstructAndRegisterSingleton<ISyncTimer, SyncTimer>();
            Mvx.LazyConstructAndRegisterSingleton<ILanguageHelper, LanguageHelper>();
            Mvx.LazyConstructAndRegisterSingleton<IAppSettingsManager, AppSettingsManager>();
            Mvx.LazyConstructAndRegisterSingleton<IAlertHelper, AlertHelper>();
            // Reads Settings.xml from this HOME; the ApiUrl there is the one the test home stored.
            var settings = Mvx.Resolve<IAppSettingsManager>().GetSettings();
            var appContext = Mvx.Resolve<IAppContext>();
            appContext.Settings = new Dictionary<string, string>();
            appContext.ApiUrl = settings.ApiUrl;
        }

        public override void Dispose()
        {
            // Restored before base.Dispose so nothing written during cleanup goes to a writer that
            // is no longer read.
            Console.SetOut(previousOut);
            Console.SetIn(previousIn);
            base.Dispose();
        }
    }
}
