// Plain stand-in for Xamarin.Mac's Foundation (the macOS host is not rebuilt): the root object's
// hops to the main thread, now and after a delay.
using System;
using System.Threading.Tasks;

namespace Foundation
{
    public partial class NSObject
    {
        /// <summary>Runs the action on the main thread and waits for it.</summary>
        public void InvokeOnMainThread(Action action) => NSMainThread.Run(action);

        /// <summary>Queues the action on the main thread after the given number of seconds.</summary>
        public void Invoke(Action action, double delay)
        {
            Task.Delay(TimeSpan.FromSeconds(delay)).ContinueWith(_ => NSMainThread.Post(action));
        }
    }
}
