// Plain stand-in for Xamarin.Mac's AppKit (the macOS host is not rebuilt): menus and the status
// bar. The console host prints the status items' menus and activates their items by title.
using System;
using System.Collections.Generic;
using Foundation;

namespace AppKit
{
    public class NSMenu : NSObject
    {
        readonly List<NSMenuItem> items = new List<NSMenuItem>();

        public NSMenu() { }

        public NSMenu(string title)
        {
            Title = title;
        }

        public string Title { get; set; }

        public NSMenuItem[] Items => items.ToArray();

        public nint Count => items.Count;

        public void AddItem(NSMenuItem newItem) => items.Add(newItem);
    }

    public class NSMenuItem : NSObject
    {
        public NSMenuItem() { }

        public NSMenuItem(string title)
        {
            Title = title;
        }

        public NSMenuItem(string title, EventHandler handler) : this(title)
        {
            Activated += handler;
        }

        public event EventHandler Activated;

        public string Title { get; set; }

        public nint Tag { get; set; }

        public bool Hidden { get; set; }

        /// <summary>Sends the item's action, as choosing it in the menu does.</summary>
        internal void Activate() => Activated?.Invoke(this, EventArgs.Empty);
    }

    public class NSStatusBar : NSObject
    {
        static readonly NSStatusBar systemStatusBar = new NSStatusBar();

        internal readonly List<NSStatusItem> Items = new List<NSStatusItem>();

        public static NSStatusBar SystemStatusBar => systemStatusBar;

        public NSStatusItem CreateStatusItem(nfloat length)
        {
            var item = new NSStatusItem { Length = length };
            Items.Add(item);
            return item;
        }
    }

    public class NSStatusItem : NSObject
    {
        public nfloat Length { get; set; }
        public NSImage Image { get; set; }
        public string Title { get; set; }
        public string ToolTip { get; set; }
        public bool HighlightMode { get; set; }
        public NSMenu Menu { get; set; }
    }
}
