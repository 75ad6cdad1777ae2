// Plain stand-in for the macOS host (not rebuilt): the main thread's run loop and the console that
// stands in for the screen, mouse and dock. After each command, once the run loop is idle, it
// prints the visible windows (each named control with its value) and the status item's menu; an
// alert first prints the windows behind it where they changed since.
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using Foundation;

namespace AppKit
{
    /// <summary>
    /// The main thread's queue. It counts the asynchronous operations (async void methods) started
    /// on it, so the console waits for them before it reads the next command.
    /// </summary>
    internal sealed class RunLoop : SynchronizationContext
    {
        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        int operations;

        public override void Post(SendOrPostCallback d, object state) => queue.Add(() => d(state));

        public override void Send(SendOrPostCallback d, object state)
        {
            if (Environment.CurrentManagedThreadId == NSMainThread.ThreadId)
            {
                d(state);
                return;
            }
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                queue.Add(() =>
                {
                    try { d(state); }
                    catch (Exception e) { error = e; }
                    finally { done.Set(); }
                });
                done.Wait();
            }
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }

        public override void OperationStarted() => Interlocked.Increment(ref operations);

        public override void OperationCompleted()
        {
            Interlocked.Decrement(ref operations);
            queue.Add(() => { });
        }

        public override SynchronizationContext CreateCopy() => this;

        /// <summary>Runs queued work until the queue has stayed empty for a moment with no operation running, or the time is up.</summary>
        public void RunUntilIdle(TimeSpan limit)
        {
            var end = DateTime.UtcNow + limit;
            while (true)
            {
                if (queue.TryTake(out var action, 100))
                {
                    try { action(); }
                    catch (Exception e) { Console.Error.WriteLine("error: " + e); }
                }
                else if (Volatile.Read(ref operations) <= 0 || DateTime.UtcNow > end)
                {
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Reads one command a line: click NAME, pick NAME ITEM, menu TITLE, reopen, close WINDOW, quit.
    /// A control is named by its outlet; one that a view made in code by its position under a named
    /// one (NAME/2/0).
    /// </summary>
    internal static class ConsoleHost
    {
        static readonly TimeSpan idleLimit = TimeSpan.FromSeconds(30);

        public static void Serve(NSApplication app, RunLoop loop)
        {
            while (true)
            {
                loop.RunUntilIdle(idleLimit);
                Print(app);
                Console.Write("> ");
                Console.Out.Flush();
                var line = Console.ReadLine();
                if (line == null)
                    return;
                if (Console.IsInputRedirected)
                    Console.WriteLine(line);
                try { Run(app, line.Trim()); }
                catch (Exception e) { Console.Error.WriteLine("error: " + e); }
            }
        }

        static void Run(NSApplication app, string line)
        {
            var parts = line.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            var command = parts.Length > 0 ? parts[0] : string.Empty;
            var rest = parts.Length > 1 ? parts[1].Trim() : string.Empty;
            switch (command)
            {
                case "":
                    return;
                case "click":
                    if (Find(app, rest) is NSControl control && control.Enabled)
                        control.PerformClick(null);
                    else
                        Console.WriteLine("no enabled control " + rest + " is visible");
                    return;
                case "pick":
                    Pick(app, rest);
                    return;
                case "menu":
                    var item = NSStatusBar.SystemStatusBar.Items.Where(s => s.Menu != null)
                        .SelectMany(s => s.Menu.Items).FirstOrDefault(i => i.Title == rest);
                    if (item != null)
                        item.Activate();
                    else
                        Console.WriteLine("no menu item " + rest);
                    return;
                case "reopen":
                    app.Delegate?.ApplicationShouldHandleReopen(app, app.Windows.Any(w => w.IsVisible));
                    return;
                case "close":
                    var window = app.Windows.LastOrDefault(w => w.IsVisible && (w.Identifier == rest || ControllerName(w) == rest));
                    if (window != null)
                        window.PerformClose(null);
                    else
                        Console.WriteLine("no window " + rest + " is visible");
                    return;
                case "quit":
                    app.Terminate(app);
                    return;
                default:
                    Console.WriteLine("commands: click NAME | pick NAME ITEM | menu TITLE | reopen | close WINDOW | quit");
                    return;
            }
        }

        /// <summary>Picks an item, by its title or its number from 0, in a pop-up button or a combo box.</summary>
        static void Pick(NSApplication app, string rest)
        {
            var parts = rest.Split(new[] { ' ' }, 2);
            var view = Find(app, parts[0]);
            var wanted = parts.Length > 1 ? parts[1].Trim() : string.Empty;
            string[] titles = view is NSPopUpButton popUp ? popUp.Items().Select(i => i.Title).ToArray()
                : view is NSComboBox comboBox ? comboBox.ItemTitles : null;
            if (titles == null)
            {
                Console.WriteLine("no pop-up or combo box " + parts[0] + " is visible");
                return;
            }
            var index = Array.IndexOf(titles, wanted);
            if (index < 0 && (!int.TryParse(wanted, out index) || index < 0 || index >= titles.Length))
            {
                Console.WriteLine("no item " + wanted + " in " + parts[0]);
                return;
            }
            if (view is NSPopUpButton button)
                button.Pick(index);
            else
                ((NSComboBox)view).Pick(index);
        }

        /// <summary>The visible view of that name or path, searched from the front window.</summary>
        static NSView Find(NSApplication app, string name)
        {
            foreach (var window in app.Windows.Where(w => w.IsVisible && w.ContentView != null).Reverse())
            {
                var found = Walk(window.ContentView, ControllerName(window)).FirstOrDefault(v => v.Name == name).View;
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>The view and the shown views under it, each with its outlet name or its path; a hidden view's subviews are left out.</summary>
        static System.Collections.Generic.IEnumerable<(string Name, NSView View)> Walk(NSView view, string path)
        {
            var name = view.OutletName ?? path;
            yield return (name, view);
            if (view.Hidden)
                yield break;
            var subviews = view.Subviews;
            for (int i = 0; i < subviews.Length; i++)
                foreach (var inner in Walk(subviews[i], name + "/" + i))
                    yield return inner;
        }

        static string ControllerName(NSWindow window)
        {
            var type = window.ContentViewController?.GetType();
            return type == null ? window.Identifier : type.GetCustomAttribute<RegisterAttribute>()?.Name ?? type.Name;
        }

        static string shownWindows;

        static void Print(NSApplication app)
        {
            Console.Write(shownWindows = Windows(app));
            foreach (var status in NSStatusBar.SystemStatusBar.Items.Where(s => s.Menu != null))
                Console.WriteLine("status menu: " + string.Join(" | ", status.Menu.Items.Select(i => i.Title)));
        }

        /// <summary>Before an alert: the windows behind it, where they changed since the console last showed them.</summary>
        internal static void PrintChangedWindows()
        {
            var windows = Windows(NSApplication.SharedApplication);
            if (shownWindows != null && windows != shownWindows)
                Console.Write(shownWindows = windows);
        }

        static string Windows(NSApplication app)
        {
            var text = new System.Text.StringBuilder();
            foreach (var window in app.Windows.Where(w => w.IsVisible))
            {
                text.AppendLine($"window {ControllerName(window)}" + (window.Title.Length > 0 ? $" \"{Quote(window.Title)}\"" : string.Empty));
                if (window.ContentView == null)
                    continue;
                foreach (var (name, view) in Walk(window.ContentView, ControllerName(window)))
                {
                    var value = Describe(view);
                    if (value != null || view.OutletName != null)
                        text.AppendLine($"  {name}: {value ?? "view"}{Flags(view)}");
                }
            }
            return text.ToString();
        }

        static string Describe(NSView view)
        {
            switch (view)
            {
                case NSPopUpButton popUp:
                    return "pop-up " + string.Join(" | ", popUp.Items().Select(i => i == popUp.SelectedItem ? "[" + i.Title + "]" : i.Title));
                case NSComboBox comboBox:
                    return $"combo box \"{comboBox.StringValue}\" of " + string.Join(" | ", comboBox.ItemTitles);
                case NSButton button:
                    return $"button \"{Quote(button.Title)}\"";
                case NSTextField field:
                    return $"text \"{Quote(field.StringValue)}\"";
                case NSImageView imageView:
                    return "image " + (imageView.Image?.Name ?? "none");
                case NSProgressIndicator progress:
                    return progress.Animating ? "progress running" : "progress";
                default:
                    return null;
            }
        }

        static string Flags(NSView view)
        {
            var flags = string.Empty;
            if (view.Hidden)
                flags += " hidden";
            if (view is NSControl control && !control.Enabled)
                flags += " disabled";
            if (view.GetType().GetProperty("Selected")?.GetValue(view) is bool selected && selected)
                flags += " selected";
            if (!string.IsNullOrEmpty(view.ToolTip))
                flags += $" tooltip \"{Quote(view.ToolTip)}\"";
            return flags;
        }

        static string Quote(string text) => (text ?? string.Empty).Replace("\r", "").Replace("\n", "\\n").Replace("\"", "\\\"");
    }
}
