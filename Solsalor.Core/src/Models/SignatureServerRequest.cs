/*
 * Signature server request holding mail accounts, a secret and a version; the constructor starts
 * the account list empty.
 */
using System;
using System.Collections.Generic;

namespace Solsalor.Core.Models
{
    public class SignatureServerRequest
    {
        public List<MailAccount> MailAccounts { get; set; }
        public string Secret { get; set; }
        public string Version { get; set; }
        public SignatureServerRequest()
        {
            MailAccounts = new List<MailAccount>();
        }
    }
}
