// Stand-in for MvvmCross 5's Mac platform (not served by the registry): the setup that joins the
// container, trace, application, views and value converters, the application delegate's base and
// the main-thread dispatcher, with only the members this repository calls.
using System;
using System.Linq;
using System.Reflection;
using AppKit;
using Foundation;
using MvvmCross.Binding;
using MvvmCross.Core.Navigation;
using MvvmCross.Core.ViewModels;
using MvvmCross.Core.Views;
using MvvmCross.Mac.Views;
using MvvmCross.Mac.Views.Presenters;
using MvvmCross.Platform;
using MvvmCross.Platform.Core;
using MvvmCross.Platform.Platform;

namespace MvvmCross.Mac.Platform
{
    public class MvxApplicationDelegate : NSApplicationDelegate
    {
    }

    public abstract class MvxMacSetup
    {
        protected MvxMacSetup(MvxApplicationDelegate applicationDelegate, IMvxMacViewPresenter presenter)
        {
            ApplicationDelegate = applicationDelegate;
            Presenter = presenter;
        }

        protected MvxApplicationDelegate ApplicationDelegate { get; }

        protected IMvxMacViewPresenter Presenter { get; }

        /// <summary>Runs the start in its order: the container, the trace, the application and its Initialize, the bootstrap actions.</summary>
        public virtual void Initialize()
        {
            InitializeIoC();
            var trace = CreateDebugTrace();
            if (trace != null)
                Mvx.RegisterSingleton<IMvxTrace>(trace);
            var app = CreateApp();
            Mvx.RegisterSingleton<IMvxApplication>(app);
            app.Initialize();
            PerformBootstrapActions();
        }

        /// <summary>Starts an empty container with the main-thread dispatcher, the presenter, the view dispatcher, the navigation service, and the views and value converters of the view assemblies.</summary>
        protected virtual void InitializeIoC()
        {
            Mvx.ClearAll();
            var mainThread = new MvxMacUIThreadDispatcher();
            Mvx.RegisterSingleton<IMvxMainThreadDispatcher>(mainThread);
            Mvx.RegisterSingleton<IMvxMacViewPresenter>(Presenter);
            Mvx.RegisterSingleton<IMvxViewPresenter>(Presenter);
            Mvx.RegisterSingleton<IMvxViewDispatcher>(new MvxViewDispatcher(Presenter, mainThread));
            Mvx.RegisterSingleton<IMvxNavigationService>(new MvxNavigationService());

            var views = new MvxViewsContainer();
            foreach (var assembly in GetViewAssemblies())
            {
                views.AddAll(assembly);
                MvxValueConverterRegistry.AddAll(assembly);
            }
            Mvx.RegisterSingleton<IMvxViewsContainer>(views);
        }

        protected virtual IMvxTrace CreateDebugTrace() => null;

        protected abstract IMvxApplication CreateApp();

        protected virtual void PerformBootstrapActions() { }

        /// <summary>The assemblies that hold the views and value converters: the setup's own.</summary>
        protected virtual Assembly[] GetViewAssemblies() => new[] { GetType().Assembly };
    }

    /// <summary>Runs actions on the main thread: at once there, else queued on its run loop.</summary>
    public class MvxMacUIThreadDispatcher : IMvxMainThreadDispatcher
    {
        public bool RequestMainThreadAction(Action action, bool maskExceptions = true)
        {
            Action run = () =>
            {
                if (!maskExceptions)
                {
                    action();
                    return;
                }
                try { action(); }
                catch (Exception e) { Mvx.Error("Exception masked in main thread action: " + e); }
            };
            if (NSThread.IsMain)
                run();
            else
                NSApplication.SharedApplication.BeginInvokeOnMainThread(run);
            return true;
        }
    }
}

namespace MvvmCross.Platform.Mac.Views
{
    /// <summary>The plain view controller base under MvvmCross's views.</summary>
    public class MvxEventSourceViewController : NSViewController
    {
        public MvxEventSourceViewController() { }

        public MvxEventSourceViewController(IntPtr handle) : base(handle) { }
    }
}
