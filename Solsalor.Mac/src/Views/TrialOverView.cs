/*
 * Drives the trial-over screen. It binds a message button to MsgAdminCommand and two labels to
 * localized strings. It also chooses its presentation at run time from whether any application
 * window is open.
 */
using System;
using System.Linq;
using AppKit;
using Foundation;
using MvvmCross.Mac.Views;
using MvvmCross.Core.Views;
using MvvmCross.Platform.Core;
using MvvmCross.Binding.BindingContext;
using Solsalor.Core.ViewModels;
using Solsalor.Mac.Controls;
using MvvmCross.Mac.Views.Presenters.Attributes;

namespace Solsalor.Mac.Views
{
	[MvxFromStoryboard("Main")]
	[Register("TrialOverView")]
	public partial class TrialOverView : MvxViewController<TrialOverViewModel>, MvvmCross.Core.Views.IMvxOverridePresentationAttribute
	{
		#region Constructors

		// Called when created from unmanaged code
		public TrialOverView(IntPtr handle) : base(handle)
		{
		}

		#endregion

		#region View lifecycle

		public override void ViewDidLoad()
		{
			base.ViewDidLoad();
			var set = this.CreateBindingSet<TrialOverView, TrialOverViewModel>();
			set.Bind(MsgBtn).To(vm => vm.MsgAdminCommand);
            set.Bind(Lbl1).To("Strings[Overview]");
            set.Bind(Lbl2).To("Strings[PersonalData]");
			set.Apply();
		}
        
		public MvxBasePresentationAttribute PresentationAttribute()
		{
			// A fixed 546×553 closable window is requested only when the application already has
			// at least one window.
			if (NSApplication.SharedApplication.Windows.Any())
			{
				return new MvxWindowPresentationAttribute
				{
					Width = 546,
					Height = 553,
					Identifier = "TrialOverView",
					WindowStyle = NSWindowStyle.Titled | NSWindowStyle.Closable
				};
			}
			// Null gives no override, so the presenter falls back to its usual attribute lookup.
			return null;
		}
		#endregion
	}
}
