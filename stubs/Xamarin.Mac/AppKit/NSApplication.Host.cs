// Plain stand-in for Xamarin.Mac's AppKit (the macOS host is not rebuilt): the application's
// start, its windows and its end. Main makes the delegate from the main storyboard (Info.plist's
// NSMainStoryboardFile, its application scene's delegate object), calls DidFinishLaunching and
// then serves the console (ConsoleHost) on the main thread until end of input.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Foundation;

namespace AppKit
{
    public partial class NSApplication : NSResponder
    {
        static readonly List<NSWindow> windows = new List<NSWindow>();
        static readonly HashSet<NSViewController> appeared = new HashSet<NSViewController>();
        static RunLoop runLoop;
        static bool appearancePending;

        public NSApplicationDelegate Delegate { get; set; }

        /// <summary>The windows shown and not yet released (closed ones too, hidden), the front one last.</summary>
        public NSWindow[] Windows => windows.ToArray();

        public static void Init() { }

        public static void Main(string[] args)
        {
            runLoop = new RunLoop();
            SynchronizationContext.SetSynchronizationContext(runLoop);
            NSMainThread.ThreadId = Environment.CurrentManagedThreadId;
            NSMainThread.Context = runLoop;

            var app = SharedApplication;
            var storyboard = NSStoryboard.FromName(NSBundle.MainBundle.InfoValue("NSMainStoryboardFile") ?? "Main", null);
            app.Delegate = storyboard.InstantiateApplicationDelegate();
            try
            {
                app.Delegate.DidFinishLaunching(new NSNotification("NSApplicationDidFinishLaunchingNotification", app));
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("error: the launch failed: " + e);
                throw;
            }
            ConsoleHost.Serve(app, runLoop);
            app.Terminate(app);
        }

        /// <summary>Ends the program: tells the delegate, then exits.</summary>
        public void Terminate(NSObject sender)
        {
            Delegate?.WillTerminate(new NSNotification("NSApplicationWillTerminateNotification", this));
            Console.Out.Flush();
            Environment.Exit(0);
        }

        internal static void BringToFront(NSWindow window)
        {
            windows.Remove(window);
            windows.Add(window);
        }

        internal static void Forget(NSWindow window) => windows.Remove(window);

        /// <summary>Something in the windows changed: the next turn of the run loop tells the view controllers whose views came into or left a visible window.</summary>
        internal static void ViewTreeChanged()
        {
            if (runLoop == null || appearancePending)
                return;
            appearancePending = true;
            runLoop.Post(_ => UpdateAppearance(), null);
        }

        static void UpdateAppearance()
        {
            appearancePending = false;
            var visible = new List<NSViewController>();
            foreach (var window in windows.Where(w => w.IsVisible && w.ContentView != null))
                Collect(window.ContentView, visible);
            foreach (var controller in appeared.Where(c => !visible.Contains(c)).ToList())
            {
                appeared.Remove(controller);
                controller.ViewWillDisappear();
                controller.ViewDidDisappear();
            }
            foreach (var controller in visible.Where(c => !appeared.Contains(c)).ToList())
            {
                appeared.Add(controller);
                controller.ViewWillAppear();
                controller.ViewDidAppear();
                if (appearancePending)
                    break;
            }
        }

        static void Collect(NSView view, List<NSViewController> controllers)
        {
            if (view.ViewController != null)
                controllers.Add(view.ViewController);
            foreach (var subview in view.Subviews)
                Collect(subview, controllers);
        }
    }
}
