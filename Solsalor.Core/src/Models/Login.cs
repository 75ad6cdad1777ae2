/*
 * Persisted login state serialized to XML, extending SignatureServerResponse. The typed properties
 * are XmlIgnore wrappers over string properties that the serializer writes, so booleans are stored
 * as "True" or "False" and the last sync time as formatted text. Reset puts the stored fields back
 * into a logged-out state.
 */
using System;
using Solsalor.Core.Enums;
using System.Xml.Serialization;
using PropertyChanged;

namespace Solsalor.Core.Models
{
    [XmlRoot("Login")]
    public class Login : SignatureServerResponse
    {
        /// <summary>
        /// Reads true only when the string is exactly "True"; null, empty or "true" all read false.
        /// </summary>
        [XmlIgnore]
        public bool IsLoggedIn { get => IsLoggedInString == "True"; set { if (value == false) { IsLoggedInString = "False"; } else { IsLoggedInString = "True"; } } }
        [XmlIgnore]
        public bool IsIntroductionViewShown { get => IsIntroductionViewShownString == "True"; set { if (value == false) { IsIntroductionViewShownString = "False"; } else { IsIntroductionViewShownString = "True"; } } }
        /// <summary>
        /// Parses with the format dd.MM.yyyy HH:mm:ss and the current culture, so a null or
        /// differently formatted LastSyncString throws.
        /// </summary>
        [XmlIgnore]
        public DateTime LastSync { get => DateTime.ParseExact(LastSyncString, "dd.MM.yyyy HH:mm:ss", null); set => LastSyncString = value.ToString("dd.MM.yyyy HH:mm:ss"); }
        [XmlIgnore]
        public bool IsRememberLogin { get => IsRememberLoginString == "True"; set { if (value == false) { IsRememberLoginString = "False"; } else { IsRememberLoginString = "True"; } } }
        [XmlElement (ElementName ="installationCode")]
        public string Installationcode { get; set; }
        [XmlElement(ElementName = "signatureName")]
        public string SignatureName { get; set; }
        [XmlElement (ElementName = "IsLoggedIn")]
        public string IsLoggedInString { get; set; }
        [XmlElement(ElementName = "LastSync")]
        public string LastSyncString { get; set; }
        [XmlElement(ElementName = "IsRememberLogin")]
        public string IsRememberLoginString { get; set; }
        [XmlElement(ElementName = "IsIntroductionViewShown")]
        public string IsIntroductionViewShownString { get; set; }
        [XmlIgnore]
        public bool Islocked{ get => IslockedString == "True"; set { if (value == false) { IslockedString = "False"; } else { IslockedString = "True"; } } }
        [XmlElement(ElementName = "IslockedString")]
        public string IslockedString { get; set; }

        /// <summary>
        /// Runs the base reset first, then clears the code, name, flags and sync time;
        /// IsIntroductionViewShown and Islocked keep their values.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            Installationcode = string.Empty;
            SignatureName = string.Empty;
            IsLoggedIn = false;
            LastSync = DateTime.MinValue;
            IsRememberLogin = false;
        }
    }
}
