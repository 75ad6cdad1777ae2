/*
 * Builds the row view for one campaign. The top row holds a title label and a thumbnail icon that
 * shows a preview popover while the mouse is over it. The second row holds a status icon, a
 * read-only signature combo box, and a rounded coloured box with a centred label and a transparent
 * button on top. Bindings to `CampaignViewModel` wait in `DelayBind` until the view gets a data
 * context. The enter and exit handlers share the `popover` field.
 */
using System;
using System.Drawing;
using AppKit;
using CoreGraphics;
using Foundation;
using I18NPortable;
using Solsalor.Core;
using Solsalor.Core.Models;
using Solsalor.Core.ViewModels;
using Solsalor.Mac.Controls;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Mac.Views;
using MvvmCross.Platform;
using Serilog;

namespace Solsalor.Mac.Views
{
	public class CampaignView:MvxView
	{
		/// <summary>
		/// Holds the popover opened by the latest mouse-enter, so the mouse-exit handler can close
		/// it. Each new hover replaces it.
		/// </summary>
		NSPopover popover;

		/// <summary>
		/// Null when there is no data context or it is not a `CampaignViewModel`, so the hover
		/// handler checks it first.
		/// </summary>
		public Campaign Campaign => (DataContext as CampaignViewModel)?.Campaign;

		public CampaignView (RectangleF frame) : base (frame)
		{
			Initialize();
        }

		public CampaignView(IntPtr handle) : base(handle)
		{
			Initialize();
		}

		[Export ("initWithCoder:")]
		public CampaignView(NSCoder coder) : base(coder)
		{
			Initialize();
		}

		/// <summary>
		/// Frames use a top-left origin because `IsFlipped` is true. Widths come from `Bounds` at
		/// construction time and then follow resizes through `WidthSizable`.
		/// </summary>
		void Initialize()
		{
			NSTextField lblTitel = new NSTextField(new CGRect(30, 0, Bounds.Width - 30, 20)) {
				AutoresizingMask = NSViewResizingMask.WidthSizable, Editable = false, Bordered = false,
				TextColor = global::AppKit.NSColor.FromRgb(0, 158, 230)
			};
			AddSubview(lblTitel);

			TooltipImageView imgThumbnail = new TooltipImageView(new CGRect(0, 0, 20, 20));
			imgThumbnail.Image = NSImage.ImageNamed("Thumbnail");
			imgThumbnail.AutoresizingMask = NSViewResizingMask.MaxXMargin;
			imgThumbnail.OnMouseEntered += OnImageMouseEnter;
			imgThumbnail.OnMouseExited += OnImageMouseExit;
			AddSubview(imgThumbnail);

			NSImageView statusImageView = new NSImageView(new CGRect(0, 36, 19, 19));
			AddSubview(statusImageView);

			// Width is the view width minus 220, so a 600-point view gives a 380-point combo box.
			NSComboBox comboBox = new NSComboBox(new CGRect(29, 34, this.Bounds.Width - 180 - 40, 26))
			{
				AutoresizingMask = NSViewResizingMask.WidthSizable
			};
			comboBox.ControlSize = NSControlSize.Regular;
			comboBox.Completes = false;
			comboBox.ButtonBordered = true;
			comboBox.AllowsEditingTextAttributes = false;
			comboBox.AllowsDefaultTighteningForTruncation = false;
			comboBox.Editable = false;
			comboBox.Selectable = true;
			ComboboxSource comboBoxSource = new ComboboxSource(comboBox);
			comboBox.UsesDataSource = true;
			comboBox.DataSource = comboBoxSource;
			AddSubview(comboBox);

			// No autoresizing mask is set, so the box keeps its fixed x of 299 when the view
			// resizes.
			CustomNSBox buttonBox = new CustomNSBox(new CGRect(299, 36, 150, 20))
			{
				FillColor = NSColor.FromRgb(155f / 255f, 219f / 255f, 0.272f), BoxType = NSBoxType.Custom, BorderType = NSBorderType.NoBorder
			};

			AddSubview(buttonBox);

			// Shares the box's frame and draws no background, so its text sits centred on the
			// box's fill colour.
			NSTextField label = new NSTextField(new CGRect(buttonBox.Frame.X, buttonBox.Frame.Y, buttonBox.Frame.Width, 20))
			{
				Editable = false,
				BackgroundColor = NSColor.Clear,
				Bezeled = false,
				DrawsBackground = false,
				Selectable = false,
				Alignment = NSTextAlignment.Center
			};
			AddSubview(label);

			// Added last, so it lies on top of the box and label and gets the clicks. With no
			// border and an empty title, the box and label give it its look.
			CursorButton btnAddCampaign = new CursorButton(buttonBox.Frame);
			btnAddCampaign.BezelStyle = NSBezelStyle.RegularSquare;
			btnAddCampaign.Bordered = false;
			btnAddCampaign.Title = "";
			AddSubview(btnAddCampaign);

			this.DelayBind(() => {
				var set = this.CreateBindingSet<CampaignView, CampaignViewModel>();
				
				set.Bind(lblTitel).To(vm => vm.Campaign.Title);
				set.Bind(btnAddCampaign).To(vm => vm.AddCampaign);
				// The `Status` value becomes an image through the converter registered as
				// "Status".
				set.Bind(statusImageView).For(d=>d.Image).To(vm => vm.Status).WithConversion("Status");
				set.Bind(comboBoxSource).For(add=>add.Signaturen).To(vm => vm.Signatures);
				set.Bind(comboBoxSource).For(add=>add.SelectedSignature).To(vm => vm.SelectedSignature);
				// Binds to the indexer path on the view model, so the text is the localized string
				// for that key.
				set.Bind(label).To("Strings[Sync_IntegrateBannerButton]");

				set.Apply();
			});
		}

		public override bool IsFlipped
		{
			get { return true; }
		}

		/// <summary>
		/// Loads the campaign image from its URL string. If loading throws, the error is logged,
		/// `image` stays null and no popover appears. The image keeps its aspect ratio with its
		/// width capped at 350: a 700x350 image has ratio 2 and shows at 350x175, while a 200x100
		/// image stays as it is.
		/// </summary>
		private void OnImageMouseEnter(object sender, EventArgs e)
		{
			if (Campaign != null)
			{
				NSImage image = null;
				try
				{
					NSUrl url = new NSUrl(Campaign.Image);
					image = new NSImage(url);
				}
                catch(Exception ex)
				{
					Log.Error(String.Format("Error at loading image: {0}\nError:{1}", image, ex));
				}

				if(image != null)
				{
					NSViewController viewController = new NSViewController();
					NSImageView imageView;
					nfloat imgWidth = image.Size.Width;
					nfloat imgHeight = image.Size.Height;
					nfloat divisor = imgWidth / imgHeight;
					if (imgWidth > 350)
						imgWidth = 350;

					imgHeight = imgWidth / divisor;
					imageView = new NSImageView(new CGRect(0, 0, imgWidth, imgHeight));
					imageView.Image = image;
					viewController.View = imageView;

					popover = new NSPopover();
					popover.ContentSize = imageView.Frame.Size;
					// With `ApplicationDefined` the popover does not close by itself, so the
					// mouse-exit handler must close it.
					popover.Behavior = NSPopoverBehavior.ApplicationDefined;
					popover.Animates = true;
					popover.ContentViewController = viewController;
					// The sender's bounds serve as the anchor in this view's coordinates. This
					// lines up because the thumbnail sits at the origin (0,0).
					var rect = this.ConvertRectToView(((TooltipImageView)sender).Bounds, this);
					popover.Show(rect, this, NSRectEdge.MinYEdge);
				}
			}
		}

		/// <summary>
		/// Closes the last popover shown. Nothing happens if none has been opened yet.
		/// </summary>
		private void OnImageMouseExit(object sender, EventArgs e)
		{
			popover?.Close();
		}
		
	}

	    /// <summary>
	    /// A box with a 5-point corner radius. `WantsLayer` is set first so that `Layer` exists
	    /// before its radius is set.
	    /// </summary>
	    public class CustomNSBox: NSBox
    {
        public CustomNSBox(CGRect frame) : base(frame)
        {
            this.WantsLayer = true;
            this.Layer.CornerRadius = 5;
        }
    }
}
