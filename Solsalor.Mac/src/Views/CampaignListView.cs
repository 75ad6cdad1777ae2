/*
 * Rebuilds its child views whenever the data context changes. The data context is a list of
 * `CampaignViewModel`. All old subviews are removed, and one `CampaignView` per item is stacked
 * from the top of the flipped view.
 */
using Foundation;
using System;
using System.Collections.Generic;
using System.Drawing;
using AppKit;
using CoreGraphics;
using MvvmCross.Binding.Mac.Views;
using Solsalor.Core.ViewModels;

namespace Solsalor.Mac.Views
{
	[Register ("CampaignListView")]
	public class CampaignListView : MvxView
	{
		public CampaignListView()
		{
		}

		public CampaignListView(IntPtr ptr) : base(ptr)
		{
		}

		public override void AwakeFromNib()
		{
			base.AwakeFromNib();
			// Registered here so that every later data context assignment rebuilds the list.
			this.BindingContext.DataContextChanged += (sender, e) => {
				SetData();
			};
		}

		public void SetData()
		{
			// The cast throws if the data context is not an `IList<CampaignViewModel>`.
			IList<CampaignViewModel> campaigns = (IList<CampaignViewModel>)this.DataContext;

			foreach (NSView view in this.Subviews)
			{
				view.RemoveFromSuperview();
			}

			for(int i = 0; i < campaigns.Count; i++)
			{
				// Item i sits at y = i*70 and is 60 high, leaving a 10-point gap. For example, the
				// third item starts at 140.
				CampaignView view = new CampaignView(new RectangleF(0, i*70, (float) this.Bounds.Width, 60));
				view.AutoresizingMask = NSViewResizingMask.WidthSizable;
				this.AddSubview(view);
				// Set after the view is added. This is what triggers the `CampaignView`'s deferred
				// bindings.
				view.DataContext = campaigns[i];
			}
		}

		public override bool IsFlipped
		{
			get { return true; }
		}

	}
}
