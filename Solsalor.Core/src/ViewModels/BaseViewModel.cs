/*
 * Gives every derived view model a Strings property that returns the current I18N instance.
 */
using I18NPortable;
using MvvmCross.Core.ViewModels;

namespace Solsalor.Core.ViewModels
{
    public class BaseViewModel: MvxViewModel
    {
        public II18N Strings
        {
            get
            {
                return I18N.Current;
            }
        }
    }
}
