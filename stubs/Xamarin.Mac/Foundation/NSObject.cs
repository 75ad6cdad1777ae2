// Plain stand-in for Xamarin.Mac's Foundation (the macOS host is not rebuilt): the root object.
using System;

namespace Foundation
{
    public partial class NSObject : IDisposable
    {
        public NSObject() { }

        public NSObject(IntPtr handle) { }

        public virtual void Dispose() { }
    }
}
