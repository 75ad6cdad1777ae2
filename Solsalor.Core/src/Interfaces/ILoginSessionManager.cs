/*
 * Contract to load and save the Login and query its flags.
 */
using Solsalor.Core.Models;

namespace Solsalor.Core.Interfaces
{
    public interface ILoginSessionManager
    {
        Login GetLogin();
        void SaveLogin(Login loginData);
        bool IsLoggedIn();
        bool IsIntroductionViewShown();

    }
}
