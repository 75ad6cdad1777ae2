/*
 * Turns a list of mail accounts into text with one "▶ " line per address, in list order. Both a
 * null list and an empty list produce an empty string.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using I18NPortable;
using MvvmCross.Platform.Converters;
using Solsalor.Core;
using Solsalor.Core.Models;

namespace Solsalor.Mac.Converters
{
    public class MailToStringConverter : MvxValueConverter<List<MailAccount>, string>
    {
        protected override string Convert(List<MailAccount> value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return string.Empty;
            else
                return string.Join("\n", value.Select(d => "▶ " + d.EMail));
        }
    }
}
