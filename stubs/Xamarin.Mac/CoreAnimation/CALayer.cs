// Plain stand-in for Xamarin.Mac's CoreAnimation (the macOS host is not rebuilt): a view's layer
// keeps the values it is given and draws nothing.
using System;
using CoreGraphics;
using Foundation;

namespace CoreAnimation
{
    public class CALayer : NSObject
    {
        public CGColor BackgroundColor { get; set; }
        public CGColor BorderColor { get; set; }
        public nfloat BorderWidth { get; set; }
        public nfloat CornerRadius { get; set; }
        public bool MasksToBounds { get; set; }
    }
}
