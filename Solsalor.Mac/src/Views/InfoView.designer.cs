using Foundation;
using System.CodeDom.Compiler;

namespace Solsalor.Mac.Views
{
    partial class InfoView
    {
        [Outlet]
        AppKit.NSTextField lblTitle { get; set; }

        [Outlet]
        AppKit.NSTextField txtInfo { get; set; }

        void ReleaseDesignerOutlets ()
        {
            if (lblTitle != null) {
                lblTitle.Dispose ();
                lblTitle = null;
            }

            if (txtInfo != null) {
                txtInfo.Dispose ();
                txtInfo = null;
            }
        }
    }
}
