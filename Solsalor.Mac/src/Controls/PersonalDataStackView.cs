/*
 * Builds one row of plain controls for each mail account in Items, stacked top to bottom because
 * the view is flipped. Every assignment to Items rebuilds all rows at once, and AwakeFromNib
 * rebuilds them again so rows match the nib-loaded Bounds. Each row has the address text, a
 * bordered box carrying a translated edit caption, and a transparent pointing-hand button over the
 * box. Clicking that button runs MailAccountClicked with that row's account.
 */
using System;
using System.Collections.Generic;
using AppKit;
using CoreGraphics;
using Foundation;
using I18NPortable;
using MvvmCross.Binding.Mac.Views;
using Solsalor.Core.Models;
using MvvmCross.Core.ViewModels;
using Solsalor.Mac.Views;
using Solsalor.Core;

namespace Solsalor.Mac.Controls
{
    [Register("PersonalDataStackView")]
    public partial class PersonalDataStackView : MvxView
    {

        /// <summary>
        /// Must be assigned before a row button is clicked, because the click handler calls Execute
        /// on it directly.
        /// </summary>
        public IMvxCommand<MailAccount> MailAccountClicked { get; set; }

        private IEnumerable<MailAccount> items;
        public IEnumerable<MailAccount> Items
        {
            get
            {
                return items;
            }
            set
            {
                items = value;
                // The setter rebuilds the rows on every assignment, even if the same sequence is
                // assigned again.
                RefreshData();
            }
        }

        private void RefreshData()
        {
            // A null Items leaves any rows already built in place instead of clearing them.
            if (Items != null)
            {
                // Removes every existing subview first, so a rebuild never stacks new rows on top
                // of old ones.
                foreach (var subview in Subviews)
                    subview.RemoveFromSuperview();

                int i = 0;
                foreach (MailAccount item in Items)
                {
                    // Each row takes 70 points: address text at 70·i, box at 24 + 70·i, caption 5
                    // points lower. For i = 2 that gives 140, 164 and 169.
                    NSTextField label = new NSTextField(new CGRect(0, 0 + 70 * i, this.Bounds.Width, 20))
                    {
                        AutoresizingMask = NSViewResizingMask.WidthSizable,
                        Editable = false,
                        Bordered = false,
                        TextColor = NSColor.Black
                    };
                    label.StringValue = item.EMail;

                    this.AddSubview(label);

                    // The fill color is only visible in the Melvalin build; elsewhere the box
                    // shows just its border.
                    var box = new CustomNSBox(new CGRect(0, 24 + 70 * i, this.Bounds.Width, 30))
                    {
                        AutoresizingMask = NSViewResizingMask.WidthSizable,
                        FillColor = App.IsMelvalinApp ? NSColor.FromRgb(106, 103, 255) : NSColor.Clear,
                        BoxType = NSBoxType.NSBoxCustom,
                        BorderWidth = 2,
                        BorderColor = NSColor.FromRgb(68, 53, 175)
                    };
                    this.AddSubview(box);

                    var boxLabel = new NSTextField(new CGRect(box.Frame.X, box.Frame.Y + 5, box.Frame.Width, 20))
                    {
                        AutoresizingMask = NSViewResizingMask.WidthSizable,
                        Editable = false,
                        BackgroundColor = NSColor.Clear,
                        Bezeled = false,
                        DrawsBackground = false,
                        Selectable = false,
                        Alignment = NSTextAlignment.Center,
                        StringValue = "PersonalData_EditData".Translate(),
                        TextColor = NSColor.FromRgb(68,53,175)
                    };
                    this.AddSubview(boxLabel);

                    // The button uses the box frame and is added after the box and caption, so it
                    // sits on top and receives the clicks. An empty title and no border keep it
                    // invisible.
                    var boxButton = new CursorButton(box.Frame)
                    {
                        AutoresizingMask = NSViewResizingMask.WidthSizable,
                        BezelStyle = NSBezelStyle.RegularSquare,
                        Bordered = false,
                        Title = String.Empty
                    };
                    // The lambda captures this iteration's item, so each button sends its own
                    // account.
                    boxButton.Activated += (sender, e) =>
                    {
                        MailAccountClicked.Execute(item);
                    };

                    this.AddSubview(boxButton);
                    i++;
                }
            }
        }

        #region Constructors

        // Called when created from unmanaged code
        public PersonalDataStackView(IntPtr ptr)
            : base(ptr)
        {
        }

        // Called when created directly from Xib
        public override void AwakeFromNib()
        {
            base.AwakeFromNib();
            // Rebuilds with the Bounds set by the nib, because Items may have been assigned
            // earlier.
            RefreshData();

        }

        #endregion

        public override bool IsFlipped
        {
            get { return true; }
        }
    }
}
