using Foundation;
using System.CodeDom.Compiler;

namespace Solsalor.Mac.Controls
{
    partial class PersonalDataStackView
    {
        void ReleaseDesignerOutlets ()
        {
        }
    }
}
