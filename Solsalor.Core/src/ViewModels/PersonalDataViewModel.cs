/*
 * Lists the valid mail accounts from the stored login and opens a data-completion web page for a
 * chosen account. Start loads the login and its account list. PersonalDataCommand builds a URL
 * from AppContext.BaseUrl and the account's ActivationCode and Id, then passes it to
 * IHelperService.OpenApp. Exceptions are logged and not rethrown.
 */
using System;
using System.Collections.Generic;
using Solsalor.Core.Interfaces;
using Solsalor.Core.Models;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;

namespace Solsalor.Core.ViewModels
{
    public class PersonalDataViewModel : BaseViewModel
    {
        private readonly IAppContext appContext;
        /// <summary>
        /// Set in Start; EmailAdress reads AdminEmail from it, so that property depends on Start
        /// having run first.
        /// </summary>
        Login login;
        private readonly ILoginSessionManager logginSessionManager;
        List<MailAccount> emailAccounts;
        private readonly IHelperService startAppService;

        public string EmailAdress
        {
            get { return login.AdminEmail; }
        }

        public List<MailAccount> EmailAccounts
        {
            get { return emailAccounts; }
            set
            {
                // Assigning the same list again skips the change notification.
                if (Equals(emailAccounts, value))
                    return;
                emailAccounts = value;
                RaisePropertyChanged(() => EmailAccounts);
            }
        }


        MvxCommand<MailAccount> _personalDataCommand;
        public IMvxCommand<MailAccount> PersonalDataCommand
        {
            get
            {
                return _personalDataCommand ?? (_personalDataCommand = new MvxCommand<MailAccount>((mailAccount) =>
                {
                    OpenWebseite(mailAccount);
                }));
            }
        }

        public PersonalDataViewModel(IAppContext appContext,ILoginSessionManager logginSessionManager, IHelperService startAppService)
        {
            this.startAppService = startAppService;
           this.logginSessionManager = logginSessionManager;
            this.appContext = appContext;
        }

        public override void Start()
        {
            base.Start();

            // Start expects GetLogin to return a login, because ValidMailAdresses is read from it
            // directly.
            login = logginSessionManager.GetLogin();
            EmailAccounts = login.ValidMailAdresses;
        }


        void OpenWebseite(MailAccount mailAccount)
        {
            try
            {
                // A null account from the command does nothing.
                if (mailAccount != null)
                {
                    var profileData = mailAccount;
                    if (profileData != null)
                    {
                        var AktivationCode = profileData.ActivationCode;
                        var BaseUrl = appContext.BaseUrl;
                        var EmployeeID = profileData.Id;

                        // Values are joined without escaping: base B, code A1 and id 7 give
                        // B#/datacompletion/employee?ac=A1&eid=7.
                        var LinkURL = BaseUrl + "#/datacompletion/employee?ac=" + AktivationCode + "&eid=" + EmployeeID;
                        startAppService.OpenApp(LinkURL);
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the exception message is logged; the failure is not reported to the view.
                Mvx.Error("found error in function btnSync_Click(for hifle)----- " + ex.Message);
            }

        }

    }
}
