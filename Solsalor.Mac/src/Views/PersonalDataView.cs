/*
 * Shows the personal-data screen with a localized title, description and button title, plus a
 * stack view listing the view model's email accounts. Clicking an account runs the view model's
 * personal-data command. All bindings are created and applied in ViewDidLoad, after the outlets
 * are connected.
 */
using System;
using AppKit;
using Foundation;
using Solsalor.Core;
using Solsalor.Core.ViewModels;
using Solsalor.Data.Mac;
using Solsalor.Mac.Controls;
using MvvmCross;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Mac.Views;

namespace Solsalor.Mac.Views
{
    [MvxFromStoryboard("Main")]
    public partial class PersonalDataView : MvxViewController<PersonalDataViewModel>
    {
        public PersonalDataView(IntPtr handle) : base(handle) { }

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

            var bindingSet = this.CreateBindingSet<PersonalDataView, PersonalDataViewModel>();
            bindingSet.Bind(lblTitel).To("Strings[PersonalData]");
            bindingSet.Bind(lblPersonalDataText).To("Strings[PersonalData_Description]");
            bindingSet.Bind(btnPersonalData).For(d => d.Title).To("Strings[PersonalData_EditData]");

            bindingSet.Bind(StackView).For(d => d.Items).To(vm => vm.EmailAccounts);
            bindingSet.Bind(StackView).For(d => d.MailAccountClicked).To(vm => vm.PersonalDataCommand);

            // Nothing here catches exceptions, so a binding failure propagates out of ViewDidLoad.
            bindingSet.Apply();

            // The Melvalin variant recolors only the title.
            if (App.IsMelvalinApp)
            {
                lblTitel.TextColor = NSColor.FromRgb(106, 103, 255);
            }
        }
    }
}
