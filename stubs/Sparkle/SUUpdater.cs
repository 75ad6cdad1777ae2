// Plain stand-in for the Sparkle update framework (not rebuilt): the shared updater prints each
// check with its feed URL and reaches no update server, so it finds no update and never calls its
// delegate.
using System;
using Foundation;

namespace Sparkle
{
    public class SUUpdater : NSObject
    {
        public static SUUpdater SharedUpdater { get; } = new SUUpdater();

        public NSUrl FeedURL { get; set; }

        public SUUpdaterDelegate Delegate { get; set; }

        public bool UpdateInProgress { get; private set; }

        /// <summary>The silent check, whose find would go to the delegate.</summary>
        public void CheckForUpdateInformation()
        {
            Console.WriteLine("Sparkle: checking for update information at " + FeedURL);
        }

        /// <summary>The check the user asked for.</summary>
        public void CheckForUpdates(NSObject sender)
        {
            Console.WriteLine("Sparkle: checking for updates at " + FeedURL);
        }
    }

    /// <summary>Told by the updater when a check finds a valid update.</summary>
    public class SUUpdaterDelegate : NSObject
    {
        public virtual void Updater(SUUpdater updater, SUAppcastItem item)
        {
        }
    }

    /// <summary>One update from the feed.</summary>
    public class SUAppcastItem : NSObject
    {
    }
}
