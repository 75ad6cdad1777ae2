/*
 * Shows the first user-guide screen in its own fixed-size window, with localized texts bound from
 * the view model's string table. The guide image is picked from the OS major version read from
 * device info; the permissions button swaps the first panel for the second, and the understand
 * button hands navigation to the view model. Any failure during setup is reported through the
 * framework's error trace instead of being thrown.
 */
using System;
using AppKit;
using Foundation;
using Solsalor.Core.ViewModels;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Mac.Views;
using MvvmCross.Mac.Views;
using MvvmCross.Mac.Views.Presenters.Attributes;

namespace Solsalor.Mac
{
    [MvxFromStoryboard("Main")]
    [Register ("UserGuideFirstView")]
	public partial class UserGuideFirstView : MvxViewController<UserGuideFirstViewModel>, MvvmCross.Core.Views.IMvxOverridePresentationAttribute
    {
		public UserGuideFirstView (IntPtr handle) : base (handle)
		{
		}

		/// <summary>
		/// The identifier is what the presenter matches to reuse this window instead of opening
		/// another.
		/// </summary>
		public MvvmCross.Core.Views.MvxBasePresentationAttribute PresentationAttribute()
		{
			var attr = new MvxWindowPresentationAttribute();
			attr.Width = 535f;
			attr.Height = 546;
			attr.Identifier = "UserGuideFirstView";
			attr.WindowStyle = NSWindowStyle.Titled
								| NSWindowStyle.Closable;
			return attr;
		}
        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

            if (Solsalor.Core.App.IsMelvalinApp)
            {
                Box.FillColor = NSColor.FromRgb(106, 103, 255);
            }
            try
            {
                PermissionsBox.Activated += PermissionsClick;
                UnderstandBox.Activated += UnderstandBox_Activated;
                var CurrentVersion = new Version();

                var value = Plugin.DeviceInfo.CrossDeviceInfo.Current.Version;
                if (!string.IsNullOrEmpty(value))
                {
                    // Takes the second space-separated token as the version number: "X 13.2" gives
                    // "13.2", Major 13, so the Intro-10 image is used.
                    var partCollection = value.Split(" ");
                    if (partCollection != null)
                    {
                        var valueDouble = partCollection[1];
                        if (!string.IsNullOrEmpty(valueDouble))
                            Version.TryParse(valueDouble, out CurrentVersion);
                    }
                }
                // A failed parse leaves CurrentVersion null, so the comparison is false and the
                // Intro-11 image is shown.
                if (CurrentVersion?.Major >= 13)
                    First_Img.Image = NSImage.ImageNamed("Intro-10");
                else
                    First_Img.Image = NSImage.ImageNamed("Intro-11");

                // Texts are looked up by key in the view model's Strings; Apply must run after all
                // Bind calls for them to take effect.
                var set = this.CreateBindingSet<UserGuideFirstView, UserGuideFirstViewModel>();
                set.Bind(UesrGuideLbl1).To(viewModel => viewModel.Strings["UesrGuideLbl1"]);
                set.Bind(UesrGuideLbl2).To(viewModel => viewModel.Strings["UesrGuideLbl2"]);
                set.Bind(UesrGuideLbl3).To(viewModel => viewModel.Strings["UesrGuideLbl3"]);
                set.Bind(UesrGuideNoteText).To(viewModel => viewModel.Strings["UesrGuideNoteTest"]);
                set.Bind(PermissionsBox).For(x => x.Title).To(viewModel => viewModel.Strings["UesrGuideSetBtn1"]);
                set.Bind(UnderstandBox).For(x => x.Title).To(viewModel => viewModel.Strings["UesrGuideSetBtn2"]);

                set.Apply();
            }
            catch (Exception ex)
            {
                MvvmCross.Platform.Mvx.Error($"Solsalor.Mac ViewDidLoad: {ex}");
            }
         
        }

        private void UnderstandBox_Activated(object sender, EventArgs e)
        {
            ViewModel.Navigation();
        }

        private void PermissionsClick(object sender, EventArgs e)
        {
            // Both panels live in this one window; only their visibility changes.
            FirstView.Hidden = true;
            SecondView.Hidden = false;
        }
    }
}
