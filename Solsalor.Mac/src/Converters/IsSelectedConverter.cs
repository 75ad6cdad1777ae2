/*
 * Checks whether an integer's decimal text equals the parameter's text. For example, value 2 with
 * parameter "2" gives true.
 */
using System;
using System.Globalization;
using MvvmCross.Platform.Converters;

namespace Solsalor.Mac.Converters
{
    public class IsSelectedConverter : MvxValueConverter<int, bool>
    {
        protected override bool Convert(int value, Type targetType, object parameter, CultureInfo culture)
        {
            return value.ToString() == parameter.ToString();
        }
    }
}
