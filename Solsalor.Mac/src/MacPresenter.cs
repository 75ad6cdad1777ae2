/*
 * Routes view presentation on the Mac: the startup, intro, user-guide, trial-over and main view
 * models each get their own window, while every other view model is shown inside the content of
 * the window whose identifier is "Main". A window already open under the requested identifier is
 * made visible again rather than created twice. StartHidden lets the first creation of the main
 * window stay hidden; it is cleared after that use, and any window other than the startup one
 * clears it as well.
 */
using System.Collections.Generic;
using System.Linq;
using AppKit;
using Foundation;
using MvvmCross.Mac.Views.Presenters;
using MvvmCross.Mac.Views.Presenters.Attributes;
using MvvmCross.Platform;
using MvvmCross.Core.ViewModels;
using Solsalor.Core.ViewModels;
using Solsalor.Mac.Controls;

namespace Solsalor.Mac
{
    public class MacPresenter : MvxMacViewPresenter
    {
        /// <summary>
        /// Exposes the base presenter's window list so other code can find the open windows.
        /// </summary>
        public IList<NSWindow> PresenterWindows => Windows;

        public bool StartHidden { get; internal set; } = false;
        public MacPresenter(NSApplicationDelegate applicationDelegate) : base(applicationDelegate)
        {
        }

        protected override void ShowWindowViewController(NSViewController viewController, MvxWindowPresentationAttribute attribute, MvxViewModelRequest request)
        {
            
            if (request.ViewModelType == typeof(MainViewModel) || request.ViewModelType == typeof(StartupViewModel) ||
                request.ViewModelType == typeof(IntroViewModel) || request.ViewModelType == typeof(UserGuideFirstViewModel)
                || request.ViewModelType == typeof(TrialOverViewModel))
            {

                var main = Windows.FirstOrDefault(d => d.Identifier == attribute.Identifier);

                if (main != null)
                {
                    main.IsVisible = true;
                    return;
                }

                base.ShowWindowViewController(viewController, attribute, request);

                main = Windows.FirstOrDefault(d => d.Identifier == attribute.Identifier);

                if (StartHidden && attribute.Identifier == "Main")
                {
                    main.IsVisible = false;
                    StartHidden = false;
                }
                else
                {
                    main.IsVisible = true;
                    // after a window of the start other than the login screen (which the timer's first sync closes), the main window shows
                    StartHidden &= request.ViewModelType == typeof(StartupViewModel);
                }
                
            }
            else
            {
                // Assumes the main window exists and its content controller is a MainView, which
                // then hosts the new view.
                var main = Windows.FirstOrDefault(d => d.Identifier == "Main");
                var mainController = main.ContentViewController as MainView;
                mainController.ShowViewController(viewController);
            }
        }

    }
}
