/*
 * Thin wrappers over NSWorkspace: one opens a URL with its default handler and the other reports
 * whether an app with a given bundle identifier is running.
 */
using Solsalor.Core.Interfaces;
using AppKit;
using Foundation;
using System.Linq;

namespace Solsalor.Data.Mac.Native
{
    public class HelperService : IHelperService
    {
        public HelperService()
        {

        }
        public bool OpenApp(string url)
        {
            return NSWorkspace.SharedWorkspace.OpenUrl(new NSUrl(url));
        }
        public bool IsRunning(string bundleIdentifier)
        {
            // The match is exact string equality, and any running instance counts.
            var isRunning = NSWorkspace.SharedWorkspace.RunningApplications.FirstOrDefault(
                                d => d.BundleIdentifier == bundleIdentifier);
            return isRunning != null;
        }
    }

}
