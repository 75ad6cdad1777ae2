// Plain stand-in for Xamarin.Mac's Foundation (the macOS host is not rebuilt): the root object's
// asynchronous hop to the main thread and the nib's wake-up call.
using System;

namespace Foundation
{
    public partial class NSObject
    {
        /// <summary>Queues the action on the main thread's run loop and returns at once.</summary>
        public void BeginInvokeOnMainThread(Action action) => NSMainThread.Post(action);

        /// <summary>Called by the storyboard loader once the object's outlets are connected.</summary>
        public virtual void AwakeFromNib() { }
    }
}

namespace Foundation
{
    public class NSThread : NSObject
    {
        /// <summary>Whether the caller runs on the main thread (before the run loop starts, every thread counts as main).</summary>
        public static bool IsMain => NSMainThread.ThreadId == -1 || Environment.CurrentManagedThreadId == NSMainThread.ThreadId;
    }
}
