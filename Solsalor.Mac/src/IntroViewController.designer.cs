// WARNING
//
// This file has been generated automatically by Visual Studio for Mac.
// It will be regenerated with the next build. Manual edits given
// below will be lost.
//

using Foundation;

namespace Solsalor.Mac
{
	partial class IntroViewController
	{
		void ReleaseDesignerOutlets ()
		{
		}
	}
}
