// Plain stand-in for Xamarin.Mac's AppKit (the macOS host is not rebuilt): view controllers. The
// view loads on first use (from the storyboard scene the controller came from), then ViewDidLoad
// runs; the console host calls ViewDidAppear/ViewDidDisappear as the view enters or leaves a
// visible window.
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Foundation;

namespace AppKit
{
    public class NSViewController : NSResponder
    {
        readonly List<NSViewController> children = new List<NSViewController>();
        NSView view;
        bool loading;

        public NSViewController() { }

        public NSViewController(IntPtr handle) : base(handle) { }

        public NSViewController(NSCoder coder) : base(coder) { }

        /// <summary>The storyboard scene this controller's view loads from.</summary>
        internal NSStoryboard Storyboard { get; set; }

        internal XElement Scene { get; set; }

        public string Title { get; set; }

        public string Identifier { get; set; }

        public NSView View
        {
            get
            {
                if (view == null && !loading)
                {
                    loading = true;
                    LoadView();
                    loading = false;
                    if (view != null)
                        ViewDidLoad();
                }
                return view;
            }
            set
            {
                view = value;
                if (value != null)
                    value.ViewController = this;
            }
        }

        public NSViewController ParentViewController { get; private set; }

        public NSViewController[] ChildViewControllers => children.ToArray();

        public virtual void LoadView()
        {
            if (Scene != null)
                Storyboard.LoadViews(this, Scene);
            else
                View = new NSView();
        }

        public virtual void ViewDidLoad() { }
        public virtual void ViewWillAppear() { }
        public virtual void ViewDidAppear() { }
        public virtual void ViewWillDisappear() { }
        public virtual void ViewDidDisappear() { }

        public void AddChildViewController(NSViewController childViewController)
        {
            childViewController.RemoveFromParentViewController();
            children.Add(childViewController);
            childViewController.ParentViewController = this;
        }

        public void RemoveFromParentViewController()
        {
            ParentViewController?.children.Remove(this);
            ParentViewController = null;
        }
    }
}
