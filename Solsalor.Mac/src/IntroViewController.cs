/*
 * Storyboard-loaded view controller bound to the base view model type; it adds nothing beyond the
 * base class's load behaviour.
 */
using System;
using AppKit;
using Foundation;
using Solsalor.Core.ViewModels;
using MvvmCross.Mac.Views;

namespace Solsalor.Mac
{
    [MvxFromStoryboard("Main")]
    [Register ("IntroViewController")]
	public partial class IntroViewController : MvxViewController<BaseViewModel>
    {
		public IntroViewController (IntPtr handle) : base (handle)
		{
		}

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
        }
    }
}
