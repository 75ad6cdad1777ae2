/*
 * Runs a three-step introduction window that guides the user through the Accessibility, Automation
 * and full-disk-access privacy settings. IntroScreenString holds the current step: the right arrow
 * moves forward, the left arrow moves back, and the enable button opens the System Preferences
 * privacy pane for the current step through an AppleScript. ViewDidLoad picks one of two image
 * sets from the parsed OS major version and binds the text to the view model's Strings. On the
 * last step the next button's title changes, and pressing it while it reads "Done" or "Fertig"
 * ends the introduction.
 */
using System;
using AppKit;
using Foundation;
using I18NPortable;
using CoreGraphics;
using Solsalor.Core;
using Solsalor.Core.Interfaces;
using Solsalor.Core.ViewModels;
using Solsalor.Mac.Controls;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Core.ViewModels;
using MvvmCross.Core.Views;
using MvvmCross.Mac.Views;
using MvvmCross.Mac.Views.Presenters.Attributes;
using MvvmCross.Platform;
using Plugin.DeviceInfo;
using MvvmCross.Core.Navigation;

namespace Solsalor.Mac
{
    [MvxFromStoryboard("Main")]
    [Register("IntroductionView")]
    public partial class IntroductionView : MvxViewController<IntroViewModel>, IMvxOverridePresentationAttribute
    {
        public bool For_Script = true;
        public bool For_Script1 = false;

        /// <summary>
        /// Set once in ViewDidLoad and then read by every step change to pick between the two image
        /// sets.
        /// </summary>
        public bool IsLatestMac = false;

        public int ImageNumber = 1;
        /// <summary>
        /// Current step. Only "Accessibility", "Automation" and "AllFiles" are used, and the
        /// handlers switch on these exact strings.
        /// </summary>
        public string IntroScreenString = "Accessibility";
        public IntroductionView(IntPtr handle) : base(handle)
        {
        }

        /// <summary>
        /// Opens the view in its own fixed 535 by 546 window whose style includes only a title bar
        /// and a close button.
        /// </summary>
        public MvxBasePresentationAttribute PresentationAttribute()
        {
            return new MvxWindowPresentationAttribute(null, null)
            {
                Width = 535,
                Height = 546,
                Identifier = "IntroductionView",
                WindowStyle = NSWindowStyle.Titled | NSWindowStyle.Closable
            };
        }

        public override void ViewDidLoad()
        {
            try
            {
                base.ViewDidLoad();
                // The enable button opens the privacy pane for the current step. The arrow buttons
                // only change the step.
                this.Btn_Enable.Activated += BtnNext_Activated;
                this.Btn_Back.Activated += Left_Arrow_Activated;
                this.Btn_Next.Activated += Right_Arrow_Activated;
                
                Intro_TextField.TextColor = NSColor.FromRgb(250, 250, 250);

                // If no version string is found, this default stays, its Major is 0, and the older
                // image set is used.
                Version deviceVersion = new Version();
                var nameVersion = CrossDeviceInfo.Current.Version;
                if (!string.IsNullOrEmpty(nameVersion))
                {
                    // The second space-separated token is parsed as the version: for example, "X
                    // 13.4" gives 13.4, Major 13, and the newer image set.
                    var nameVersionArr = nameVersion.Split(" ");
                    if (nameVersionArr != null)
                    {
                        var deviceString = nameVersionArr[1];
                        if (!string.IsNullOrEmpty(deviceString))
                            Version.TryParse(deviceString, out deviceVersion);
                    }
                }

                // A failed TryParse sets deviceVersion to null. The null-conditional then makes
                // the comparison false, so the older image set is chosen.
                if (deviceVersion?.Major >= 13)
                {
                    IsLatestMac = true;
                    // Also stored on App, so other code can read the result without parsing the
                    // version again.
                    App.IsLatestMac = IsLatestMac;
                    Intro_Image.Image = NSImage.ImageNamed("Intro-7");
                }
                else
                {
                    IsLatestMac = false;
                    App.IsLatestMac = IsLatestMac;
                    Intro_Image.Image = NSImage.ImageNamed("Intro-4");
                }


                // The first two steps share label 3 and button 3. Only moving to or from
                // "AllFiles" rebinds the text field and the next button.
                var set = this.CreateBindingSet<IntroductionView, IntroViewModel>();

                set.Bind(IntroViewLbl1).To(vm => vm.Strings["IntroViewLbl1"]);
                set.Bind(IntroViewLbl2).To(vm => vm.Strings["IntroViewLbl2"]);
                set.Bind(Intro_TextField).To(vm => vm.Strings["IntroViewLbl3"]);
                set.Bind(Btn_Back).For(x => x.Title).To(vm => vm.Strings["IntroViewBtn1"]); 
                set.Bind(Btn_Enable).For(x => x.Title).To(vm => vm.Strings["IntroViewBtn2"]);
                set.Bind(Btn_Next).For(x => x.Title).To(vm => vm.Strings["IntroViewBtn3"]);
                set.Apply();
                
            }
            catch (Exception ex)
            {
                // Any failure while wiring or binding is logged and swallowed, which leaves the
                // screen partly set up instead of crashing.
                Mvx.Error($"Introduction - Error at Introduction screen: {ex}");
            }
        }

        void Right_Arrow_Activated(object sender, EventArgs e)
        {
            try
            {
                // Ending depends on the button's displayed title, so the string bound on the last
                // step must read exactly "Done" or "Fertig".
                if (Btn_Next.Title == "Done" || Btn_Next.Title == "Fertig")
                {
                    BtnDone_Activated();
                }
                else
                {
                    // On "AllFiles", a press whose title is not one of the two done words falls to
                    // default and does nothing.
                    switch (IntroScreenString)
                    {
                        case "Accessibility":
                            // Accessibility to Automation only swaps the image, because both steps
                            // share the same text.
                            if (IsLatestMac)
                            {
                                Intro_Image.Image = NSImage.ImageNamed("Intro-8");
                            }
                            else
                            {
                                Intro_Image.Image = NSImage.ImageNamed("Intro-6");
                            }
                            IntroScreenString = "Automation";
                            break;
                        case "Automation":
                            if (IsLatestMac)
                            {
                                Intro_Image.Image = NSImage.ImageNamed("Intro-9");
                            }
                            else
                            {
                                Intro_Image.Image = NSImage.ImageNamed("Intro-5");
                            }
                            // The new bindings replace the earlier sources for the text field and
                            // next button, and the next button now shows "IntroViewBtn4".
                            var set2 = this.CreateBindingSet<IntroductionView, IntroViewModel>();
                            set2.Bind(Intro_TextField).To(vm => vm.Strings["IntroViewLbl4"]);
                            set2.Bind(Btn_Next).For(x => x.Title).To(vm => vm.Strings["IntroViewBtn4"]);
                            set2.Apply();
                            IntroScreenString = "AllFiles";
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Mvx.Error($"Introduction - Error at Right_Arrow_Activated function Introduction screen: {ex}");
            }
            
        }

        void Left_Arrow_Activated(object sender, EventArgs e)
        {
            try
            {                switch (IntroScreenString)
                {
                    // The first step has no previous step, so the back button does nothing here.
                    case "Accessibility":
                        //Do Nothing
                        break;
                    // No rebinding is needed here, since both steps show the same text.
                    case "Automation":
                        if (IsLatestMac)
                        {
                            Intro_Image.Image = NSImage.ImageNamed("Intro-7");
                        }
                        else
                        {
                            Intro_Image.Image = NSImage.ImageNamed("Intro-4");
                        }
                        IntroScreenString = "Accessibility";
                        break;
                    case "AllFiles":
                        if (IsLatestMac)
                        {
                            Intro_Image.Image = NSImage.ImageNamed("Intro-8");
                        }
                        else
                        {
                            Intro_Image.Image = NSImage.ImageNamed("Intro-6");
                        }
                        // Restores the step-two text and next-button title, undoing the rebinding
                        // done on the forward move.
                        var set2 = this.CreateBindingSet<IntroductionView, IntroViewModel>();
                        set2.Bind(Intro_TextField).To(vm => vm.Strings["IntroViewLbl3"]);
                        set2.Bind(Btn_Next).For(x => x.Title).To(vm => vm.Strings["IntroViewBtn3"]);
                        set2.Apply();
                        IntroScreenString = "Automation";
                        break;
                }
            }
            catch (Exception ex)
            {
                Mvx.Error($"Introduction - Error at Left_Arrow_Activated function Introduction screen: {ex}");
            }
        }

        void BtnNext_Activated(object sender, EventArgs e)
        {
            try
            {
                 // Each case runs an AppleScript that asks NSWorkspace to open a System
                 // Preferences security URL. The cases differ only in the Privacy_ anchor chosen
                 // for the current step.
                 switch (IntroScreenString)
                {
                    case "Accessibility":
                        // Opens the Accessibility section of the privacy settings.
                        string s1 = @"use AppleScript version ""2.4"" -- Yosemite (10.10) or later
use framework ""Foundation""
use framework ""AppKit""
use scripting additions

current application's NSWorkspace's sharedWorkspace()'s openURL:(current application's NSURL's URLWithString:""x-apple.systempreferences:com.apple.preference.security?Privacy_Accessibility"")";
                        // The error output is not inspected. Exceptions from this block are caught
                        // and logged below.
                        var appleScript1 = new NSAppleScript(s1);
                        var result = appleScript1.ExecuteAndReturnError(out var errorInfo);
                        var a = result.StringValue;
                        break;
                    case "Automation":
                        // Opens the Automation section of the privacy settings.
                        string s = @"use AppleScript version ""2.4"" -- Yosemite (10.10) or later
use framework ""Foundation""
use framework ""AppKit""
use scripting additions

current application's NSWorkspace's sharedWorkspace()'s openURL:(current application's NSURL's URLWithString:""x-apple.systempreferences:com.apple.preference.security?Privacy_Automation"")";
                        var appleScript = new NSAppleScript(s);
                        var result1 = appleScript.ExecuteAndReturnError(out var errorInfo1);
                        var a1 = result1.StringValue;
                        break;
                    case "AllFiles":
                        // Opens the full-disk-access (Privacy_AllFiles) section of the privacy
                        // settings.
                        string s2 = @"use AppleScript version ""2.4"" -- Yosemite (10.10) or later
use framework ""Foundation""
use framework ""AppKit""
use scripting additions

current application's NSWorkspace's sharedWorkspace()'s openURL:(current application's NSURL's URLWithString:""x-apple.systempreferences:com.apple.preference.security?Privacy_AllFiles"")";
                        var appleScript2 = new NSAppleScript(s2);
                        var result2 = appleScript2.ExecuteAndReturnError(out var errorInfo2);
                        var a2 = result2.StringValue;
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                Mvx.Error($"Introduction - Error at Introduction screen: {ex}");
            }
        }

        void BtnDone_Activated()
        {
            // The flag is cleared before navigation, so code running during navigation already
            // sees the introduction as finished.
            App.IsIntroductionView = false;

            ViewModel.Navigation();
        }
    }
}
