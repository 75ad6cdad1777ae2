/*
 * Starts the MvvmCross application on macOS, sets global flags from the OS version and the launch
 * arguments, and keeps a menu-bar status item whose menu runs reopen, update check, diagnosis,
 * cache clearing and exit. A diagnosis run empties a per-variant Diagnosis folder under ~/Library
 * and logs permission probes. It then forces a full sync and merges the log and error files with
 * user and machine details into Diagnosis-Results.txt. From there the user can mail, copy or
 * reveal the results. Setup.Initialize in DidFinishLaunching must run before any Mvx.Resolve here,
 * and appSettingsManager is only assigned at the end of launch, so diagnosis depends on launch
 * having finished.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using AppKit;
using Foundation;
using I18NPortable;
using Solsalor.Core;
using Solsalor.Core.Interfaces;
using Solsalor.Core.Models;
using Solsalor.Data.Mac;
using Solsalor.Data.Mac.Interfaces;
using Solsalor.Data.Mac.Native;
using MvvmCross.Core.ViewModels;
using MvvmCross.Mac.Platform;
using MvvmCross.Platform;
using MvvmCross.Platform.Mac.Views;
using Plugin.Clipboard;
using Plugin.DeviceInfo;
using Sparkle;
using ObjCRuntime;

namespace Solsalor.Mac
{
    [Register("AppDelegate")]
    public class AppDelegate : MvxApplicationDelegate
    {
        /// <summary>
        /// Created lazily by UpdateStatusBar and kept for the life of the delegate; later calls
        /// only replace its menu.
        /// </summary>
        public NSStatusItem StatusBar { get; set; }

        /// <summary>
        /// Reassigned from the container by every method that runs a script, so its value is
        /// whatever the last of those resolved.
        /// </summary>
        private IAppleScripter scripter;

        /// <summary>
        /// Resolved near the end of DidFinishLaunching; Daignosis reads and writes settings through
        /// it and needs launch to have reached that point.
        /// </summary>
        private IAppSettingsManager appSettingsManager;

        /// <summary>
        /// Native sysctl lookup by name; GetSystemProperty calls it twice, first for the size and
        /// then for the value.
        /// </summary>
        [DllImport("/usr/lib/libSystem.dylib", EntryPoint = "sysctlbyname", CharSet = CharSet.Ansi)]
        internal static extern int sysctlbyname([MarshalAs(UnmanagedType.LPStr)] String property, IntPtr output, IntPtr oldLen, IntPtr newp, uint newlen);

        /// <summary>
        /// Created once at launch and shared with Reinitialize and the reopen handler, which walks
        /// its windows.
        /// </summary>
        private MacPresenter presenter;

        public AppDelegate()
        {
        }

        /// <summary>
        /// Order matters: flags are set first, Setup.Initialize then registers services, and only
        /// after that can anything be resolved from Mvx.
        /// </summary>
        public override void DidFinishLaunching(NSNotification notification)
        {
            // Any exception from the version parsing is caught and logged, and launch carries on
            // with IsLatestMac left as it was before.
            try
            {
                System.Version SemVersion = new System.Version();

                var DeviceVersion = Plugin.DeviceInfo.CrossDeviceInfo.Current.Version;
                if (!string.IsNullOrEmpty(DeviceVersion))
                {
                    // The device version is split at spaces and the second piece taken: for a
                    // value like "X 13.4", "13.4" parses to Major 13 and IsLatestMac becomes true.
                    var SplitMacVersion = DeviceVersion.Split(" ");
                    if (SplitMacVersion != null)
                    {
                        var justVersion = SplitMacVersion[1];
                        if(!string.IsNullOrEmpty(justVersion))
                        {
                    // On a failed parse TryParse sets SemVersion to null, so the null-conditional
                    // check below yields false and IsLatestMac is set to false.
                    System.Version.TryParse(justVersion, out SemVersion);
                        }
                    }
                }

                if (SemVersion?.Major >= 13)
                {
                    App.IsLatestMac = true;
                }
                else
                {
                    App.IsLatestMac = false;
                }
            }
            catch(Exception ex)
            {
                Mvx.Error($"Solsalor.Mac DidFinishLaunching: {ex}");
            }

            // The delete-all-signatures argument switches the whole launch into a one-shot mode:
            // no app start, no status item, then ExitApp.
            var args = NSProcessInfo.ProcessInfo.Arguments;
            App.IsDeleteAllSignature = args.Contains("--delete-all-signatures");

            presenter = new MacPresenter(this);
            // The presenter is told to start hidden, so launch shows no window until reopen or the
            // status menu's Show.
            presenter.StartHidden = true;
            var setup = new Solsalor.Mac.Setup(this, presenter);
            setup.Initialize();

            if (!App.IsDeleteAllSignature)
            {
                // App start only runs in normal mode; in delete mode the services are registered
                // but no view model is started.
                var startup = Mvx.Resolve<IMvxAppStart>();
                startup.Start();
            }
           
            if(App.IsMelvalinApp)
            {
                // The Melvalin variant resets the language to en-US after start-up, overriding
                // whatever the start-up chose.
                var languageHelper = Mvx.Resolve<ILanguageHelper>();
                languageHelper.SetDefaultLanguage("en-US");
            }

            UpdateStatusBar();
            appSettingsManager = Mvx.Resolve<IAppSettingsManager>();
            // Runs last so that setup and the settings manager are in place before the delete
            // script runs and the app terminates.
            if (App.IsDeleteAllSignature)
            {
                ExitApp();
            }

        }

        /// <summary>
        /// Re-runs Setup with the existing presenter and starts the app again, for callers that
        /// need the container rebuilt while the process stays up.
        /// </summary>
        public void Reinitialize()
        {
            var setup = new Solsalor.Mac.Setup(this, presenter);
            setup.Initialize();
            var startup = Mvx.Resolve<IMvxAppStart>();
            startup.Start();
        }

        /// <summary>
        /// Makes sure user defaults hold the feed for the current variant, then points the shared
        /// Sparkle updater at it and starts a check.
        /// </summary>
        public void CheckForUpdate()
        {
            // Turns off ObjCRuntime's exception on failed native object initialisation before the
            // Sparkle objects are touched.
            Class.ThrowOnInitFailure = false;
            var urlString = NSUserDefaults.StandardUserDefaults.StringForKey("SUFeedURL");

            if (App.IsMelvalinApp)
            {
                // A missing or different stored feed is overwritten, so SUFeedURL in user defaults
                // always matches the variant before the updater reads it.
                if (string.IsNullOrWhiteSpace(urlString) ||  urlString != "https://partner-downloads.example/downloads/partnerauto/appcast.xml")
                {
                urlString = "https://partner-downloads.example/downloads/partnerauto/appcast.xml";
                NSUserDefaults.StandardUserDefaults.SetString(urlString, "SUFeedURL");
                }
            }
            else
            {
                if (string.IsNullOrWhiteSpace(urlString) || urlString != "https://downloads.example/downloads/macauto/appcast.xml")
                {
                    urlString = "https://downloads.example/downloads/macauto/appcast.xml";
                NSUserDefaults.StandardUserDefaults.SetString(urlString, "SUFeedURL");
                }
            }
            // The feed is also set on the updater directly, so the check uses the chosen URL even
            // if the updater was created with an older defaults value.
            var updater = SUUpdater.SharedUpdater;
            updater.FeedURL = new NSUrl(urlString);
            updater.CheckForUpdates(this);
        }

        /// <summary>
        /// Called by AppKit on dock reopen and by the Show menu item; it makes presenter windows
        /// visible and brings the app to the front.
        /// </summary>
        public override bool ApplicationShouldHandleReopen(NSApplication sender, bool hasVisibleWindows)
        {
            // With no presenter windows it returns false without activating, leaving AppKit's
            // default reopen handling to run.
            if (presenter.PresenterWindows.Any())
            { 
                foreach (var window in presenter.PresenterWindows)
                {
                    if (window != null)
                    {
                        // The window named Main stays hidden while nobody is logged in, so
                        // reopening before login shows only the other windows.
                        if (window.Identifier == "Main" && !Mvx.Resolve<ILoginSessionManager>().IsLoggedIn())
                            window.IsVisible = false;
                        else
                            window.IsVisible = true;
                    }
                }
            }
            else
                return false;

            NSApplication.SharedApplication.ActivateIgnoringOtherApps(true);
            return true;
        }

        /// <summary>
        /// Two-call sysctl pattern: a null output buffer makes the first call write only the needed
        /// byte count, and the second call fills a buffer of that size.
        /// </summary>
        public static string GetSystemProperty(string property)
        {
            IntPtr lenPointer = Marshal.AllocHGlobal(IntPtr.Size);
            sysctlbyname(property, IntPtr.Zero, lenPointer, IntPtr.Zero, 0);
            // The length is read back as a pointer-sized integer and cast to int to size the value
            // buffer; for a CPU brand string this is its byte count including the terminator.
            int len = (int)Marshal.ReadIntPtr(lenPointer);

            IntPtr ptr = Marshal.AllocHGlobal(len);
            sysctlbyname(property, ptr, lenPointer, IntPtr.Zero, 0);

            // The value is read as an ANSI string up to its terminating zero, and both unmanaged
            // buffers are freed before returning.
            var value = Marshal.PtrToStringAnsi(ptr);
            Marshal.FreeHGlobal(ptr);
            Marshal.FreeHGlobal(lenPointer);
            return value;
        }

        /// <summary>
        /// Builds the status item once and rebuilds its menu on every call, so calling it again
        /// refreshes the item titles through Translate.
        /// </summary>
        [Obsolete]
        internal void UpdateStatusBar()
        {
            // In delete-all mode no status item is created, since the app terminates right after
            // launch.
            if (App.IsDeleteAllSignature)
                return;

            if (StatusBar == null)
            {
                // -2 is AppKit's square status item length, so the item is as wide as the menu bar
                // is high.
                StatusBar = NSStatusBar.SystemStatusBar.CreateStatusItem((System.nfloat)(-2));
                StatusBar.Image = NSImage.ImageNamed("StatusBarIcon");

                // The default icon is set first and then replaced for the Melvalin variant.
                if (App.IsMelvalinApp)
                {
                    StatusBar.Image = NSImage.ImageNamed("MelvalinAppIcon");
                }

                StatusBar.HighlightMode = true;
            }

            var menu = new NSMenu();
            // Each item's handler is one of the private event-handler wrappers at the end of the
            // class, which forward to the public methods.
            menu.AddItem(new NSMenuItem("Show".Translate(), Show));
            menu.AddItem(new NSMenuItem("Update".Translate(), Update));
            menu.AddItem(new NSMenuItem("Diagnosis".Translate(), Diagnosis));
            menu.AddItem(new NSMenuItem("ClearCache".Translate(), ClearCache));
            menu.AddItem(new NSMenuItem("Exit".Translate(), Exit));
            StatusBar.Menu = menu;
        }

        /// <summary>
        /// Only acts in delete-all mode: runs the embedded delete script and terminates the app
        /// whether the script succeeds or throws.
        /// </summary>
        public void ExitApp()
        {
            if (App.IsDeleteAllSignature)
            {
                try
                {
                    string error = string.Empty;
                    string script = ResourceReader.GetResource("Solsalor.Data.Mac.DeleteAllSignatures.txt");
                    scripter = Mvx.Resolve<IAppleScripter>();
                    // The script's result and error text are not examined; only an exception
                    // reaches the alert below.
                    var result = scripter.RunScript(script, out error);
                    NSApplication.SharedApplication.Terminate(this);
                }
                catch (Exception e)
                {
                    // The alert is shown before termination so the user sees the message, and the
                    // text is also written to the console.
                    var alertHelper = Mvx.Resolve<IAlertHelper>();
                    alertHelper.ShowAlert(e.Message, new List<string> { "ERROR_OK".Translate() });
                    Console.WriteLine(e.Message);
                    NSApplication.SharedApplication.Terminate(this);
                }
            }

        }

        /// <summary>
        /// Asks for confirmation, then runs the embedded cache-clearing AppleScript and reports
        /// completion or the exception message in an alert.
        /// </summary>
        public void ClearCache()
        {
            var alertHelper = Mvx.Resolve<IAlertHelper>();
            var returnValue = alertHelper.ShowAlert("ClearCache".Translate(), new List<string> { "Yes".Translate(), "No".Translate() }, "Clear_Cache_Message".Translate(), 0);

            // ShowAlert returns AppKit button codes starting at 1000 for the first button, so
            // anything above 1000 means "No" or another dismissal and nothing is cleared.
            if (returnValue > 1000)
                return;

            try
            {
                string error = string.Empty;
                string script = ResourceReader.GetResource("Solsalor.Data.Mac.CacheClearLibrary.txt");
                scripter = Mvx.Resolve<IAppleScripter>();
                var result = scripter.RunScript(script, out error);
                Console.WriteLine(result);

                var alertHelperComplete = Mvx.Resolve<IAlertHelper>();
                // Completion is reported with the Diagnosis_Complete_Alert text key.
                alertHelperComplete.ShowAlert("Diagnosis_Complete_Alert".Translate(), new List<string>
                    {
                        "ERROR_OK".Translate()
                    });
            }
            catch (Exception ex)
            {
                var alertHelperComplete = Mvx.Resolve<IAlertHelper>();
                alertHelperComplete.ShowAlert(ex.Message, new List<string>
                    {
                        "ERROR_OK".Translate()

                    });

                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Runs a full diagnosis: clears old output, records permission probes, forces a hard sync,
        /// writes the results file and offers ways to hand it on.
        /// </summary>
        [Obsolete]
        public async void Daignosis()
        {
            NSApplication.SharedApplication.ActivateIgnoringOtherApps(true);

            var alertHelper = Mvx.Resolve<IAlertHelper>();
            var returnValue = alertHelper.ShowAlert("Diagnosis_Initial_Alert".Translate(), new List<string> { "Start", "Cancel_DButton".Translate() }, "Diagnosis_Signature_Subtitel".Translate(), 0);

            // The first button (1000) is Start; any higher code cancels before anything is
            // deleted.
            if (returnValue > 1000) return;

            string folder = "";
            if (App.IsMelvalinApp)
            {
                folder = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "Library", "Melvalin Signatures", "Diagnosis");
            }
            else
            {
                folder = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "Library", "solsalor", "Diagnosis");
            }

            // Only files directly in the folder are deleted, not subfolders, so the later results
            // file and logs start empty for this run.
            if (Directory.Exists(folder))
            {
                IEnumerable<string> files = Directory.EnumerateFiles(folder);
                foreach (string file in files)
                {
                    File.Delete(file);
                }
            }

            NSApplication.SharedApplication.ActivateIgnoringOtherApps(true);

            // The Daignosis flag is saved as true for the length of the run and saved as false
            // again after the sync, so it is only set while diagnosis is running.
            var settings = appSettingsManager.GetSettings();
            settings.Daignosis = true;
            appSettingsManager.SaveSettings(settings);
            Mvx.Trace("Diagnosis Operation Started");

            // CHECK PERMISSIONS
            checkPermissions();
            checkAccess();

            // The app is started again before syncing so the sync services are in a started state.
            var startup = Mvx.Resolve<IMvxAppStart>();
            startup.Start();

            
            var syncTimer = Mvx.Resolve<ISyncTimer>();

            syncTimer.Start(true);
            var syncService = Mvx.Resolve<ISyncService>();

            // A hard, manual sync flagged as diagnosis; its status code picks one of three error
            // alerts, and any other code falls through with no alert.
            var result = await syncService.Sync(hardSync: true, manualSync: true, isDiagnosis: true);

            // Each failing status logs two lines, one plain and one with its E-code, next to the
            // permission codes from the probes.
            if (result == SolsalorStatusCodes.ServerError)
            {
                var alertHelperComplete = Mvx.Resolve<IAlertHelper>();
                alertHelperComplete.ShowAlert("ERROR".Translate(), new List<string>
                    {
                        "ERROR_OK".Translate()

                    }, "ServerError at setup emails, Please try again later.");
                Mvx.Error($"ServerError at setup emails with script.");
                Mvx.Error($"ServerError at setup emails with script. CODE E509");

            }

            else if (result == SolsalorStatusCodes.Unkown)
            {
                var alertHelperComplete = Mvx.Resolve<IAlertHelper>();
                alertHelperComplete.ShowAlert("ERROR".Translate(), new List<string>
                    {
                        "ERROR_OK".Translate()

                    }, "Unkown error at setup emails.");
                Mvx.Error($"UnkownError at setup emails with script.");
                Mvx.Error($"UnkownError at setup emails with script. CODE E510");
            }

            else if (result == SolsalorStatusCodes.NoSignaturesAndCampaigns)
            {
                var alertHelperComplete = Mvx.Resolve<IAlertHelper>();
                alertHelperComplete.ShowAlert("ERROR".Translate(), new List<string>
                    {
                        "ERROR_OK".Translate()

                    }, "No Signatures and Campaigns found.");
                Mvx.Error($"No Signatures And Campaigns");
                Mvx.Error($"No Signatures And Campaigns. CODE E506");

            }



            

            Mvx.Trace("Diagnosis Operation Ended");
            settings.Daignosis = false;
            appSettingsManager.SaveSettings(settings);


            Mvx.Trace("");
            NSApplication.SharedApplication.ActivateIgnoringOtherApps(true);

            // Results are written before the final alert, so Send, Copy and Open all work on a
            // complete Diagnosis-Results.txt.
            SetupData();
            returnValue = alertHelper.ShowAlert("Diagnosis_Complete_Alert".Translate(), new List<string>
            {
                "Send_DButton".Translate(),
                "Copy_DButton".Translate(),
                "Open_DButton".Translate(),
                "Cancel_DButton".Translate()

            }, "Diagnosis_Complete_AlertSubTitle".Translate());

            // Button codes follow the list order: 1000 Send, 1001 Copy, 1002 Open; 1003 (Cancel)
            // does nothing.
            if (returnValue == 1000)
            {
                OpenMail();
            }
            else if (returnValue == 1001)
            {
                CopyClipboard();
            }
            else if (returnValue == 1002)
            {
                OpenFileLocation();
            }
        }

        /// <summary>
        /// Merges the diagnosis log, the error file and user and machine details into
        /// Diagnosis-Results.txt in the variant's Diagnosis folder.
        /// </summary>
        public void SetupData()
        {
            string diagnosisResult = "";
            string diagnosisErrors = "";
            string folder = "";
            if (App.IsMelvalinApp)
            {
                folder = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "Library", "Melvalin Signatures", "Diagnosis");
            }
            else
            {
                folder = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "Library", "solsalor", "Diagnosis");
            }


            if (Directory.Exists(folder))
            {
                IEnumerable<string> files = Directory.EnumerateFiles(folder);
                foreach (string file in files)
                {
                    // Files are matched by substring of the full path; if several match, the last
                    // one enumerated wins, and Diagnosis-Results.txt matches neither pattern.
                    if (file.Contains("Diagnosis-log"))
                    {

                        diagnosisResult = File.ReadAllText(file);
                    }
                    else if (file.Contains("Errors.txt"))
                    {
                        diagnosisErrors = File.ReadAllText(file);
                    }
                }
            }

            var folderResult = "";
            if (App.IsMelvalinApp)
            {
                folderResult = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "Library", "Melvalin Signatures", "Diagnosis", "Diagnosis-Results.txt");
            }
            else
            {
                folderResult = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "Library", "solsalor", "Diagnosis", "Diagnosis-Results.txt");
            }
            var appContext = Mvx.Resolve<IAppContext>();

            // Each address is prefixed with ", ", so addresses a and b give ", a, b"; with no
            // addresses the field stays empty.
            var emaiiladres = "";
            var emails = Mvx.Resolve<ILoginSessionManager>().GetLogin().ValidMailAdresses;
            for (int i = 0; i < emails.Count; i++)
            {
                emaiiladres = emaiiladres + ", " + Mvx.Resolve<ILoginSessionManager>().GetLogin().ValidMailAdresses[i]?.ToString();
            }
            // CPU brand comes from sysctl via GetSystemProperty.
            var cpu = GetSystemProperty("machdep.cpu.brand_string");
            var userInfo = "App Version : " + appContext.Version + " \nMac Version : " + CrossDeviceInfo.Current.Version +
                          " \nUsername : " + appContext.Username + " \nCPU : " + cpu + "\nEmail : " + emaiiladres + "\n";

            // Appends rather than overwrites; Daignosis empties the folder first, so within a
            // diagnosis run the file holds one report.
            File.AppendAllText(folderResult, "Date Created: " + DateTime.Now.ToString() + "\n\nUser Information:\n\n" + userInfo + "\n\nResults:\n\n" + diagnosisErrors + "\n\nDiagnosis Log:\n\n" + diagnosisResult);
        }

        /// <summary>
        /// Reveals the Diagnosis folder in Finder through NSWorkspace; an empty root path means no
        /// particular Finder window is targeted.
        /// </summary>
        public void OpenFileLocation()
        {
            if (App.IsMelvalinApp)
            {
                NSWorkspace.SharedWorkspace.SelectFile(Path.Combine(Environment.GetEnvironmentVariable("HOME"), "Library", "Melvalin Signatures", "Diagnosis"), "");
            }
            else
            {
                NSWorkspace.SharedWorkspace.SelectFile(Path.Combine(Environment.GetEnvironmentVariable("HOME"), "Library", "solsalor", "Diagnosis"), "");
            }
        }

        /// <summary>
        /// Copies the whole results file to the clipboard; if the file does not exist yet, the
        /// clipboard is left unchanged.
        /// </summary>
        public void CopyClipboard()
        {
            string currentLogPath = "";

            if (App.IsMelvalinApp)
            {
                currentLogPath = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "Library", "Melvalin Signatures", "Diagnosis", "Diagnosis-Results.txt");
            }
            else
            {
                currentLogPath = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "Library", "solsalor", "Diagnosis", "Diagnosis-Results.txt");
            }

            if (File.Exists(currentLogPath))
            {
                var text = File.ReadAllText(currentLogPath);
                CrossClipboard.Current.SetText(text);
            }

        }

        /// <summary>
        /// Builds and runs an AppleScript that opens a visible Apple Mail message to support, with
        /// user details and errors in the body and the first three files of the Diagnosis folder
        /// attached.
        /// </summary>
        public void OpenMail()
        {
            var appContext = Mvx.Resolve<IAppContext>();

            var emaiiladres = "";
            var emails = Mvx.Resolve<ILoginSessionManager>().GetLogin().ValidMailAdresses;
            // Unlike SetupData, addresses are joined with no separator here, so a and b become
            // "ab".
            for (int i = 0; i < emails.Count; i++)
            {
                emaiiladres = emaiiladres + Mvx.Resolve<ILoginSessionManager>().GetLogin().ValidMailAdresses[i]?.ToString();
            }

            var errorResult = "";
            string errorLogPath = "";

            if (App.IsMelvalinApp)
            {
                errorLogPath = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "Library", "Melvalin Signatures", "Diagnosis", "Errors.txt");
            }
            else
            {
                errorLogPath = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "Library", "solsalor", "Diagnosis", "Errors.txt");
            }

            if (File.Exists(errorLogPath))
            {
                // The error text is only included when Errors.txt exists; otherwise the body ends
                // after the user details.
                errorResult = "Diagnostic Results:\n\n" + File.ReadAllText(errorLogPath);
            }

    
            var userInfo = "App Version : " + appContext.Version + " \nMac Version : " + CrossDeviceInfo.Current.Version +
             " \nUsername : " + appContext.Username + " \nEmail : " + emaiiladres + " \n\n\n" + errorResult + "\n\n\n";

            var emailAdress = "support@helpdesk.example";
            var emailSubject = "Diagnostic Data";

            var docsFolder = "";
            if (App.IsMelvalinApp)
            {
                docsFolder = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "Library", "Melvalin Signatures", "Diagnosis");
            }
            else
            {
                docsFolder = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "Library", "solsalor", "Diagnosis");
            }


            string theScript = "tell application \"Mail\" \n  ";
            theScript += "set theSubject to \"" + emailSubject + "\" \n";
            // Body and folder path are escaped because they are embedded in AppleScript string
            // literals; the subject and address are fixed text.
            theScript += "set theContent to \"" + EscapeForAppleScript(userInfo) + "\" \n";
            theScript += "set theAddress to \"" + emailAdress + "\" \n";
            theScript += "set theccAddress to \"" + "" + "\" \n";
            theScript += "set theAttachmentFile to \"" + EscapeForAppleScript(docsFolder) + "\" \n";

            // Finder turns the POSIX folder path into an alias and picks its first three files;
            // this block lies outside the try below.
            theScript += "tell application \"Finder\" \n";
            theScript += "set mac_reference to theAttachmentFile as POSIX file as alias \n";
            theScript += "set posix_reference to POSIX path of mac_reference \n";

            theScript += "set folderPath to folder mac_reference \n  ";

            theScript += "set theFile to first file in folderPath as alias \n  ";
            theScript += "set theFile2 to second file in folderPath as alias \n ";
            theScript += "set theFile3 to third file in folderPath as alias \n  ";
            theScript += "set fileName to name of theFile \n ";
            theScript += "end tell \n ";

            theScript += "set msg to make new outgoing message with properties {subject:theSubject, content:theContent, visible:true} \n ";
            theScript += "tell msg to make new cc recipient at end of every cc recipient with properties {address:theccAddress} \n";
            theScript += "tell msg \n";
            theScript += "make new to recipient at end of to recipients with properties { address: theAddress} \n";
            // Attachment failures are caught and logged inside the script, so they do not reach
            // the error dictionary.
            theScript += "try\n";
            theScript += "make new attachment with properties { file name:theFile} at after the last word of the last paragraph\n";
            theScript += "make new attachment with properties { file name:theFile2} at after the last word of the last paragraph\n";
            theScript += "make new attachment with properties { file name:theFile3} at after the last word of the last paragraph\n";
            theScript += "on error errmess --oops\n";
            theScript += "log errmess-- log the error\n";
            theScript += "end try\n";
            theScript += "end tell\n";
            theScript += "end tell\n";
            theScript += "activate\n";

            var script = new NSAppleScript(theScript);

            var result = new NSDictionary();
            // ExecuteAndReturnError sets result to an error dictionary on failure and to null on
            // success, so a non-null result means the script failed.
            script.ExecuteAndReturnError(out result);


            // Any script failure, including the Finder lookups, is reported as missing Mail
            // automation rights, with fixed text for the Melvalin variant and a translated key
            // otherwise.
            if (result != null)
            {
                if (App.IsMelvalinApp)
                {
                    var alertHelperComplete = Mvx.Resolve<IAlertHelper>();

                    alertHelperComplete.ShowAlert("Melvalin hasn't rights for automation of Apple Mail. Please refresh or create these rights within the settings. \n   \n   \n   \n  Hint: Sometimes it's needed to renew the right by remove and add it again.", new List<string>
                    {
                        "ERROR_OK".Translate()

                    });
                }
                else
                {
                    var alertHelperComplete = Mvx.Resolve<IAlertHelper>();
                    alertHelperComplete.ShowAlert("ERROR_RIGHT_SCRIPT_MAIL".Translate(), new List<string>
                    {
                        "ERROR_OK".Translate()

                    });
                }
            }
        }

        /// <summary>
        /// Null or empty input is returned unchanged.
        /// </summary>
        private static string EscapeForAppleScript(string value)
        {
            if (string.IsNullOrEmpty(value))
                return value;

            // Backslashes are doubled before quotes are escaped; the other order would double the
            // backslashes just added, and a"b\c becomes a\"b\\c.
            return value.Replace("\\", "\\\\").Replace("\"", "\\\"");
        }

        /// <summary>
        /// Probes login-item registration and mail client automation, logging each outcome with its
        /// E-code at error level so it lands in the diagnosis logs.
        /// </summary>
        [Obsolete]
        public void checkPermissions()
        {
            scripter = Mvx.Resolve<IAppleScripter>();
            

            // The bundle path is the base directory minus its MonoBundle suffix, so
            // /Applications/X.app/Contents/MonoBundle/ becomes /Applications/X.app.
            var appPath = AppDomain.CurrentDomain.BaseDirectory.Replace("/Contents/MonoBundle/", string.Empty);
            bool isRegistered = HelperTools.AddStartAtLogin(appPath);

            if (!isRegistered)
            {
                Mvx.Error($"Autostart couldn't be activated.");
                Mvx.Error($"E503 (Autostart Automation Permission: NO)");
            }
            else
            {
                Mvx.Error($"E503 (Autostart Automation Permission: YES)");
            }

            try
            {
                string error = string.Empty;
                string script = ResourceReader.GetResource("Solsalor.Data.Mac.Apple-Mail-Get-EMail-Without-Check.txt");
                var result = scripter.RunScript(script, out error);

                // Non-blank error text from the Mail script is taken to mean automation permission
                // is missing; the script's result is not examined.
                if (!string.IsNullOrWhiteSpace(error))
                {
                    Mvx.Error($"E504 (Apple Mail Automation Permission: NO)");
                }
                else
                {
                    Mvx.Error($"E504 (Apple Mail Automation Permission: YES)");
                }

                // An inline script that lists the accounts of every type, with exchange accounts
                // only when they are primary; only its error text is used, as the permission probe
                // for E505.
                var outResult = "tell application \"Microsoft Outlook\" \n  set email_accounts to { } \n  repeat with emailAccount in imap accounts  \n    set end of email_accounts to (name of emailAccount) & \":\" & (email address of emailAccount) \n  end repeat \n  repeat with emailAccount in exchange accounts  \n    if exchange type of emailAccount is equal to primary account then  \n    set end of email_accounts to (name of emailAccount) & \":\" & (email address of emailAccount) \n    end if \n  end repeat \n  repeat with emailAccount in pop accounts  \n    set end of email_accounts to (name of emailAccount) & \":\" & (email address of emailAccount) \n  end repeat \n  repeat with emailAccount in ldap accounts  \n    set end of email_accounts to (name of emailAccount) & \":\" & (email address of emailAccount) \n  end repeat \n  email_accounts \n  end tell";

                var outErrorResultt = scripter.RunScript(outResult, out var outErrorResult);

                if (!string.IsNullOrWhiteSpace(outErrorResult))
                {
                    Mvx.Error($"E505 (Microsoft Outlook Automation Permission: NO)");
                }
                else
                {
                    Mvx.Error($"E505 (Microsoft Outlook Automation Permission: YES)");
                }

            }

            catch (Exception e)
            {
                Mvx.Error($"Outlook - Error at get email adresses: {e}");
            }
        }

        /// <summary>
        /// Probes signature reading through the embedded signature script, and full disk access by
        /// listing ~/Library/Mail, logging E502/E511 and E501.
        /// </summary>
        [Obsolete]
        public void checkAccess()
        {
            scripter = Mvx.Resolve<IAppleScripter>();
            var appContext = Mvx.Resolve<IAppContext>();

            string error;
            var appleScript = "";
            if(App.IsMelvalinApp)
            {
               // {0} is replaced by IsFirstSync's string form, True or False.
               appleScript = ResourceReader.GetResource("Solsalor.Data.Mac.Outlook-Get-Selected-Signatures.txt").Replace("{0}", appContext.IsFirstSync.ToString());
            }
            else
            {
                appleScript = ResourceReader.GetResource("Solsalor.Data.Mac.Outlook-Get-Selected-Signatures.txt").Replace("{0}", appContext.IsFirstSync.ToString());
            }
       
            var cortexSignatureResult = scripter.RunScript(appleScript, out error);


            Mvx.Trace("Start reading Selected Signatures from: "+ cortexSignatureResult);

            // Each match runs from an opening bracket up to just before the next closing bracket,
            // so "[A][B]" gives two matches, "[A" and "[B".
            Regex reg = new Regex(@"(\[[^\]]+)");

            var signaturesUnclean = cortexSignatureResult;
            var exMatches = reg.Matches(signaturesUnclean);

            // No bracketed entries in the script output is taken to mean signatures cannot be
            // read, and the accessibility hint E511 is logged with it.
            if (exMatches.Count == 0)
            {
                Mvx.Error($"E502 (Outlook Signatures are not available)");
                Mvx.Error($"E511 (Check the Signature Accessibility Permission)");
            }

            else
            {
                Mvx.Error($"E502 (Outlook Signatures are available and Accessibility Permission status: YES)");
            }
       

            try
            {
                var home = Environment.GetEnvironmentVariable("HOME");
                home = Path.Combine(home, "Library/Mail/");
                // Listing ~/Library/Mail throws when access is denied, and Last throws when it has
                // no subfolders; either case logs NO, and otherwise YES is logged.
                home = Directory.GetDirectories(home).OrderBy(i => i).Last();

                // only for check full disk permission.
                
                Mvx.Error($"E501 (Full Disk Permission: YES)");
            }
            catch (Exception e)
            {
                Mvx.Error($"E501 (Full Disk Permission: NO)");
            }

           
        }

        /// <summary>
        /// Menu handlers forward to the public methods; Show reuses the dock reopen logic and
        /// passes whether any window is visible.
        /// </summary>
        private void Show(object sender, EventArgs e) => ApplicationShouldHandleReopen(NSApplication.SharedApplication, NSApplication.SharedApplication.Windows.Any(d => d.IsVisible));

        private void Update(object sender, EventArgs e) => CheckForUpdate();

        private void Diagnosis(object sender, EventArgs e) => Daignosis();

        /// <summary>
        /// Event-handler overload of ClearCache; its different signature keeps it apart from the
        /// public parameterless method it calls.
        /// </summary>
        private void ClearCache(object sender, EventArgs e) => ClearCache();

        /// <summary>
        /// Exit terminates straight away, with no confirmation.
        /// </summary>
        private void Exit(object sender, EventArgs e) => NSApplication.SharedApplication.Terminate(this);

        private void ReleaseDesignerOutlets()
        {

        }

    }
}
