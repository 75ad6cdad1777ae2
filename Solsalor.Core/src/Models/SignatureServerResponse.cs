/*
 * Models the signature server's XML answer: lists of accounts, signatures and campaigns, user and
 * admin contact strings, snippet, tracking pixel and boolean sync and update switches. The
 * constructor runs Reset, so a new or deserialized instance starts with empty lists and strings
 * instead of nulls. XmlSerializer then overwrites only the elements present in the document.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Solsalor.Core.Models
{
	public class SignatureServerResponse
	{

		/// <summary>
		/// These lists carry no XML attribute, so XmlSerializer uses the property names as element
		/// names.
		/// </summary>
		public List<OutlookAccount> OutlookAccountList { get; set; }
		public List<MailAccount> ValidMailAdresses { get; set; }
		public List<Signature> Signatures { get; set; }
		public List<Campaign> Campaigns { get; set; }


		[XmlElement( ElementName = "activationCode" )]
		public string ActivationCode { get; set; }

		[XmlElement( ElementName = "userName" )]
		public string UserName { get; set; }

		[XmlElement( ElementName = "email" )]
		public string EMail { get; set; }

		[XmlElement( ElementName = "adminEmail" )]
		public string AdminEmail { get; set; }

		[XmlElement( ElementName = "adminFirstName" )]
		public string AdminFirstName { get; set; }

		[XmlElement( ElementName = "adminLastName" )]
		public string AdminLastName { get; set; }

		[XmlElement( ElementName = "snippet" )]
		public string Snippet { get; set; }

		[XmlElement( ElementName = "trackingPixel" )]
		public string TrackingPixel { get; set; }

		[XmlElement( ElementName = "signatureOrCampaign" )]
		public string SignatureOrCampaign { get; set; }


		/// <summary>
		/// This element name is all lower case, unlike the camel-case names around it, and the
		/// incoming XML must match it exactly.
		/// </summary>
		[XmlElement( ElementName = "islocked" )]
		public bool Islocked { get; set; }

		[XmlElement( ElementName = "disableOutlookMacSync" )]
		public bool DisableOutlookMacSync { get; set; }

		[XmlElement( ElementName = "disableUpdate" )]
		public bool DisableUpdate { get; set; }

		[XmlElement( ElementName = "disableAppleMailSync" )]
		public bool DisableAppleMailSync { get; set; }

		[XmlElement( ElementName = "enableStartupHardSync" )]
		public bool EnableStartupHardSync { get; set; }

		[XmlElement( ElementName = "enableDailyHardSync" )]
		public bool EnableDailyHardSync { get; set; }

		/// <summary>
		/// Resets all settings to default (so all xml stuff works properly)
		/// </summary>
		public virtual void Reset()
		{
			// Lists and strings get non-null defaults here. The boolean switches are not touched,
			// so they keep their current values, which are false on a new instance.
			this.Campaigns = new List<Campaign>();
			this.Signatures = new List<Signature>();
			this.ValidMailAdresses = new List<MailAccount>();

			this.ActivationCode = string.Empty;
			this.UserName = string.Empty;
			this.EMail = string.Empty;
			this.AdminEmail = string.Empty;
			this.AdminFirstName = string.Empty;
			this.AdminLastName = string.Empty;
			this.Snippet = string.Empty;
			this.TrackingPixel = string.Empty;
			this.SignatureOrCampaign = string.Empty;
		}

		/// <summary>
		/// Default constructor
		/// </summary>
		public SignatureServerResponse()
		{
			// XmlSerializer needs this public parameterless constructor and calls it before it
			// reads any elements.
			this.Reset();
		}
	}
}
