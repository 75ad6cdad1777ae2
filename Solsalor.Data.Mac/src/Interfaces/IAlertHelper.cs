/*
 * Contract for showing an alert with caller-chosen button labels and returning an int.
 */
using System.Collections.Generic;

namespace Solsalor.Data.Mac.Interfaces
{
    public interface IAlertHelper
    {
        int ShowAlert(string text, List<string> buttons, string informativeText = null, int timer = 0);
    }
}
