// Stand-in for the signature server: the request it reads, the data file it answers from and the
// answer it writes (property names go out in lower case).
using System.Collections.Generic;

namespace SignatureServerStandIn
{
    public class Request
    {
        public List<MailAccount> MailAccounts { get; set; } = new List<MailAccount>();
    }

    public class MailAccount
    {
        public string EMail { get; set; }
        public string ActivationCode { get; set; }
        public string Id { get; set; }
        public string UserName { get; set; }
    }

    public class Signature
    {
        public string Title { get; set; }
        public string Snippet { get; set; }
        public string TrackingPixel { get; set; }
        public string Id { get; set; }
        public string Email { get; set; }
        public string CampaignImage { get; set; }
        public bool IsDefaultNewMail { get; set; }
        public bool IsDefaultResponseMail { get; set; }
    }

    public class Campaign
    {
        public string Snippet { get; set; }
        public string Image { get; set; }
        public string Title { get; set; }
        public string Id { get; set; }
    }

    /// <summary>
    /// The contact fields and switches an answer carries, as the app's SignatureServerResponse names them.
    /// </summary>
    public class Fields
    {
        public string ActivationCode { get; set; } = "";
        public string UserName { get; set; } = "";
        public string EMail { get; set; } = "";
        public string AdminEmail { get; set; } = "";
        public string AdminFirstName { get; set; } = "";
        public string AdminLastName { get; set; } = "";
        public string Snippet { get; set; } = "";
        public string TrackingPixel { get; set; } = "";
        public string SignatureOrCampaign { get; set; } = "";
        public bool Islocked { get; set; }
        public bool DisableOutlookMacSync { get; set; }
        public bool DisableUpdate { get; set; }
        public bool DisableAppleMailSync { get; set; }
        public bool EnableStartupHardSync { get; set; }
        public bool EnableDailyHardSync { get; set; }
    }

    /// <summary>
    /// One account of the data file: its id, addresses, fields, switches, signatures and campaigns.
    /// </summary>
    public class Account : Fields
    {
        public string Id { get; set; }
        public List<string> Addresses { get; set; } = new List<string>();
        public List<Signature> Signatures { get; set; } = new List<Signature>();
        public List<Campaign> Campaigns { get; set; } = new List<Campaign>();
    }

    public class Data
    {
        public List<Account> Accounts { get; set; } = new List<Account>();
    }

    public class Response : Fields
    {
        public List<MailAccount> ValidMailAdresses { get; set; } = new List<MailAccount>();
        public List<Signature> Signatures { get; set; } = new List<Signature>();
        public List<Campaign> Campaigns { get; set; } = new List<Campaign>();
    }
}
