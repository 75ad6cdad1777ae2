/*
 * Turns a list of signatures into text with one "▶ " line per title, in list order. Both a null
 * list and an empty list produce an empty string.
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
    public class SignaturesToStringConverter : MvxValueConverter<List<Signature>, string>
    {
        protected override string Convert(List<Signature> value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return string.Empty;
            else
                return string.Join("\n", value.Select(d => "▶ " + d.Title));
        }
    }
}
