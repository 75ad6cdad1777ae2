/*
 * Calls the sync service and timer from the Mvx container inside the test process, against the
 * signature server started in the constructor. Results are read from the login session, from
 * Mail's AllSignatures.plist and from the osascript log. Each test edits the server data with
 * ChangeAccount or stops the server to steer the next sync, and it watches SyncStarts and SyncEnds
 * to follow runs that it does not await.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Platform;
using Newtonsoft.Json.Linq;
using Solsalor.Core;
using Solsalor.Core.Interfaces;
using Xunit;

namespace Solsalor.Tests
{
    /// <summary>Syncs as the program runs them, against the signature server stand-in with the example data of one user.</summary>
    public class SyncTests : MailHome
    {
        /// <summary>
        /// Mail's Signatures folder created by MailSignatures for this test's home.
        /// </summary>
        readonly string mailFolder;

        public SyncTests()
        {
            Mvx.Resolve<IAppContext>().ApiUrl = StartServer();
            mailFolder = MailSignatures();
            // Mail's script lists both addresses, but Outlook's answer lists only Erika, so only
            // Erika's signature is expected in Outlook.
            Replies(MailAccounts(Erika, Info), "set email_accounts\t{\"Erika:" + Erika + "\"}");
        }

        /// <summary>
        /// Resolved again on every access, so each test gets the service registered for its own
        /// container.
        /// </summary>
        ISyncService SyncService => Mvx.Resolve<ISyncService>();

        [Fact]
        public async Task HardSyncWritesTheUsersSignaturesIntoBothClientsAndALaterAnswerRenamesAndRemoves()
        {
            // Called before Sync, as in the other test that checks Outlook's scripts.
            SyncService.GetOutlookEmail();

            Assert.Equal(SolsalorStatusCodes.Success, await SyncService.Sync(true, true));

            var sessions = Mvx.Resolve<ILoginSessionManager>();
            Assert.True(sessions.IsLoggedIn());
            var login = sessions.GetLogin();
            Assert.Equal(new[] { Erika, Info }, login.ValidMailAdresses.Select(d => d.EMail));
            Assert.Equal("Max", login.AdminFirstName);
            // LastSync must have been stamped by this run, so it lies within one minute of now.
            Assert.True(DateTime.Now - login.LastSync < TimeSpan.FromMinutes(1));
            Assert.Equal(new[] { "Firma Standard", "Erika Muster", "Info" }, Names(mailFolder));
            Assert.Contains("{name:\"Erika Muster\"", ScriptLog);
            Assert.DoesNotContain("{name:\"Info\"", ScriptLog);

            // Renames the second signature and drops the third in the server data, so the next
            // sync has to rename one signature and remove another.
            ChangeAccount(account =>
            {
                account["signatures"][1]["title"] = "Erika Muster Vertrieb";
                ((JArray)account["signatures"]).RemoveAt(2);
            });
            // Clearing the log leaves only the second sync's scripts, so the check that Firma
            // Standard is not created again in Outlook looks at that run alone.
            File.Delete(LogPath);

            Assert.Equal(SolsalorStatusCodes.Success, await SyncService.Sync());

            Assert.Equal(new[] { "Firma Standard", "Erika Muster Vertrieb" }, Names(mailFolder));
            Assert.False(File.Exists(Path.Combine(mailFolder, "s3.mailsignature")));
            // Outlook's rename is done by deleting under the old name and creating under the new
            // one.
            Assert.Contains("delete (every signature whose name is \"Erika Muster\")", ScriptLog);
            Assert.Contains("{name:\"Erika Muster Vertrieb\"", ScriptLog);
            Assert.DoesNotContain("{name:\"Firma Standard\"", ScriptLog);
        }

        [Fact]
        public async Task TimerRunsAHardSyncAtOnceWhileNobodyIsLoggedIn()
        {
            var ended = new TaskCompletionSource<bool>();
            // TrySetResult keeps the first end and ignores any later ones.
            SyncService.SyncEnds += (sender, e) => ended.TrySetResult(true);
            var timer = Mvx.Resolve<ISyncTimer>();

            timer.Start(false);
            // Waits for the first sync to end, or at most ten seconds; the login state below shows
            // which of the two happened.
            await Task.WhenAny(ended.Task, Task.Delay(10000));
            timer.Stop();

            Assert.True(Mvx.Resolve<ILoginSessionManager>().IsLoggedIn());
            Assert.Equal(new[] { "Firma Standard", "Erika Muster", "Info" }, Names(mailFolder));
        }

        [Fact]
        public async Task TimerStartsForDiagnosisBeforeItRanAndStopsWhileAFailingSyncRuns()
        {
            var ended = new TaskCompletionSource<bool>();
            var timer = Mvx.Resolve<ISyncTimer>();
            // Stops the timer as soon as a sync starts, so only one run happens.
            SyncService.SyncStarts += (sender, e) => timer.Stop();
            SyncService.SyncEnds += (sender, e) => ended.TrySetResult(true);
            // With the server gone, the sync that the timer starts has to fail.
            Server.Dispose();

            timer.Start(true);
            // Assert.Same proves that the sync ended before the ten-second delay did.
            Assert.Same(ended.Task, await Task.WhenAny(ended.Task, Task.Delay(10000)));
            // The sync's server error comes back to the stopped timer after SyncEnds.
            await Task.Delay(1000);

            Assert.False(Mvx.Resolve<ILoginSessionManager>().IsLoggedIn());
        }

        [Fact]
        public async Task LockedAccountGetsNoSignaturesAndDoesNotCountAsLoggedIn()
        {
            // Sync still reports Success for a locked account, but it writes no signatures and
            // leaves no valid login.
            ChangeAccount(account => account["islocked"] = true);

            Assert.Equal(SolsalorStatusCodes.Success, await SyncService.Sync(true));

            Assert.True(Mvx.Resolve<ILoginSessionManager>().GetLogin().Islocked);
            Assert.False(Mvx.Resolve<ILoginSessionManager>().IsLoggedIn());
            Assert.Empty(Directory.GetFiles(mailFolder, "*.mailsignature"));
            Assert.DoesNotContain("make new signature", ScriptLog);
        }

        [Fact]
        public async Task SwitchedOffClientIsLeftAlone()
        {
            // Mail sync is switched off, so Mail's folder stays empty while Outlook still gets
            // Erika's signature.
            ChangeAccount(account => account["disableapplemailsync"] = true);
            SyncService.GetOutlookEmail();

            Assert.Equal(SolsalorStatusCodes.Success, await SyncService.Sync(true));

            Assert.Empty(Directory.GetFiles(mailFolder, "*.mailsignature"));
            Assert.Contains("{name:\"Erika Muster\"", ScriptLog);
        }

        [Fact]
        public async Task SyncAnswersNoEmailServerErrorAndIsSynchingAndFramesEveryRun()
        {
            int starts = 0, ends = 0;
            var inner = SolsalorStatusCodes.Success;
            SyncService.SyncStarts += (sender, e) => starts++;
            SyncService.SyncEnds += (sender, e) => ends++;

            // No reply lines means no mail accounts, which gives NoEmail for both the hard and the
            // plain sync.
            Replies();
            Assert.Equal(SolsalorStatusCodes.NoEmail, await SyncService.Sync(true));
            Assert.Equal(SolsalorStatusCodes.NoEmail, await SyncService.Sync());

            Replies(MailAccounts(Erika));
            Server.Dispose();
            Assert.Equal(SolsalorStatusCodes.ServerError, await SyncService.Sync(true));

            // This handler starts a second sync while the outer one is running, and that second
            // call must answer IsSynching.
            SyncService.SyncStarts += async (sender, e) => inner = await SyncService.Sync(true);
            await SyncService.Sync(true);
            Assert.Equal(SolsalorStatusCodes.IsSynching, inner);
            Assert.False(SyncService.IsSyncing);
            // Two NoEmail runs, one ServerError run and the outer run give 4 starts and 4 ends;
            // the rejected nested call raises neither event.
            Assert.Equal((4, 4), (starts, ends));
        }
    }
}
