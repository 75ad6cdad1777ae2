// Plain stand-in for Plugin.DeviceInfo (the Mac's device information is not rebuilt): this
// machine's system version, in the form "Version X.Y.Z (...)" that macOS reports.
using System;
using System.Runtime.InteropServices;

namespace Plugin.DeviceInfo
{
    public class CrossDeviceInfo
    {
        static readonly CrossDeviceInfo current = new CrossDeviceInfo();

        public static CrossDeviceInfo Current => current;

        public string Version => "Version " + Environment.OSVersion.Version + " (" + RuntimeInformation.OSDescription + ")";
    }
}
