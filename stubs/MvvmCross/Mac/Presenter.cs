// Stand-in for MvvmCross 5's Mac presenter (not served by the registry): shows a view model's view
// in a window as its presentation attribute says, and closes the window of a closed view model,
// with only the members this repository calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using AppKit;
using CoreGraphics;
using Foundation;
using MvvmCross.Core.ViewModels;
using MvvmCross.Core.Views;
using MvvmCross.Mac.Views.Presenters.Attributes;
using MvvmCross.Platform;

namespace MvvmCross.Core.Views
{
    public abstract class MvxBasePresentationAttribute : Attribute
    {
    }

    /// <summary>A view that chooses its presentation itself; null means the default.</summary>
    public interface IMvxOverridePresentationAttribute
    {
        MvxBasePresentationAttribute PresentationAttribute();
    }
}

namespace MvvmCross.Mac.Views.Presenters.Attributes
{
    /// <summary>Shows the view as the content of its own window.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class MvxWindowPresentationAttribute : MvxBasePresentationAttribute
    {
        public static double DefaultWidth = 800;
        public static double DefaultHeight = 600;

        public MvxWindowPresentationAttribute() { }

        public MvxWindowPresentationAttribute(string windowControllerName, string storyboardId)
        {
            WindowControllerName = windowControllerName;
            StoryboardId = storyboardId;
        }

        public string WindowControllerName { get; set; }
        public string StoryboardId { get; set; }
        public string Identifier { get; set; }
        public double PositionX { get; set; } = 200;
        public double PositionY { get; set; } = 200;
        public double Width { get; set; } = DefaultWidth;
        public double Height { get; set; } = DefaultHeight;
        public NSWindowStyle WindowStyle { get; set; } = NSWindowStyle.Titled | NSWindowStyle.Closable | NSWindowStyle.Miniaturizable | NSWindowStyle.Resizable;
    }
}

namespace MvvmCross.Mac.Views.Presenters
{
    public interface IMvxMacViewPresenter : IMvxViewPresenter
    {
    }

    public class MvxMacViewPresenter : IMvxMacViewPresenter
    {
        public MvxMacViewPresenter(NSApplicationDelegate applicationDelegate)
        {
            ApplicationDelegate = applicationDelegate;
        }

        protected NSApplicationDelegate ApplicationDelegate { get; }

        /// <summary>The windows this presenter opened and has not closed (a window the user closes stays here, to be shown again).</summary>
        public List<NSWindow> Windows { get; } = new List<NSWindow>();

        public virtual void Show(MvxViewModelRequest request)
        {
            var viewController = CreateViewControllerFor(request);
            var attribute = GetPresentationAttribute(viewController);
            if (attribute is MvxWindowPresentationAttribute windowAttribute)
                ShowWindowViewController(viewController, windowAttribute, request);
            else
                throw new NotSupportedException("No presentation for " + attribute.GetType().Name);
        }

        /// <summary>Makes the view of the request's view model (from its storyboard where it names one) and gives it the request, from which it loads the view model.</summary>
        protected virtual NSViewController CreateViewControllerFor(MvxViewModelRequest request)
        {
            var viewType = Mvx.Resolve<IMvxViewsContainer>().GetViewType(request.ViewModelType);
            var storyboard = viewType.GetCustomAttribute<MvxFromStoryboardAttribute>();
            var viewController = storyboard == null
                ? (NSViewController)Activator.CreateInstance(viewType)
                : (NSViewController)NSStoryboard.FromName(storyboard.StoryboardName ?? "Main", null)
                    .InstantiateControllerWithIdentifier(viewType.GetCustomAttribute<RegisterAttribute>()?.Name ?? viewType.Name);
            if (viewController is IMvxMacView view)
                view.Request = request;
            return viewController;
        }

        protected virtual MvxBasePresentationAttribute GetPresentationAttribute(NSViewController viewController)
            => (viewController as IMvxOverridePresentationAttribute)?.PresentationAttribute()
                ?? viewController.GetType().GetCustomAttribute<MvxBasePresentationAttribute>()
                ?? new MvxWindowPresentationAttribute();

        /// <summary>Opens a new window as the attribute says, with the view controller as its content.</summary>
        protected virtual void ShowWindowViewController(NSViewController viewController, MvxWindowPresentationAttribute attribute, MvxViewModelRequest request)
        {
            var frame = new CGRect((nfloat)attribute.PositionX, (nfloat)attribute.PositionY, (nfloat)attribute.Width, (nfloat)attribute.Height);
            var window = new NSWindow(frame, attribute.WindowStyle, NSBackingStore.Buffered, false)
            {
                Identifier = attribute.Identifier
            };
            window.ContentViewController = viewController;
            Windows.Add(window);
            window.MakeKeyAndOrderFront(null);
        }

        public virtual void ChangePresentation(MvxPresentationHint hint)
        {
            if (hint is MvxClosePresentationHint close)
                Close(close.ViewModelToClose);
        }

        /// <summary>Closes the window that shows the view model, and releases it.</summary>
        public virtual void Close(IMvxViewModel toClose)
        {
            var window = Windows.FirstOrDefault(w => (w.ContentViewController as IMvxMacView)?.ViewModel == toClose);
            if (window == null)
                return;
            Windows.Remove(window);
            window.Close();
            window.Dispose();
        }
    }
}
