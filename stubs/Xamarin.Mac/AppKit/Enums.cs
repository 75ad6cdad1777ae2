// Plain stand-in for Xamarin.Mac's AppKit (the macOS host is not rebuilt): the enumerations the
// views are set up with; they are kept as values and draw nothing.
using System;

namespace AppKit
{
    [Flags]
    public enum NSWindowStyle : ulong
    {
        Borderless = 0,
        Titled = 1,
        Closable = 2,
        Miniaturizable = 4,
        Resizable = 8
    }

    public enum NSBackingStore : ulong
    {
        Retained,
        Nonretained,
        Buffered
    }

    [Flags]
    public enum NSViewResizingMask : ulong
    {
        NotSizable = 0,
        MinXMargin = 1,
        WidthSizable = 2,
        MaxXMargin = 4,
        MinYMargin = 8,
        HeightSizable = 16,
        MaxYMargin = 32
    }

    public enum NSTextAlignment : ulong
    {
        Left,
        Right,
        Center,
        Justified,
        Natural
    }

    public enum NSBoxType : ulong
    {
        NSBoxPrimary,
        NSBoxSecondary,
        NSBoxSeparator,
        NSBoxOldStyle,
        NSBoxCustom,
        Primary = 0,
        Separator = 2,
        Custom = 4
    }

    public enum NSBorderType : ulong
    {
        NoBorder,
        LineBorder,
        BezelBorder,
        GrooveBorder
    }

    public enum NSBezelStyle : ulong
    {
        Rounded = 1,
        RegularSquare = 2,
        ShadowlessSquare = 6,
        SmallSquare = 10,
        Inline = 15
    }

    public enum NSControlSize : ulong
    {
        Regular,
        Small,
        Mini
    }

    public enum NSRectEdge : ulong
    {
        MinXEdge,
        MinYEdge,
        MaxXEdge,
        MaxYEdge
    }

    public enum NSPopoverBehavior : long
    {
        ApplicationDefined,
        Transient,
        Semitransient
    }

    [Flags]
    public enum NSTrackingAreaOptions : ulong
    {
        MouseEnteredAndExited = 1,
        MouseMoved = 2,
        CursorUpdate = 4,
        ActiveWhenFirstResponder = 16,
        ActiveInKeyWindow = 32,
        ActiveInActiveApp = 64,
        ActiveAlways = 128
    }
}
