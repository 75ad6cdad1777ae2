/*
 * Formats a DateTime using the binding parameter as the format string. A null parameter falls back
 * to the default general format.
 */
using System;
using System.Globalization;
using MvvmCross.Platform.Converters;

namespace Solsalor.Mac.Converters
{
    public class DateTimeStringConverter : MvxValueConverter<DateTime, String>
    {
        protected override String Convert(DateTime value, Type targetType, object parameter, CultureInfo culture)
        {
            return value.ToString((String)parameter);
        }
    }
}
