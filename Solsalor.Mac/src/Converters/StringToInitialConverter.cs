/*
 * Builds up to two initials from the first characters of the first two space-separated words. "red
 * fox" becomes "rf". With a double space the second word is empty, so only one initial is
 * returned.
 */
using System;
using System.Globalization;
using MvvmCross.Platform.Converters;

namespace Solsalor.Mac.Converters
{
    public class StringToInitialConverter : MvxValueConverter<String, String>
    {
        protected override String Convert(String value, Type targetType, object parameter, CultureInfo culture)
        {
            string[] split = value.Split(' ');

            string word = "";
            if (split.Length > 0 && split[0].Length > 0)
            {
                word += split[0].Substring(0, 1);
            }
            if (split.Length > 1 && split[1].Length > 0)
            {
                word += split[1].Substring(0, 1);
            }

            return word;
        }
    }
}
