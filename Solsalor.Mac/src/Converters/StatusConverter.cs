/*
 * Maps a signature status to an image asset. Checkmark and Warning have their own images, and
 * every other enum value falls back to "Signature Info".
 */
using AppKit;
using MvvmCross.Platform.Converters;
using System;
using System.Globalization;
using Solsalor.Core.Enums;

namespace Solsalor.Mac.Converters
{ 
    public class StatusConverter : MvxValueConverter<ImageStatusEnum, NSImage>
    {
        protected override NSImage Convert(ImageStatusEnum value, Type targetType, object parameter, CultureInfo culture)
        {
            // The default value stands unless one of the two checks below matches.
            var imageName = "Signature Info";
            if (value == ImageStatusEnum.Checkmark)
            {
                imageName = "Signature Checkmark";
            }
            else if (value == ImageStatusEnum.Warning)
            {
                imageName = "Signature Warning";
            }
            return NSImage.ImageNamed(imageName);
        }
    }
}
