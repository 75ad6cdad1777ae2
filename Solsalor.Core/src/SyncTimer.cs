/*
 * Runs the periodic background sync: a System.Threading.Timer ticks, decides off the main thread
 * whether this run is a hard sync, and queues ISyncService.Sync on the main thread. A server error
 * switches the timer to a 60-second retry, and the next sync that succeeds restores the configured
 * interval. lastHardSync and hasServerError carry this state between ticks.
 */
using System;
using Solsalor.Core.Interfaces;
using MvvmCross.Platform;
using MvvmCross.Platform.Core;
using System.Threading;


namespace Solsalor.Core
{
    public class SyncTimer : MvxMainThreadDispatchingObject, ISyncTimer
    {
        private readonly ISyncService syncService;

        private System.Threading.Timer timer;

        /// <summary>
        /// Null until the first successful hard sync, and it drives both the startup and the
        /// 24-hour hard sync rules.
        /// </summary>
        private DateTime? lastHardSync;

        private bool hasServerError;

        public int IntervallInMinutes { get; set; }

        public bool IsStarted { get; set; }

        private readonly ILoginSessionManager loginSessionManager;

        private readonly IAppContext appContext;


        public SyncTimer(ISyncService syncService, IAppContext appContext, IAppSettingsManager appSettingsManager, ILoginSessionManager loginSessionManager)
        {
            this.appContext = appContext;
            this.loginSessionManager = loginSessionManager;

            var settings = appSettingsManager.GetSettings();
            this.syncService = syncService;
            IntervallInMinutes = settings.SyncTimer;
        }

        public void Start(bool isDiagnosis)
        {
            // Diagnosis mode tears down any running timer so the code below starts a fresh one.
            if (isDiagnosis)
            {
                Stop();
            }

            if (IsStarted)
            {
                return;
            }
            IsStarted = true;
            Mvx.Trace("SyncTimer starteted");
            // A due time of 0 fires the first tick immediately, and the period is minutes * 60000
            // ms, so 15 minutes gives 900000. A SyncTimer setting of 0 gives period 0, which makes
            // the timer fire only once.
            this.timer = new Timer(async state =>
            {

                Mvx.Trace("SyncTimer elasped");

                var loginData = loginSessionManager.GetLogin();

                var hardSync = false;

                if(!loginSessionManager.IsLoggedIn())
                {
                    hardSync = true;
                    Mvx.Trace("HardSync because user is not logged in");
                }
                else if (!lastHardSync.HasValue && loginData.EnableStartupHardSync)
                {
                    appContext.IsFirstSync = true;   // If users logs in, we need to start a hardsync.
                    hardSync = true;
                    Mvx.Trace("Startup HardSync elapsed");
                }
                else if (lastHardSync.HasValue)
                {
                    // For example, a last hard sync 25 hours ago with EnableDailyHardSync on gives
                    // a hard sync, while 23 hours gives a normal one.
                    if ((DateTime.Now.Subtract(lastHardSync.Value).TotalHours > 24) && loginData.EnableDailyHardSync)
                    {
                        hardSync = true;
                        Mvx.Trace("Daily HardSync elapsed");
                    }

                }

                Mvx.Trace(string.Format("Start Sync with HardSync: {0}", hardSync));
                // The callback returns right after queuing this, so the timer does not wait for
                // the sync to finish.
                InvokeOnMainThread(async () =>
                {
                    var result = await syncService.Sync(hardSync, false, false);

                    Mvx.Trace(string.Format("Done Sync with Result: {0}", result));

                    if (result == SolsalorStatusCodes.ServerError)
                    {
                        // Server Error - retry after 60 seconds, unless the timer was stopped meanwhile
                        timer?.Change(60000, 60000);
                        hasServerError = true;
                    }


                    // Unkown counts as neither success nor error, so the timer period and
                    // lastHardSync stay as they are.
                    if (result != SolsalorStatusCodes.ServerError && result != SolsalorStatusCodes.Unkown)
                    {
                        if (hardSync)
                        {
                            // only update at a hardsync
                            lastHardSync = DateTime.Now;

                            Mvx.Trace(string.Format("Set Last Hard Sync to: {0}", lastHardSync));
                        }

                        // back to the interval after the first sync that reaches the server again
                        if (hasServerError)
                        {
                            timer?.Change(IntervallInMinutes * 60 * 1000, IntervallInMinutes * 60 * 1000);
                            hasServerError = false;
                        }

                    }

                    appContext.IsFirstSync = false;
                });

            }, null, 0, (IntervallInMinutes * 60 * 1000));
        }

        public void Stop()
        {
            // Nulling the field and clearing IsStarted let a later Start build a new timer.
            this.timer?.Change(Timeout.Infinite, Timeout.Infinite);
            this.timer?.Dispose();
            this.timer = null;
            IsStarted = false;
            Mvx.Trace("SyncTimer stopped");
        }
    }
}
