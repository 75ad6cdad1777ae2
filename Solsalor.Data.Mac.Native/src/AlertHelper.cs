/*
 * Shows a modal informational alert with the given buttons after bringing the app to the front,
 * and returns the raw modal response as an int. When timerIndex is positive, a one-shot timer aborts
 * the alert's modal loop on the main thread after that many seconds, if the alert is still open.
 */
using System.Collections.Generic;
using AppKit;
using Foundation;
using Solsalor.Data.Mac.Interfaces;
using System.Threading;

namespace Solsalor.Data.Mac.Native
{
    public class AlertHelper : NSObject, IAlertHelper
    {
        public int ShowAlert(string text, List<string> buttons, string informativeText = null, int timerIndex = 0)
        {
            if (!NSApplication.SharedApplication.Active)
            {
                NSApplication.SharedApplication.ActivateIgnoringOtherApps(true);
            }

            var alert = new NSAlert();
            // timerIndex counts seconds. For example, 5 schedules the close after 5000 ms, and a
            // period of -1 makes the timer fire only once.
            if (timerIndex > 0)
            {
                new Timer((state) => {
                    this.InvokeOnMainThread(() =>
                    {
                        if (alert != null && alert.Window != null && NSApplication.SharedApplication.ModalWindow == alert.Window)
                        {
                            NSApplication.SharedApplication.AbortModal();

                            // Re-activates the app after closing the alert, in case it lost focus
                            // while the alert was open.
                            if(!NSApplication.SharedApplication.Active)
                            {
                                NSApplication.SharedApplication.ActivateIgnoringOtherApps(true);
                            }
                        }
                    });
                    }, this, timerIndex*1000, -1);
            }
            alert.MessageText = text;


             
            if (informativeText != null)
            {
                alert.InformativeText = informativeText;
            }
            alert.AlertStyle = NSAlertStyle.Informational;
           
            if (buttons != null && buttons.Count > 0)
            {
				foreach (var buttontext in buttons)
                {
					alert.AddButton(buttontext);
                }
            }
            // Blocks until a button is pressed or the modal loop is aborted. By AppKit convention the
            // first added button returns 1000 and the second 1001, and with no buttons NSAlert
            // supplies its own OK button.
            return (int)alert.RunModal();
        }
    }
}
