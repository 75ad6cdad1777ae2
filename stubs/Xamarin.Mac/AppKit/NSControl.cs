// Plain stand-in for Xamarin.Mac's AppKit (the macOS host is not rebuilt): controls keep their
// values; a click from the console host raises Activated as a mouse click would.
using System;
using System.Collections.Generic;
using System.Linq;
using CoreGraphics;
using Foundation;

namespace AppKit
{
    public class NSControl : NSView
    {
        public NSControl() { }

        public NSControl(IntPtr handle) : base(handle) { }

        public NSControl(NSCoder coder) : base(coder) { }

        public NSControl(CGRect frameRect) : base(frameRect) { }

        public event EventHandler Activated;

        public virtual string StringValue { get; set; } = string.Empty;

        public bool Enabled { get; set; } = true;

        public nint Tag { get; set; }

        public NSTextAlignment Alignment { get; set; }

        public NSFont Font { get; set; }

        public NSControlSize ControlSize { get; set; }

        /// <summary>Sends the control's action, as a click or a pick does.</summary>
        public void PerformClick(NSObject sender) => OnActivated();

        protected void OnActivated() => Activated?.Invoke(this, EventArgs.Empty);
    }

    public class NSTextField : NSControl
    {
        public NSTextField() { }

        public NSTextField(IntPtr handle) : base(handle) { }

        public NSTextField(CGRect frameRect) : base(frameRect) { }

        public NSColor TextColor { get; set; }
        public NSColor BackgroundColor { get; set; }
        public bool Editable { get; set; }
        public bool Selectable { get; set; }
        public bool Bordered { get; set; }
        public bool Bezeled { get; set; }
        public bool DrawsBackground { get; set; }
        public bool AllowsEditingTextAttributes { get; set; }
        public bool AllowsDefaultTighteningForTruncation { get; set; }
    }

    public class NSButton : NSControl
    {
        public NSButton() { }

        public NSButton(IntPtr handle) : base(handle) { }

        public NSButton(CGRect frameRect) : base(frameRect) { }

        public virtual string Title { get; set; } = string.Empty;
        public NSImage Image { get; set; }
        public bool Bordered { get; set; } = true;
        public NSBezelStyle BezelStyle { get; set; }
    }

    /// <summary>A pop-up button: its items are menu items with titles and tags; a pick selects one and sends the action.</summary>
    public class NSPopUpButton : NSButton
    {
        public NSPopUpButton() { }

        public NSPopUpButton(IntPtr handle) : base(handle) { }

        public NSPopUpButton(CGRect frameRect, bool pullsDown) : base(frameRect) { }

        public NSMenu Menu { get; set; } = new NSMenu();

        public NSMenuItem[] Items() => Menu.Items;

        public nint IndexOfSelectedItem { get; private set; } = -1;

        public NSMenuItem SelectedItem => IndexOfSelectedItem >= 0 && IndexOfSelectedItem < Menu.Count ? Menu.Items[IndexOfSelectedItem] : null;

        public override string Title
        {
            get => SelectedItem?.Title ?? string.Empty;
            set { }
        }

        public nint SelectedTag
        {
            get => SelectedItem?.Tag ?? -1;
            set => SelectItemWithTag(value);
        }

        public void AddItem(string title) => Menu.AddItem(new NSMenuItem(title));

        public void SelectItem(nint index) => IndexOfSelectedItem = index;

        public bool SelectItemWithTag(nint tag)
        {
            IndexOfSelectedItem = Array.FindIndex(Menu.Items, i => i.Tag == tag);
            return IndexOfSelectedItem >= 0;
        }

        /// <summary>The user's pick: selects the item and sends the action.</summary>
        internal void Pick(nint index)
        {
            IndexOfSelectedItem = index;
            OnActivated();
        }
    }

    public class NSComboBox : NSTextField
    {
        public NSComboBox() { }

        public NSComboBox(IntPtr handle) : base(handle) { }

        public NSComboBox(CGRect frameRect) : base(frameRect) { }

        public event EventHandler SelectionChanged;

        public bool Completes { get; set; }
        public bool ButtonBordered { get; set; }
        public bool UsesDataSource { get; set; }
        public NSComboBoxDataSource DataSource { get; set; }
        public nint SelectedIndex { get; private set; } = -1;

        public nint Count => DataSource?.ItemCount(this) ?? 0;

        /// <summary>The items' texts, as the data source gives them.</summary>
        public string[] ItemTitles => Enumerable.Range(0, (int)Count).Select(i => DataSource.ObjectValueForItem(this, i)?.ToString()).ToArray();

        public void ReloadData()
        {
            if (SelectedIndex >= Count)
                SelectedIndex = -1;
            StringValue = SelectedIndex >= 0 ? ItemTitles[SelectedIndex] : string.Empty;
        }

        public void SelectItem(nint index)
        {
            SelectedIndex = index >= 0 && index < Count ? index : -1;
            StringValue = SelectedIndex >= 0 ? ItemTitles[SelectedIndex] : string.Empty;
        }

        /// <summary>The user's pick: selects the item and tells the listeners.</summary>
        internal void Pick(nint index)
        {
            SelectItem(index);
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    public abstract class NSComboBoxDataSource : NSObject
    {
        public virtual nint ItemCount(NSComboBox comboBox) => 0;
        public virtual nint IndexOfItem(NSComboBox comboBox, string value) => -1;
        public virtual NSObject ObjectValueForItem(NSComboBox comboBox, nint index) => null;
    }

    public class NSImageView : NSControl
    {
        public NSImageView() { }

        public NSImageView(IntPtr handle) : base(handle) { }

        public NSImageView(CGRect frameRect) : base(frameRect) { }

        public NSImage Image { get; set; }
    }

    public class NSProgressIndicator : NSView
    {
        public NSProgressIndicator() { }

        public NSProgressIndicator(IntPtr handle) : base(handle) { }

        public bool Animating { get; private set; }

        public void StartAnimation(NSObject sender) => Animating = true;
    }

    public class NSBox : NSView
    {
        public NSBox() { }

        public NSBox(IntPtr handle) : base(handle) { }

        public NSBox(CGRect frameRect) : base(frameRect) { }

        public string Title { get; set; }
        public NSColor FillColor { get; set; }
        public NSColor BorderColor { get; set; }
        public nfloat BorderWidth { get; set; }
        public nfloat CornerRadius { get; set; }
        public NSBoxType BoxType { get; set; }
        public NSBorderType BorderType { get; set; }
    }

    public class NSScrollView : NSView
    {
        public NSScrollView() { }

        public NSScrollView(IntPtr handle) : base(handle) { }

        public NSScrollView(CGRect frameRect) : base(frameRect) { }

        NSView documentView;

        /// <summary>The scrolled content, kept as the scroll view's one subview.</summary>
        public NSView DocumentView
        {
            get => documentView;
            set
            {
                documentView?.RemoveFromSuperview();
                documentView = value;
                if (value != null)
                    AddSubview(value);
            }
        }

        public CGSize ContentSize => Frame.Size;
    }
}
