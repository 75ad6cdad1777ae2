/*
 * Chooses the connection status icon from a boolean. Only the connected image depends on the
 * build: Melvalin uses its own asset, while the disconnected image is the same in both builds.
 */
using System;
using System.Globalization;
using AppKit;
using MvvmCross.Platform.Converters;
using Solsalor.Core;

namespace Solsalor.Mac.Converters
{
    public class BoolToImageConverter : MvxValueConverter<bool, NSImage>
    {
        protected override NSImage Convert(bool boolValue, Type targetType, object parameter, CultureInfo culture)
        {
            if (App.IsMelvalinApp)
            {
                var imageName = boolValue ? "Connected Icon Melvalin" : "Not Connected Icon";
                return NSImage.ImageNamed(imageName);
            }
            else
            {
                var imageName = boolValue ? "Connected Icon" : "Not Connected Icon";
                return NSImage.ImageNamed(imageName);
            }
        }
    }
}
