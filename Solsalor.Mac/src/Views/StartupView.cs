/*
 * Drives the startup window. On load it may restyle the view, binds the sync button, labels and
 * language popup to StartupViewModel, and applies those bindings. It also shows the view model's
 * errors as alerts and lets the logo button reveal a folder. When the view appears it notifies the
 * view model, and it asks the presenter for a fixed-size window.
 */
using System;
using System.IO;
using AppKit;
using Foundation;
using MvvmCross.Mac.Views;
using MvvmCross.Core.Views;
using MvvmCross.Platform.Core;
using MvvmCross.Binding.BindingContext;
using Solsalor.Core.ViewModels;
using Solsalor.Core;

namespace Solsalor.Mac.Views
{
    [MvxFromStoryboard("Main")]
    [Register("StartupView")]
    public partial class StartupView : MvxViewController<StartupViewModel>, MvvmCross.Core.Views.IMvxOverridePresentationAttribute
    {
        #region Constructors

        // Called when creating the view from a XIB file
        public StartupView(IntPtr handle) : base(handle)
        {

        }

        #endregion

        #region View lifecycle

        /// <summary>
        /// Called after the controller's view is loaded into memory.
        /// </summary>
        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
            // When the flag is set, boxes and labels are recoloured, the logo is swapped and the
            // language popup is hidden; the popup's binding below is still created.
            if (App.IsMelvalinApp)
            {
                BoxViewSecond.FillColor = NSColor.White;
                BoxView.FillColor = NSColor.FromName("Color-2");
                SelectLanguageButton.Hidden = true;
                BtnSyncView.FillColor = NSColor.FromRgb(106, 103, 255);
                LogoImage.Image = NSImage.ImageNamed("Melvalin");
                lblSubtitle.TextColor = NSColor.White;
                lblTitel.TextColor = NSColor.White;
            }

            //Create Binding
            var bindingSet = this.CreateBindingSet<StartupView, StartupViewModel>();
            bindingSet.Bind(btnSync).To(vm => vm.SyncCommand);
            // String paths bind through the view model's Strings indexer, so each key is looked up
            // as localized text.
            bindingSet.Bind(lblTitel).To("Strings[Login_Title_WelcomeText]");
            bindingSet.Bind(btnSync).For(d => d.Title).To("Strings[Login_SyncButton_Title]");
            
            // In this branch the subtitle gets fixed text instead of a binding, so it does not
            // follow language changes.
            if (App.IsMelvalinApp)
			{
                lblSubtitle.StringValue = "Sync signatures easily";
			}
			else
			{
                bindingSet.Bind(lblSubtitle).To("Strings[Login_Subtitle_SyncText]");
			}
            

            // The selected menu item's tag is the value exchanged with SelectedLanguage.
            bindingSet.Bind(SelectLanguageButton).For(t => t.SelectedTag).To(vm => vm.SelectedLanguage);

            // Apply activates every binding declared above it.
            bindingSet.Apply();
            //Set Error Handlre
            ViewModel.Error += (sender, e) =>
            {
                // Each Error event opens a blocking warning alert whose message is the event's
                // string.
                NSAlert alert = new NSAlert
                {
                    MessageText = e,
                    AlertStyle = NSAlertStyle.Warning
                };
                alert.RunModal();
            };

            LogoButton.Activated += (sender, e) =>
            {
                // Builds the path as HOME/Library plus a folder name chosen by the same flag, and
                // reveals it in Finder.
                if (App.IsMelvalinApp) NSWorkspace.SharedWorkspace.SelectFile(Path.Combine(Environment.GetEnvironmentVariable("HOME"), "Library", "Melvalin Signatures"), "");
                else NSWorkspace.SharedWorkspace.SelectFile(Path.Combine(Environment.GetEnvironmentVariable("HOME"), "Library", "solsalor"), "");
            };
        }

        public override void ViewDidAppear()
        {
            base.ViewDidAppear();
            // The view model is told only after the base class has finished its appearance
            // handling.
            ViewModel.ViewAppeared();
        }

        #endregion

        /// <summary>
        /// Builds a new 450×350 window attribute on each call; the window has a title bar and close
        /// button but no resize or minimize button.
        /// </summary>
        public MvxBasePresentationAttribute PresentationAttribute()
        {
                return new MvvmCross.Mac.Views.Presenters.Attributes.MvxWindowPresentationAttribute
                {
                    Width = 450,
                    Height = 350,
                    WindowStyle = NSWindowStyle.Titled | NSWindowStyle.Closable,
                    Identifier = "Startup"
                };
        }
    }
}
