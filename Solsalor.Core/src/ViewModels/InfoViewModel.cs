/*
 * Builds the text for the info screen, choosing between two fixed blocks by App.IsMelvalinApp and
 * appending the app version from IAppContext.
 */
using Solsalor.Core.Interfaces;
using I18NPortable;
using System;

namespace Solsalor.Core.ViewModels
{
    public class InfoViewModel : BaseViewModel
    {
        private readonly IAppContext context;
        private string title;
        private string info;

        public InfoViewModel(IAppContext context)
        {
            this.context = context;
            // Title is a fixed literal and is not translated, so it does not change with the
            // language.
            Title = "Info";

            // Rebuilding on any I18N property change keeps the translated lines in step with the
            // current language.
            I18NPortable.I18N.Current.PropertyChanged += (sender, e) =>
            {
                SetInfo(context);
            };

            SetInfo(context);
        }

        private void SetInfo(IAppContext context)
        {
            if (App.IsMelvalinApp)
            {
                // This branch has no translated parts, so a language change produces the same
                // text.
                Info = "Example Partner \n1 Sample Court Road,\nSampletown, AB1 2CD.\nEngland\n\n(C) 2022 Example Partner - All rights reserved" + "\n\nv " + context.Version;
            }
            else
            {
                // The placeholders are {0} the translated product line, {1} the current year, {2}
                // the translated rights line and {3} context.Version.
                Info = string.Format(
                 "{0}\n\nExample Vendor GmbH\nc/o Sample Office\nSample Street 1\n12345 Sampletown\nGermany\nsupport@vendor.example\n\n\n{1} EXAMPLE VENDOR GmbH - {2}\n\nv {3}",
                 "Info_SolsalorIsAProduct".Translate(),
                 DateTime.Now.Year,
                 "All_rights_served".Translate(),
                 context.Version);
            }
        }

        public string Title
        {
            get { return title; }
            set
            {
                // Ordinal comparison means only an exact character change raises PropertyChanged.
                if (string.Equals(title, value, StringComparison.Ordinal))
                {
                    return;
                }
                title = value;
                RaisePropertyChanged(() => Title);
            }
        }

        public string Info
        {
            get { return info; }
            set
            {
                if (string.Equals(info, value, StringComparison.Ordinal))
                {
                    return;
                }
                info = value;
                RaisePropertyChanged(() => Info);
            }
        }
    }
}
