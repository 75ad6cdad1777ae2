/*
 * Persists the app's settings as Settings.xml in a per-user folder under HOME/Library. The folder
 * name is one of two, chosen by App.IsMelvalinApp. GetSettings seeds the file with a default
 * SolsalorSettings on first use.
 */
using Solsalor.Core;
using Solsalor.Core.Interfaces;
using Solsalor.Core.Models;
using System;
using System.IO;

namespace Solsalor.BuisnessLogic
{
    public class AppSettingsManager : IAppSettingsManager
    {
        public AppSettingsManager()
        {
            
        }

        private string GetAppDataXmlFilePath()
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

            // The folder is created here, so every read and save works without a separate setup
            // step.
            if (!Directory.Exists(filePath))
            {
                Directory.CreateDirectory(filePath);
            }

            filePath = Path.Combine(filePath, "Settings.xml");
            return filePath;
        }
        public SolsalorSettings GetSettings()
        {
            if (!File.Exists(this.GetAppDataXmlFilePath()))
            {
                // The default is written and then read back, so the caller always gets the object
                // deserialized from the file.
                this.SaveSettings(new SolsalorSettings());
            }
            return XmlHelper.Restore<SolsalorSettings>(this.GetAppDataXmlFilePath());
        }

        public void SaveSettings(SolsalorSettings settings)
        {
            XmlHelper.Save(settings, this.GetAppDataXmlFilePath());
        }

    }
}
