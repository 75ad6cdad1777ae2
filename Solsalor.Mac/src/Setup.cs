/*
 * Sets up the MvvmCross Mac app. CreateApp fixes the default window size and makes the App.
 * InitializeIoC registers the services as lazy singletons, then uses them to fill the app context,
 * start the translations, follow language changes and register the app to start at login.
 * CreateDebugTrace builds a Serilog rolling-file logger from the stored settings, and it reads the
 * settings manager that InitializeIoC keeps in a field, so it depends on running after it.
 */
using AppKit;
using Foundation;
using I18NPortable;
using Solsalor.BuisnessLogic;
using Solsalor.Core;
using Solsalor.Core.Interfaces;
using Solsalor.Core.Models;
using Solsalor.Data.Mac;
using Solsalor.Data.Mac.Interfaces;
using Solsalor.Data.Mac.Native;
using Solsalor.Mac;
using MvvmCross.Mac.Platform;
using MvvmCross.Mac.Views.Presenters;
using MvvmCross.Mac.Views.Presenters.Attributes;
using MvvmCross.Platform;
using MvvmCross.Platform.Platform;
using Serilog;
using Serilog.Sinks.RollingFile;
using System;
using System.IO;
using System.Reflection;

namespace Solsalor.Mac;

public class Setup : MvxMacSetup
{
    /// <summary>
    /// Null until InitializeIoC resolves it, and CreateDebugTrace reads it from here.
    /// </summary>
    private IAppSettingsManager appSettingsManager;

    public Setup(MvxApplicationDelegate applicationDelegate, IMvxMacViewPresenter presenter)
         : base(applicationDelegate, presenter)
    {
    }

    protected override MvvmCross.Core.ViewModels.IMvxApplication CreateApp()
    {
        // Static defaults, so they hold for every window presented with this attribute that sets
        // no size of its own.
        MvxWindowPresentationAttribute.DefaultWidth = 800;
        MvxWindowPresentationAttribute.DefaultHeight = 500;

        return new App();
    }

    protected override void InitializeIoC()
    {
        base.InitializeIoC();

        // Each type is built only at its first Resolve, so the order of these lines doesn't matter
        // as long as all of them come before the resolves below.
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
        Mvx.LazyConstructAndRegisterSingleton<IUpdaterService, UpdaterService>();
        Mvx.LazyConstructAndRegisterSingleton<IAlertHelper, AlertHelper>();

        this.appSettingsManager = Mvx.Resolve<IAppSettingsManager>();
        var solsalorSettings = this.appSettingsManager.GetSettings();
        var appcontext = Mvx.Resolve<IAppContext>();

        // Each start begins with an empty settings dictionary; only the two URLs come from the
        // stored settings.
        appcontext.Settings = new System.Collections.Generic.Dictionary<string, string>();
        appcontext.ApiUrl = solsalorSettings.ApiUrl;
        appcontext.BaseUrl = solsalorSettings.BaseUrl;

        // The bundle's CFBundleVersion from its Info.plist.
        appcontext.Version = NSBundle.MainBundle.InfoDictionary["CFBundleVersion"].ToString();

        // Init has to run before any Locale is set, because only Init finds the locale files. With
        // "$" as the symbol, a key that has no text shows between dollar signs.
        I18N.Current
            .SetNotFoundSymbol("$") // Defines the symbol to return when a resource is not found
            .SetFallbackLocale("de-DE") // Defines the fallback language if no locale is provided
            .Init(new App().GetType().GetTypeInfo().Assembly); // Pass in the assembly where the PCL resx file resides

        var languageHelper = Mvx.Resolve<ILanguageHelper>();
        // On each language change, the translations switch to the new language and the status bar
        // is redrawn with them.
        languageHelper.LanguageChanged += (sender, e) =>
        {
            I18N.Current.Locale = languageHelper.GetDefaultLanguage();
            (NSApplication.SharedApplication.Delegate as AppDelegate)?.UpdateStatusBar();
        };

        I18N.Current.Locale = languageHelper.GetDefaultLanguage();

        // The app bundle's path: "/Applications/Solsalor.app/Contents/MonoBundle/" becomes
        // "/Applications/Solsalor.app".
        var path = AppDomain.CurrentDomain.BaseDirectory.Replace("/Contents/MonoBundle/", string.Empty);

        var result = HelperTools.AddStartAtLogin(path);

        // A failure is logged and shown, and setup goes on either way. This step comes after the
        // I18N setup so that ERROR_AUTOSTART can be translated.
        if (result == false)
        {
            Mvx.Error("Autostart couldn't be activated.");
            Mvx.Error("Autostart couldn't be activated. (Check Automation Permissions)");
            var alertHelper = Mvx.Resolve<IAlertHelper>();
            alertHelper.ShowAlert("ERROR_AUTOSTART".Translate(), new System.Collections.Generic.List<string>() { "OK" });
        }

        NSUserDefaults.StandardUserDefaults.SetInt(1, "NSInitialToolTipDelay");
    }

    protected override void PerformBootstrapActions()
    {
        // Redraws the status bar once the bootstrap actions have run; if the application's
        // delegate isn't an AppDelegate, nothing happens.
        base.PerformBootstrapActions();
        (NSApplication.SharedApplication.Delegate as AppDelegate)?.UpdateStatusBar();
    }

    protected override IMvxTrace CreateDebugTrace()
    {
        // Relies on appSettingsManager, which InitializeIoC has already set.
        var solsalorSettings = this.appSettingsManager.GetSettings();

        var path = "";
        if (App.IsMelvalinApp)
        {
            // RollingFile fills in {Date}, so each day writes its own file.
            path = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "Library", "Melvalin Signatures", "log-{Date}.txt");
        }
        else
        {
            path = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "Library", "solsalor", "log-{Date}.txt");
        }

        // The stored LogLevel is cast by number to Serilog's level, from 0 Verbose up to 5 Fatal.
        // Each file holds up to 10485760 bytes (10 MiB), and three files are kept.
        var loggger = new LoggerConfiguration()
            .WriteTo.RollingFile(path, (Serilog.Events.LogEventLevel)solsalorSettings.LogLevel,
                outputTemplate: "{Timestamp:yyyy-MM-dd HH:mm:ss.fff zzz} [{Level}] {Message}{NewLine}{Exception}",
                fileSizeLimitBytes: 10485760L,
                retainedFileCountLimit: 3)
                        .CreateLogger();
        return new MvxSerilogTrace(loggger);
    }
}
