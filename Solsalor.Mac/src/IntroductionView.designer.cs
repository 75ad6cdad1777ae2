using Foundation;
using System.CodeDom.Compiler;

namespace Solsalor.Mac
{
    partial class IntroductionView
    {
        [Outlet]
        AppKit.NSButton Btn_Back { get; set; }

        [Outlet]
        AppKit.NSButton Btn_Enable { get; set; }

        [Outlet]
        AppKit.NSButton Btn_Next { get; set; }

        [Outlet]
        AppKit.NSImageView Intro_Image { get; set; }

        [Outlet]
        AppKit.NSTextField Intro_TextField { get; set; }

        [Outlet]
        AppKit.NSTextField IntroViewLbl1 { get; set; }

        [Outlet]
        AppKit.NSTextField IntroViewLbl2 { get; set; }

        [Outlet]
        AppKit.NSView MainView { get; set; }

        void ReleaseDesignerOutlets ()
        {
            if (Btn_Back != null) {
                Btn_Back.Dispose ();
                Btn_Back = null;
            }

            if (Btn_Enable != null) {
                Btn_Enable.Dispose ();
                Btn_Enable = null;
            }

            if (Btn_Next != null) {
                Btn_Next.Dispose ();
                Btn_Next = null;
            }

            if (Intro_Image != null) {
                Intro_Image.Dispose ();
                Intro_Image = null;
            }

            if (Intro_TextField != null) {
                Intro_TextField.Dispose ();
                Intro_TextField = null;
            }

            if (MainView != null) {
                MainView.Dispose ();
                MainView = null;
            }

            if (IntroViewLbl1 != null) {
                IntroViewLbl1.Dispose ();
                IntroViewLbl1 = null;
            }

            if (IntroViewLbl2 != null) {
                IntroViewLbl2.Dispose ();
                IntroViewLbl2 = null;
            }
        }
    }
}
