/*
 * Shows a help screen naming the admin contact from the view model's login data, with a localized
 * title and help text and a button wired to the view model's permission-check command. Everything
 * is set up once in ViewDidLoad, after the storyboard outlets exist. The Melvalin variant swaps
 * colors and help text.
 */
using System;
using AppKit;
using Foundation;
using Solsalor.Core;
using Solsalor.Core.ViewModels;
using MvvmCross.Platform;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Mac.Views;

namespace Solsalor.Mac.Views
{
    [MvxFromStoryboard("Main")]
    public partial class HelpView : MvxViewController<HelpViewModel>
    {
        public HelpView(IntPtr handle) : base(handle) { }

        public override void ViewDidLoad()
        {
            try
            {
                base.ViewDidLoad();

                // The Melvalin variant tints both the title text and the box fill with the same
                // RGB color.
                if (App.IsMelvalinApp)
                {
                    lblTitel.TextColor = NSColor.FromRgb(106,103,255);

                    Box.FillColor = NSColor.FromRgb(106, 103, 255);
                }

                var bindingSet = this.CreateBindingSet<HelpView, HelpViewModel>();
                // Expression bindings: first name "A" and last name "B" show as "A B", and the
                // email is wrapped in parentheses.
                bindingSet.Bind(lblManager).To("LoginData.AdminFirstName + ' ' + LoginData.AdminLastName");
                bindingSet.Bind(lblEmailAdress).To("'(' + LoginData.AdminEmail + ')'");
                bindingSet.Bind(lblTitel).To("Strings[Help]");
                bindingSet.Bind(lblContactPerson).To("Strings[Help_ContactPerson]");

                if (App.IsMelvalinApp)
                {
                    bindingSet.Bind(lblHelpText).To("Strings[Help_HelpText_Melvalin]");
                }
                else
                {
                    bindingSet.Bind(lblHelpText).To("Strings[Help_HelpText]");
                    // Only the non-Melvalin variant binds the button title, so the Melvalin button
                    // keeps its storyboard title.
                    bindingSet.Bind(Btn_CheckPermissions).For(x => x.Title).To("Strings[Check_Permissions_Btn]");
                }

                bindingSet.Bind(Btn_CheckPermissions).To(vm => vm.CheckPermissionsCommand);
                // None of the bindings above take effect until Apply runs.
                bindingSet.Apply();
            }
            catch (Exception ex)
            {
                // Failures are only logged, so the view still shows, keeping whatever was set
                // before the exception.
                Mvx.Error("$HelpView Error:" + ex.Message);
            }
        }
    }
}
