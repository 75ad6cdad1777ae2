// Plain stand-in for Xamarin.Mac's Foundation (the macOS host is not rebuilt): notifications, the
// process's information, archived objects and strings.
using System;

namespace Foundation
{
    public class NSNotification : NSObject
    {
        public NSNotification(string name, NSObject obj = null)
        {
            Name = name;
            Object = obj;
        }

        public string Name { get; }
        public NSObject Object { get; }
    }

    public class NSProcessInfo : NSObject
    {
        static readonly NSProcessInfo processInfo = new NSProcessInfo();

        public static NSProcessInfo ProcessInfo => processInfo;

        /// <summary>The process's arguments, the program's path first.</summary>
        public string[] Arguments => Environment.GetCommandLineArgs();
    }

    public class NSCoder : NSObject
    {
    }

    public class NSString : NSObject
    {
        readonly string value;

        public NSString(string value)
        {
            this.value = value;
        }

        public override string ToString() => value;

        public static implicit operator string(NSString value) => value?.value;
    }
}
