/*
 * Asks the signature server for the signatures, campaigns and valid addresses of a set of mail
 * accounts. The caller's addresses, plus any default ones from settings, are sent as one JSON POST
 * with lower-case property names. The reply is deserialized into SignatureServerResponse, and a
 * transport failure or an unexpected reply yields null.
 */
using Solsalor.Core.Interfaces;
using Solsalor.Core.Models;
using MvvmCross.Platform;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace Solsalor.BuisnessLogic
{
    using System.Diagnostics;

    public class SignatureServer : ISignatureServer
    {
        readonly INetworkClient networkClient;
        HttpClient httpClient;

        public IAppContext AppContext { get; }

        public SignatureServer(IAppContext appContext, INetworkClient networkClient)
        {
            this.networkClient = networkClient;
            // The handler from INetworkClient supplies the transport setup, and a single
            // HttpClient is kept for the object's lifetime.
            this.httpClient = new HttpClient(networkClient.GetClient());
            this.AppContext = appContext;
        }
                
        public async Task<SignatureServerResponse> GetEmailSignatures(List<string> emailAdressses)
        {
            var req = "";
            if (AppContext.Settings.ContainsKey("DefaultEmail"))
            {
                // DefaultEmail holds semicolon-separated addresses, so a;b adds two entries. They
                // are appended to the caller's own list, which therefore grows on each call.
                emailAdressses.AddRange(AppContext.Settings["DefaultEmail"].Split(';'));
            }

            var request = new SignatureServerRequest
            {
                Secret = "YOUR_API_SECRET",
                Version = AppContext.Version,
            };

            foreach (string emailAdressse in emailAdressses)
            {
                Mvx.Trace($"AvailalbeEmail:{emailAdressse}");
                request.MailAccounts.Add(new MailAccount { EMail = emailAdressse });
            }

            JsonSerializerSettings jsonSettings = new JsonSerializerSettings();
            jsonSettings.ContractResolver = new LowercaseContractResolver();
            // Property names go out in lower case through LowercaseContractResolver, e.g.
            // MailAccounts as mailaccounts.
            req = JsonConvert.SerializeObject(request, Newtonsoft.Json.Formatting.Indented, jsonSettings);
            string content = string.Empty;

            try
            {
                var httpContent = new StringContent(req, Encoding.UTF8, "application/json");
                this.httpClient.DefaultRequestHeaders.Accept.Clear();
                this.httpClient.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
                content = await (await this.httpClient.PostAsync(AppContext.ApiUrl, httpContent)).Content.ReadAsStringAsync();
                // The HTTP status is not read, so acceptance rests on the body alone. A reply
                // passes if it contains any one of the three lower-case keys; any other reply is
                // thrown and logged as a failure.
                if(content == null || !(content.Contains("validmailadresses") || content.Contains("signatures") || content.Contains("campaigns")))
                {
                    throw new Exception($"JSON Failure with data {content} received.");
                }
            }
            catch(Exception e)
            {
                Mvx.Error($"Error at getting Data from Server: {e}");
                return null;
            }

            // TEST ONLY
            if (AppContext.Settings.ContainsKey("UseFileServer"))
            {
                string filePath = "";
                if (Solsalor.Core.App.IsMelvalinApp)
                {
                    filePath = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "Library", "Melvalin Signatures", "ServerFile.xml");
                }
                else
                {
                    filePath = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "Library", "solsalor", "ServerFile.xml");
                }

                // When UseFileServer is set and the file exists, the file's text replaces the
                // server reply. This only happens after a successful request, because failures
                // have already returned null.
                if (File.Exists(filePath))
                {
                    content = File.ReadAllText(filePath);
                }
            }

            // Deserialization runs outside the try block, so malformed JSON here reaches the
            // caller as an exception.
            return JsonConvert.DeserializeObject<SignatureServerResponse>(content);
        }
    }
}
