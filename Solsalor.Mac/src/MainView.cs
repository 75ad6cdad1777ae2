/*
 * The main window's controller for both app brandings sets up its look, links its controls to the
 * view model and manages logout. In ViewDidLoad, a Melvalin build restyles and shows or hides
 * controls, then a loading overlay is added and one binding set ties labels, buttons, selection
 * backgrounds and images to MainViewModel. LogOut runs an AppleScript resource, closes the window
 * whose identifier is "Main" (the identifier PresentationAttribute gives), then restarts the app
 * start on the main thread. ShowViewController swaps the single child controller shown in
 * subcontrollerBox. ReleaseDesignerOutlets disposes every storyboard outlet.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using AppKit;
using CoreGraphics;

using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Mac.Views;
using MvvmCross.Mac.Views;
using MvvmCross.Mac.Views.Presenters.Attributes;
using MvvmCross.Core.ViewModels;
using Solsalor.Core.ViewModels;
using MvvmCross.Mac.Views.Presenters;
using MvvmCross.Core.Views;
using MvvmCross.Platform;
using Solsalor.Data.Mac.Interfaces;
using Solsalor.Core;
using Solsalor.Core.Interfaces;
using I18NPortable;
using System.Collections.Generic;
using Solsalor.Mac.Controls;
using Foundation;
using Solsalor.Data.Mac;

namespace Solsalor.Mac
{
    /// <summary>
    /// The controller is loaded from the "Main" storyboard, and Register exposes it to the
    /// Objective-C runtime as "MainView" so the storyboard can find the class.
    /// </summary>
    [MvxFromStoryboard (StoryboardName = "Main")]
    [Register ("MainView")]
    
    public class MainView : MvxViewController<MainViewModel>, IMvxOverridePresentationAttribute
    {




        /// <summary>
        /// Set from the container on each logout rather than at construction, so it stays null
        /// until LogOut reaches the script step.
        /// </summary>
        IAppleScripter scripter;
        /// <summary>
        /// The native handle constructor is the one AppKit uses when it builds the controller from
        /// the storyboard, so no setup happens here; outlets are not connected until ViewDidLoad.
        /// </summary>
        public MainView (IntPtr handle) : base (handle)
        {
            
        }


       

        /// <summary>
        /// Every change to outlets and every binding is made here, after the storyboard has
        /// connected the outlets, and only once per view.
        /// </summary>
        public override void ViewDidLoad()
        {
            // The base call runs first so the MvvmCross binding context and the view model exist
            // before the binding set below uses them.
            base.ViewDidLoad();




            // The Melvalin branding replaces the box color, the last-sync label colors (RGB 184,
            // 235, 75) and the logo. It also hides the sync panel and logout controls and shows
            // the initials and Melvalin user labels instead of the plain user label. Non-Melvalin
            // builds keep whatever the storyboard set.
            if (App.IsMelvalinApp)
            {
                BoxView.FillColor = NSColor.FromName("Color-2");

                lblLastSync.TextColor = NSColor.FromRgb(184, 235, 75);
                lblLastSyncDateTime.TextColor = NSColor.FromRgb(184, 235, 75);


                SyncView.Hidden = true;

                 LogoImage.Image = NSImage.ImageNamed("Melvalin");

                 lblLogout.Hidden = true;
                 btnLogout.Hidden = true;

                 lblLastSync.Hidden = false;
                 lblLastSyncDateTime.Hidden = false;
                 btnSyncNow.Hidden = false;
                 lblInitialView.Hidden = false;
                 lblUser.Hidden = true;
                 lblUserMelvalin.Hidden = false;
                 SyncImage.Hidden = false;
                 lblLoggedIn.Hidden = true;
            }


            // The window title is chosen separately from the styling above, so both brandings get
            // a title even though only one has a restyle block.
            if (App.IsMelvalinApp)
                this.Title = "Melvalin";
            else
                this.Title = "Solsalor";

            // The overlay is sized to the whole view, made to track resizing, and added last so it
            // draws above every other subview. The spinner starts once and keeps running; whether
            // it shows is left to the Hidden binding below.
            LoadingView.Frame = View.Bounds;
            LoadingView.AutoresizingMask = NSViewResizingMask.HeightSizable | NSViewResizingMask.WidthSizable;
            View.AddSubview(LoadingView);
            LoadingIndicator.StartAnimation(this);
            
            // All bindings are collected in one set and take effect only when Apply is called at
            // the end; a binding added after Apply would not be active.
            var bindingset = this.CreateBindingSet<MainView, MainViewModel>();
            bindingset.Bind(lblUser).To(vm => vm.AppContext.Username);
            bindingset.Bind(btnInfo).To(vm => vm.InfoCommand);
            bindingset.Bind(btnOverview).To(vm => vm.OverviewViewCommand);
            bindingset.Bind(btnMailMac).To(vm => vm.MailViewCommand);
            bindingset.Bind(btnOutlookMac).To(vm => vm.OutlookViewCommand);
            bindingset.Bind(btnPersonalData).To(vm => vm.PersonalDataCommand);
            bindingset.Bind(btnHelp).To(vm => vm.HelpCommand);

            // The last-sync time passes through the "DateTimeString" converter with "t" as its
            // parameter, so a change to the converter name or parameter changes the label's
            // format.
            bindingset.Bind(lblLastSyncDateTime).To(vm => vm.AppContext.LastSync).WithConversion("DateTimeString", "t");
            bindingset.Bind(btnSyncNow).To(vm => vm.SyncCommand);

            // The initials control binds its Text to the same Username as lblUser, run through the
            // "StringToInitial" converter, so both update together when AppContext.Username
            // changes.
            bindingset.Bind(lblInitialView).For(t => t.Text).To(vm =>vm.AppContext.Username).WithConversion("StringToInitial", "");



            // Label text is bound by string path to the Strings indexer with a translation key, so
            // labels follow a language change made through the view model.
            bindingset.Bind(lblLogout).To("Strings[Logout_Title]");

            // All six navigation backgrounds bind Selected to the same view model property through
            // the "IsSelected" converter. Each gets its own parameter, 0 through 5, in the order
            // Overview, Mail, Outlook, PersonalData, Help, Info, which is how the converter tells
            // them apart. A new navigation entry needs its own unused parameter.
            bindingset.Bind(OverviewBackgroundView).For(t => t.Selected).To(vm => vm.Selected).WithConversion("IsSelected", "0");
            bindingset.Bind(MailBackgroundView).For(t => t.Selected).To(vm => vm.Selected).WithConversion("IsSelected", "1");
            bindingset.Bind(OutlookBackgroundView).For(t => t.Selected).To(vm => vm.Selected).WithConversion("IsSelected", "2");
            bindingset.Bind(personalDataBackgroundView).For(t => t.Selected).To(vm => vm.Selected).WithConversion("IsSelected", "3");
            bindingset.Bind(helpBackgroundView).For(t => t.Selected).To(vm => vm.Selected).WithConversion("IsSelected", "4");
            bindingset.Bind(InfoBackgroundView).For(t => t.Selected).To(vm => vm.Selected).WithConversion("IsSelected", "5");




            bindingset.Bind(lblOverview).To("Strings[Overview]");
            bindingset.Bind(lblPersonalData).To("Strings[PersonalData]");
            bindingset.Bind(lblHelp).To("Strings[Help]");
            bindingset.Bind(lblLastSync).To("Strings[LastSync]");

            // Each mail client's status image comes from the "BoolToImage" converter applied to
            // the matching AppContext flag.
            bindingset.Bind(imageViewAppleMail).For(t => t.Image).To(vm => vm.AppContext.UseAppleMail).WithConversion("BoolToImage");
            bindingset.Bind(imageViewOutlookMac).For(t => t.Image).To(vm => vm.AppContext.UseOutlookMac).WithConversion("BoolToImage");

            // The language popup's SelectedTag is tied to SelectedLanguage, so the popup items'
            // tags must match the values the view model uses for languages.
            bindingset.Bind (SelectLanguageButton).For (t => t.SelectedTag).To (vm => vm.SelectedLanguage);
            // The overlay is hidden while IsNotSynching is true, so it covers the view only while
            // a sync is running.
            bindingset.Bind(LoadingView).For(t => t.Hidden).To(vm => vm.IsNotSynching);
            bindingset.Apply();

            // Logout is wired by a plain event handler rather than a binding, because it calls
            // LogOut on this view instead of a view model command.
            btnLogout.Activated += BtnLogout_Activated;

            // NSWorkspace.SelectFile with an empty root path reveals the given folder under the
            // user's Library in a new Finder window. The folder name depends on the branding.
            LogoButton.Activated += delegate {
               if(App.IsMelvalinApp)
                NSWorkspace.SharedWorkspace.SelectFile(Path.Combine(Environment.GetEnvironmentVariable("HOME"), "Library", "Melvalin Signatures"),""); 
                else
                NSWorkspace.SharedWorkspace.SelectFile(Path.Combine(Environment.GetEnvironmentVariable("HOME"), "Library", "solsalor"), "");
            };
        }

        /// <summary>
        /// This is the only caller of LogOut in this class.
        /// </summary>
        private void BtnLogout_Activated(object sender, EventArgs e)
        {
            LogOut();
        }

        /// <summary>
        /// The view model is told only after the base call, so its ViewAppeared work starts once
        /// the view is on screen.
        /// </summary>
        public override void ViewDidAppear()
        {
            base.ViewDidAppear();

            ViewModel.ViewAppeared();

        }

      

   
        /// <summary>
        /// The user first confirms through a Yes/No alert, then the logout script runs, the main
        /// window closes and the app start runs again. Any exception along the way, including
        /// script error text, ends in an alert showing its message.
        /// </summary>
        [Obsolete]
        public void LogOut()
        {
            
            // Yes is added before No, and a response above 1000 returns at once, before any script
            // runs or any window closes.
            IAlertHelper alertHelper = Mvx.Resolve<IAlertHelper>();
            var headerMsg = "Logout_Title".Translate();
            List<string> btns = new List<string>();
            btns.Add("Yes".Translate());
            btns.Add("No".Translate());
            var response = alertHelper.ShowAlert(headerMsg, btns, "Logout".Translate());
            if (response > 1000)
                return;

            try
            {
                String sError = "";
                // The script is read as an embedded resource by its full resource name, so
                // renaming or moving that resource breaks logout.
                var logoutScript = ResourceReader.GetResource("Solsalor.Data.Mac.Solsalor-Logout.txt");

                scripter = Mvx.Resolve<IAppleScripter>();
                var result = scripter.RunScript(logoutScript, out sError);
                // A non-empty error string from the script is turned into an exception, so the
                // catch block below shows it and the window stays open.
                if (!string.IsNullOrEmpty(sError))
                    throw new Exception(sError);

                Console.WriteLine(result);
                // The window is found by the identifier "Main", the same one PresentationAttribute
                // assigns when the window is created.
                var mainWindow = NSApplication.SharedApplication.Windows.FirstOrDefault(d => d.Identifier == "Main");

                mainWindow.PerformClose(this);

                // IsLoggedOut is set before appStart.Start runs on the main thread, so the
                // restarted start sequence can read it. This is queued work, so the success alert
                // below may appear before it runs.
                InvokeOnMainThread(delegate
                {
                    App.IsLoggedOut = true;
                    var appStart = Mvx.Resolve<IMvxAppStart>();
                    appStart.Start();
                });
                IAlertHelper alertHelper1 = Mvx.Resolve<IAlertHelper>();
                string title = "Logout_Success".Translate();
                List<string> btns1 = new List<string>();
                btns1.Add("ERROR_OK".Translate());
                alertHelper1.ShowAlert(title, btns1);

            }

            catch (Exception excep)
            {

                // The exception message becomes the alert title, with a single translated OK
                // button, and is also written to the console.
                IAlertHelper alertHelper1 = Mvx.Resolve<IAlertHelper>();
                string title = excep.Message;
                List<string> btns1 = new List<string>();
                btns1.Add("ERROR_OK".Translate());
                alertHelper1.ShowAlert(title, btns1);
                Console.WriteLine(excep.Message);
            }
        }
        /// <summary>
        /// Returns null while the app has no windows at all. Otherwise the view is presented in its
        /// own titled, closable 800 by 500 window with the identifier "Main", which LogOut later
        /// uses to find the window.
        /// </summary>
        [Obsolete]
        public MvxBasePresentationAttribute PresentationAttribute()
        {
            if (!NSApplication.SharedApplication.Windows.Any())
            {
                // abort if there's no window
                return null;
            }

            return new MvxWindowPresentationAttribute
            {
                Width = 800,
                Height = 500,
                Identifier = "Main",
                WindowStyle = NSWindowStyle.Titled | NSWindowStyle.Closable
            };
        }

        /// <summary>
        /// Every existing child is removed from both the view tree and the controller list before
        /// the new one is added, so the box holds at most one child at a time.
        /// </summary>
        internal void ShowViewController(NSViewController viewController)
        {
            foreach (var controller in ChildViewControllers)
            {
                controller.View.RemoveFromSuperview();
                controller.RemoveFromParentViewController();
            }

            AddChildViewController(viewController);
            // The child fills the box and resizes with it; without the mask it would keep its
            // first frame when the window changes size.
            viewController.View.Frame = subcontrollerBox.Bounds;
            viewController.View.AutoresizingMask = NSViewResizingMask.HeightSizable | NSViewResizingMask.WidthSizable;
            subcontrollerBox.AddSubview(viewController.View);
        }

        [Outlet]
        AppKit.NSBox BoxView { get; set; }

        [Outlet]
        AppKit.NSButton btnHelp { get; set; }

        [Outlet]
        AppKit.NSButton btnInfo { get; set; }

        [Outlet]
        AppKit.NSButton btnLogout { get; set; }

        [Outlet]
        AppKit.NSButton btnMailMac { get; set; }

        [Outlet]
        AppKit.NSButton btnOutlookMac { get; set; }

        [Outlet]
        AppKit.NSButton btnOverview { get; set; }

        [Outlet]
        AppKit.NSButton btnPersonalData { get; set; }

        [Outlet]
        AppKit.NSButton btnSyncNow { get; set; }

        [Outlet]
        AppKit.NSComboBox comboBoxLanguage { get; set; }

        [Outlet]
        MainNavigationView helpBackgroundView { get; set; }

        [Outlet]
        AppKit.NSImageView imageViewAppleMail { get; set; }

        [Outlet]
        AppKit.NSImageView imageViewOutlookMac { get; set; }

        [Outlet]
        MainNavigationView InfoBackgroundView { get; set; }

        [Outlet]
        AppKit.NSTextField labelField { get; set; }

        [Outlet]
        AppKit.NSTextField lblHelp { get; set; }

        [Outlet]
        AppKit.NSTextField lblInfo { get; set; }

        [Outlet]
        Solsalor.Mac.Controls.InitialLabelView lblInitialView { get; set; }

        [Outlet]
        AppKit.NSTextField lblLastSync { get; set; }

        [Outlet]
        AppKit.NSTextField lblLastSyncDateTime { get; set; }

        [Outlet]
        AppKit.NSTextField lblLoggedIn { get; set; }

        [Outlet]
        AppKit.NSTextField lblLogout { get; set; }

        [Outlet]
        AppKit.NSTextField lblOverview { get; set; }

        [Outlet]
        AppKit.NSTextField lblPersonalData { get; set; }

        [Outlet]
        AppKit.NSTextField lblUser { get; set; }

        [Outlet]
        AppKit.NSTextField lblUserMelvalin { get; set; }

        [Outlet]
        AppKit.NSProgressIndicator LoadingIndicator { get; set; }

        /// <summary>
        /// Full-view overlay added in ViewDidLoad; its Hidden state is bound to IsNotSynching.
        /// </summary>
        [Outlet]
        AppKit.NSView LoadingView { get; set; }

        [Outlet]
        AppKit.NSButton LogoButton { get; set; }

        [Outlet]
        AppKit.NSImageView LogoImage { get; set; }

        [Outlet]
        MainNavigationView MailBackgroundView { get; set; }

        [Outlet]
        MainNavigationView OutlookBackgroundView { get; set; }

        [Outlet]
        MainNavigationView OverviewBackgroundView { get; set; }

        [Outlet]
        MainNavigationView personalDataBackgroundView { get; set; }

        [Outlet]
        AppKit.NSPopUpButton SelectLanguageButton { get; set; }

        /// <summary>
        /// Container for the single child controller that ShowViewController installs.
        /// </summary>
        [Outlet]
        AppKit.NSBox subcontrollerBox { get; set; }

        [Outlet]
        MainNavigationView syncBackgroundView { get; set; }

        [Outlet]
        AppKit.NSImageView SyncImage { get; set; }

        /// <summary>
        /// Hidden in the Melvalin branding; otherwise its visibility comes from the storyboard.
        /// </summary>
        [Outlet]
        MainNavigationView SyncView { get; set; }

        /// <summary>
        /// Each outlet is checked for null before Dispose and set to null afterward. Outlets that
        /// were never connected are skipped, and a second call does nothing.
        /// </summary>
        void ReleaseDesignerOutlets ()
        {
            if (BoxView != null) {
                BoxView.Dispose ();
                BoxView = null;
            }

            if (btnHelp != null) {
                btnHelp.Dispose ();
                btnHelp = null;
            }

            if (btnInfo != null) {
                btnInfo.Dispose ();
                btnInfo = null;
            }

            if (btnLogout != null) {
                btnLogout.Dispose ();
                btnLogout = null;
            }

            if (btnMailMac != null) {
                btnMailMac.Dispose ();
                btnMailMac = null;
            }

            if (btnOutlookMac != null) {
                btnOutlookMac.Dispose ();
                btnOutlookMac = null;
            }

            if (btnOverview != null) {
                btnOverview.Dispose ();
                btnOverview = null;
            }

            if (btnPersonalData != null) {
                btnPersonalData.Dispose ();
                btnPersonalData = null;
            }

            if (btnSyncNow != null) {
                btnSyncNow.Dispose ();
                btnSyncNow = null;
            }

            if (comboBoxLanguage != null) {
                comboBoxLanguage.Dispose ();
                comboBoxLanguage = null;
            }

            if (helpBackgroundView != null) {
                helpBackgroundView.Dispose ();
                helpBackgroundView = null;
            }

            if (imageViewAppleMail != null) {
                imageViewAppleMail.Dispose ();
                imageViewAppleMail = null;
            }

            if (imageViewOutlookMac != null) {
                imageViewOutlookMac.Dispose ();
                imageViewOutlookMac = null;
            }

            if (InfoBackgroundView != null) {
                InfoBackgroundView.Dispose ();
                InfoBackgroundView = null;
            }

            if (labelField != null) {
                labelField.Dispose ();
                labelField = null;
            }

            if (lblHelp != null) {
                lblHelp.Dispose ();
                lblHelp = null;
            }

            if (lblInfo != null) {
                lblInfo.Dispose ();
                lblInfo = null;
            }

            if (lblInitialView != null) {
                lblInitialView.Dispose ();
                lblInitialView = null;
            }

            if (lblLastSync != null) {
                lblLastSync.Dispose ();
                lblLastSync = null;
            }

            if (lblUserMelvalin != null) {
                lblUserMelvalin.Dispose ();
                lblUserMelvalin = null;
            }

            if (lblLastSyncDateTime != null) {
                lblLastSyncDateTime.Dispose ();
                lblLastSyncDateTime = null;
            }

            if (lblLogout != null) {
                lblLogout.Dispose ();
                lblLogout = null;
            }

            if (lblOverview != null) {
                lblOverview.Dispose ();
                lblOverview = null;
            }

            if (lblPersonalData != null) {
                lblPersonalData.Dispose ();
                lblPersonalData = null;
            }

            if (lblUser != null) {
                lblUser.Dispose ();
                lblUser = null;
            }

            if (lblLoggedIn != null) {
                lblLoggedIn.Dispose ();
                lblLoggedIn = null;
            }

            if (LoadingIndicator != null) {
                LoadingIndicator.Dispose ();
                LoadingIndicator = null;
            }

            if (LoadingView != null) {
                LoadingView.Dispose ();
                LoadingView = null;
            }

            if (LogoButton != null) {
                LogoButton.Dispose ();
                LogoButton = null;
            }

            if (LogoImage != null) {
                LogoImage.Dispose ();
                LogoImage = null;
            }

            if (SyncImage != null) {
                SyncImage.Dispose ();
                SyncImage = null;
            }

            if (MailBackgroundView != null) {
                MailBackgroundView.Dispose ();
                MailBackgroundView = null;
            }

            if (OutlookBackgroundView != null) {
                OutlookBackgroundView.Dispose ();
                OutlookBackgroundView = null;
            }

            if (OverviewBackgroundView != null) {
                OverviewBackgroundView.Dispose ();
                OverviewBackgroundView = null;
            }

            if (personalDataBackgroundView != null) {
                personalDataBackgroundView.Dispose ();
                personalDataBackgroundView = null;
            }

            if (SelectLanguageButton != null) {
                SelectLanguageButton.Dispose ();
                SelectLanguageButton = null;
            }

            if (subcontrollerBox != null) {
                subcontrollerBox.Dispose ();
                subcontrollerBox = null;
            }

            if (syncBackgroundView != null) {
                syncBackgroundView.Dispose ();
                syncBackgroundView = null;
            }

            // SyncView is released last; it and syncBackgroundView are separate outlets and both
            // are disposed.
            if (SyncView != null) {
                SyncView.Dispose ();
                SyncView = null;
            }
        }
    }
}
