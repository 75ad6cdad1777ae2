using Foundation;

namespace Solsalor.Mac.Views
{
    partial class StartupView
    {
        [Outlet]
        AppKit.NSBox BoxView { get; set; }

        [Outlet]
        AppKit.NSBox BoxViewSecond { get; set; }

        [Outlet]
        AppKit.NSButton btnSync { get; set; }

        [Outlet]
        AppKit.NSBox BtnSyncView { get; set; }

        [Outlet]
        AppKit.NSTextField lblSubtitle { get; set; }

        [Outlet]
        AppKit.NSTextField lblTitel { get; set; }

        [Outlet]
        AppKit.NSButton LogoButton { get; set; }

        [Outlet]
        AppKit.NSImageView LogoImage { get; set; }

        [Outlet]
        AppKit.NSPopUpButton SelectLanguageButton { get; set; }

        void ReleaseDesignerOutlets()
        {
            if (BoxView != null)
            {
                BoxView.Dispose();
                BoxView = null;
            }

            if (BoxViewSecond != null)
            {
                BoxViewSecond.Dispose();
                BoxViewSecond = null;
            }

            if (btnSync != null)
            {
                btnSync.Dispose();
                btnSync = null;
            }

            if (BtnSyncView != null)
            {
                BtnSyncView.Dispose();
                BtnSyncView = null;
            }

            if (lblSubtitle != null)
            {
                lblSubtitle.Dispose();
                lblSubtitle = null;
            }

            if (lblTitel != null)
            {
                lblTitel.Dispose();
                lblTitel = null;
            }

            if (LogoButton != null)
            {
                LogoButton.Dispose();
                LogoButton = null;
            }

            if (SelectLanguageButton != null)
            {
                SelectLanguageButton.Dispose();
                SelectLanguageButton = null;
            }

            if (LogoImage != null)
            {
                LogoImage.Dispose();
                LogoImage = null;
            }
        }
    }
}
