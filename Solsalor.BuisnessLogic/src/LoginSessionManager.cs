/*
 * Stores the Login record as Login.xml in the same per-user folder the settings use. From that
 * record it answers whether a session counts as logged in and whether the introduction view was
 * already shown. Each query reads the file again, so a SaveLogin is seen by the very next call.
 */
using Solsalor.Core;
using Solsalor.Core.Interfaces;
using Solsalor.Core.Models;
using System;
using System.IO;
using System.Linq;

namespace Solsalor.BuisnessLogic
{
    public class LoginSessionManager : ILoginSessionManager
    {
        private string GetAppDataXmlLoginFilePath()
        {
            string filePath = "";

            if (App.IsMelvalinApp)
            {
                filePath = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "Library", "Melvalin Signatures");
            }
            else
            {
                filePath = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "Library", "solsalor");
            }

            if (!Directory.Exists(filePath))
            {
                Directory.CreateDirectory(filePath);
            }

            filePath = Path.Combine(filePath, "Login.xml");
            return filePath;
        }

        /// <summary>
        /// Unlike settings, no default file is written here; both queries below treat a null result
        /// as false.
        /// </summary>
        public Login GetLogin()
        {
            return XmlHelper.Restore<Login>(this.GetAppDataXmlLoginFilePath());
        }

        public void SaveLogin(Login login)
        {
            XmlHelper.Save(login, this.GetAppDataXmlLoginFilePath());
        }

        public bool IsLoggedIn()
        {
            bool ret = false;
            
            Login login = GetLogin();

            // Logged in needs three things: a stored record, its IsLoggedIn flag and at least one
            // valid mail address. An empty address list counts as logged out.
            if (login != null && login.IsLoggedIn && login.ValidMailAdresses.Any())
                ret = true;

            return ret;
        }

        public bool IsIntroductionViewShown()
        {
            Login login = GetLogin();
            if (login != null && login.IsIntroductionViewShown)
            {
                return true;
            }
            return false;
        }
    }
}
