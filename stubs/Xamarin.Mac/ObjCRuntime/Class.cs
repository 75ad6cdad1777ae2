// Plain stand-in for Xamarin.Mac's ObjCRuntime (the macOS host is not rebuilt): the switch that
// says whether a failed native init throws; kept as a value.
namespace ObjCRuntime
{
    public partial class Class
    {
        public static bool ThrowOnInitFailure = true;
    }
}
