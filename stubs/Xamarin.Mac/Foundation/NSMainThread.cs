// Plain stand-in for the macOS host (not rebuilt): its main thread. NSApplication.Main installs the
// run loop's context here; until then, and on the main thread itself, actions run at once.
using System;
using System.Threading;

namespace Foundation
{
    internal static class NSMainThread
    {
        internal static SynchronizationContext Context;
        internal static int ThreadId = -1;

        static bool OnMainThread => Context == null || Environment.CurrentManagedThreadId == ThreadId;

        /// <summary>Runs the action on the main thread and waits for it.</summary>
        internal static void Run(Action action)
        {
            if (OnMainThread)
                action();
            else
                Context.Send(_ => action(), null);
        }

        /// <summary>Queues the action on the main thread (at once where there is no run loop).</summary>
        internal static void Post(Action action)
        {
            if (Context == null)
                action();
            else
                Context.Post(_ => action(), null);
        }
    }
}
