// Stand-in for MvvmCross 5's Mac views (not served by the registry): view controllers bound to their
// view model, the storyboard they come from, the lookup of a view model's view, and the bindable
// view, with only the members this repository calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using AppKit;
using CoreGraphics;
using Foundation;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform.Mac.Views;

namespace MvvmCross.Mac.Views
{
    public interface IMvxMacView
    {
        IMvxViewModel ViewModel { get; set; }
        MvxViewModelRequest Request { get; set; }
    }

    /// <summary>Names the storyboard whose scene (by the class's Register name) holds the view.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class MvxFromStoryboardAttribute : Attribute
    {
        public MvxFromStoryboardAttribute(string storyboardName = null)
        {
            StoryboardName = storyboardName;
        }

        public string StoryboardName { get; set; }
    }

    public class MvxViewController : MvxEventSourceViewController, IMvxMacView, IMvxBindingContextOwner
    {
        public MvxViewController() { }

        public MvxViewController(IntPtr handle) : base(handle) { }

        public IMvxBindingContext BindingContext { get; set; } = new MvxBindingContext();

        /// <summary>The view model, which is also the binding context's data.</summary>
        public IMvxViewModel ViewModel
        {
            get => BindingContext.DataContext as IMvxViewModel;
            set => BindingContext.DataContext = value;
        }

        /// <summary>The view loads its view model from the request when it loads itself.</summary>
        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
            if (ViewModel == null && Request != null)
                ViewModel = Request.ViewModelInstance ?? MvxViewModelLoader.Load(Request.ViewModelType);
        }

        public MvxViewModelRequest Request { get; set; }
    }

    public class MvxViewController<TViewModel> : MvxViewController where TViewModel : class, IMvxViewModel
    {
        public MvxViewController() { }

        public MvxViewController(IntPtr handle) : base(handle) { }

        public new TViewModel ViewModel
        {
            get => (TViewModel)base.ViewModel;
            set => base.ViewModel = value;
        }
    }

    public interface IMvxViewsContainer
    {
        Type GetViewType(Type viewModelType);
    }

    /// <summary>Knows each view model's view: the MvxViewController&lt;T&gt; classes of the view assemblies.</summary>
    public class MvxViewsContainer : IMvxViewsContainer
    {
        readonly Dictionary<Type, Type> views = new Dictionary<Type, Type>();

        public void AddAll(Assembly assembly)
        {
            foreach (var type in assembly.GetTypes().Where(t => t.IsClass && !t.IsAbstract))
            {
                for (var baseType = type.BaseType; baseType != null; baseType = baseType.BaseType)
                {
                    if (baseType.IsGenericType && baseType.GetGenericTypeDefinition() == typeof(MvxViewController<>))
                    {
                        if (!views.ContainsKey(baseType.GetGenericArguments()[0]))
                            views[baseType.GetGenericArguments()[0]] = type;
                        break;
                    }
                }
            }
        }

        public Type GetViewType(Type viewModelType)
            => views.TryGetValue(viewModelType, out var view) ? view : throw new KeyNotFoundException("No view for " + viewModelType.Name);
    }
}

namespace MvvmCross.Binding.Mac.Views
{
    /// <summary>A view with its own binding context: its DataContext is what its bindings read.</summary>
    public class MvxView : NSView, IMvxBindingContextOwner
    {
        public MvxView() { }

        public MvxView(IntPtr handle) : base(handle) { }

        public MvxView(NSCoder coder) : base(coder) { }

        public MvxView(CGRect frame) : base(frame) { }

        public IMvxBindingContext BindingContext { get; set; } = new MvxBindingContext();

        public object DataContext
        {
            get => BindingContext.DataContext;
            set => BindingContext.DataContext = value;
        }
    }
}
