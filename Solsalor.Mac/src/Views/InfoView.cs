/*
 * Shows the info screen with a fixed window title and two labels bound to the view model: the info
 * text and the translated "Info" title. In the Melvalin build the title label is colored purple.
 */
using AppKit;
using Foundation;
using MvvmCross.Binding.BindingContext;
using Solsalor.Core.ViewModels;
using MvvmCross.Mac.Views;
using System;
using Solsalor.Core;

namespace Solsalor.Mac.Views
{
    [MvxFromStoryboard("Main")]
    [Register("InfoView")]
    public partial class InfoView : MvxViewController<InfoViewModel>
    {
        #region Constructors

        // Called when created from unmanaged code
        public InfoView(IntPtr handle) : base(handle)
        {
        }

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

            // Set directly rather than bound, so the window title is not translated.
            this.Title = "Solsalor - Info";

            if (App.IsMelvalinApp)
            {
                lblTitle.TextColor = NSColor.FromRgb(106, 103, 255);
            }

            var set = this.CreateBindingSet<InfoView, InfoViewModel>();
            // Both labels follow later changes to the view model, because the binding set is
            // applied once here.
            set.Bind (txtInfo).To(vm => vm.Info);
            set.Bind (lblTitle).To(vm => vm.Strings["Info"]);
            set.Apply();
        }
        #endregion
    }
}
