using Foundation;

namespace Solsalor.Mac.Controls
{
    [Register ("FlippedView")]
    partial class FlippedView
    {
    }
}
