/*
 * Schedules periodic Sparkle update-information checks and starts the full check when Sparkle
 * calls back. A threading timer hops to the main thread and asks the shared SUUpdater for update
 * information. The Updater override then waits half a second and starts CheckForUpdates, on the
 * feed the updater checked, unless an update is already in progress. GetUpdater sets the shared updater's feed URL from user defaults
 * and registers this object as its delegate.
 */
using System;
using Solsalor.Core.Interfaces;
using Solsalor.Core;
using Sparkle;
using Foundation;
using System.Threading;

namespace Solsalor.Data.Mac.Native
{
    public class UpdaterService : SUUpdaterDelegate, IUpdaterService
    {
        /// <summary>
        /// Remembers the last requested disable state, so repeated calls with the same value return
        /// early.
        /// </summary>
        private bool? lastValueForDisableUpdate = null;
        private Timer timer;
        public void CheckForUpdates(bool disableUpdate, string feedUrl = null, int intervall = 60)
        {
            // On the first call HasValue is false, so setup always runs once.
            if (this.lastValueForDisableUpdate.HasValue && disableUpdate == this.lastValueForDisableUpdate)
            {
                return;
            }

            if (!disableUpdate)
            {
                // Converts minutes to milliseconds. The default of 60 gives 3,600,000 ms, used as
                // both the first delay and the period.
                int interval = 60000 * intervall;

                // Timer callbacks run on a thread-pool thread, so the Sparkle calls are marshalled
                // back to the main thread.
                this.timer = new Timer((state) => {

                    this.InvokeOnMainThread(() =>
                    {
                        var updater = GetUpdater(feedUrl);
                        updater.CheckForUpdateInformation();
                    });
                }, null, interval, interval);
                this.lastValueForDisableUpdate = disableUpdate;
            } else
            {
                if (timer != null)
                {
                    // Stops the timer from firing without disposing it.
                    timer.Change(Timeout.Infinite, Timeout.Infinite);
                }
                this.lastValueForDisableUpdate = disableUpdate;
            }
        }

        public override void Updater(SUUpdater updater, SUAppcastItem item)
        {
            // Delays by 0.5 seconds, then checks UpdateInProgress on the updater passed in before
            // starting CheckForUpdates on the shared one.
            this.Invoke(() => {

                var sparkleUpdater = GetUpdater(updater.FeedURL?.AbsoluteString);
                if (!updater.UpdateInProgress)
                {
                    sparkleUpdater.CheckForUpdates((NSObject)this);
                }

            }, 0.5);
        }

        private SUUpdater GetUpdater(string feedUrl = null)
        {
            ObjCRuntime.Class.ThrowOnInitFailure = false;

            var feedUrlNew = NSUserDefaults.StandardUserDefaults.StringForKey("SUFeedURL");

            if(App.IsMelvalinApp)
            {
                // Any stored feed other than the built-in address is replaced: by feedUrl when one
                // is given, otherwise by the built-in address. The chosen value is saved back to
                // defaults.
                if (string.IsNullOrWhiteSpace(feedUrlNew) || feedUrlNew != "https://updates-b.example/downloads/appcast.xml")
                {
                    if (feedUrl != null)
                    {
                        feedUrlNew = feedUrl;
                    }
                    else
                    {
                        feedUrlNew = "https://updates-b.example/downloads/appcast.xml";
                    }
                    NSUserDefaults.StandardUserDefaults.SetString(feedUrlNew, "SUFeedURL");
                }
            }
            else if (string.IsNullOrWhiteSpace(feedUrlNew) || feedUrlNew != "https://updates-a.example/downloads/appcast.xml")
            {
                if (feedUrl!=null) {feedUrlNew = feedUrl;}
                else {feedUrlNew = "https://updates-a.example/downloads/appcast.xml";}
				NSUserDefaults.StandardUserDefaults.SetString(feedUrlNew, "SUFeedURL");
            }
			var sparkle = SUUpdater.SharedUpdater;
			sparkle.FeedURL = new NSUrl(feedUrlNew);
			sparkle.Delegate = this;
            return sparkle;
        }
    }
}
