// Stand-in for the signature server (not to be had here): serves the one POST endpoint the app's
// SignatureServer calls, on 127.0.0.1, answering from a JSON data file that is read on every request.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace SignatureServerStandIn
{
    /// <summary>
    /// Listens on http://127.0.0.1:port/ (any path) and answers each POST from the data file.
    /// </summary>
    public class Server : IDisposable
    {
        static readonly JsonSerializerSettings lowercase = new JsonSerializerSettings { ContractResolver = new LowercaseResolver(), Formatting = Formatting.Indented };

        readonly HttpListener listener = new HttpListener();
        readonly string dataFile;

        Server(int port, string dataFile)
        {
            this.dataFile = Path.GetFullPath(dataFile);
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            Task.Run(Serve);
        }

        /// <summary>
        /// Starts serving at the given port from the given data file; dispose the result to stop.
        /// </summary>
        public static IDisposable Start(int port, string dataFile)
        {
            return new Server(port, dataFile);
        }

        public static int Main(string[] args)
        {
            int port = 0;
            string data = null;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--port")
                {
                    int.TryParse(args[i + 1], out port);
                }
                else if (args[i] == "--data")
                {
                    data = args[i + 1];
                }
            }
            if (port <= 0 || data == null)
            {
                Console.Error.WriteLine("usage: SignatureServer --port N --data FILE");
                return 2;
            }
            using (Start(port, data))
            {
                Console.WriteLine($"listening on http://127.0.0.1:{port}/");
                // Serves until standard input closes (or the process is killed).
                Console.In.ReadToEnd();
            }
            return 0;
        }

        public void Dispose()
        {
            listener.Close();
        }

        async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                int status = 200;
                string body;
                try
                {
                    if (context.Request.HttpMethod != "POST")
                    {
                        status = 405;
                        body = "POST only";
                    }
                    else
                    {
                        string text = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                        var request = JsonConvert.DeserializeObject<Request>(text) ?? new Request();
                        var data = JsonConvert.DeserializeObject<Data>(File.ReadAllText(dataFile)) ?? new Data();
                        body = JsonConvert.SerializeObject(Answer(data, request), lowercase);
                    }
                }
                catch (Exception e)
                {
                    status = 500;
                    body = e.Message;
                }
                var bytes = Encoding.UTF8.GetBytes(body);
                context.Response.StatusCode = status;
                context.Response.ContentType = status == 200 ? "application/json" : "text/plain";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        /// <summary>
        /// The account that holds the first known address asked for gives the answer: its known
        /// addresses asked for, the signatures with no email or one of those, its campaigns, its
        /// contact fields and switches. With no known address the lists stay empty.
        /// </summary>
        static Response Answer(Data data, Request request)
        {
            var asked = request.MailAccounts.Where(m => !string.IsNullOrWhiteSpace(m?.EMail)).Select(m => m.EMail.Trim()).ToList();
            var account = data.Accounts.FirstOrDefault(a => a.Addresses.Any(x => asked.Contains(x, StringComparer.OrdinalIgnoreCase)));
            var response = new Response();
            if (account == null)
            {
                return response;
            }
            var valid = account.Addresses.Where(x => asked.Contains(x, StringComparer.OrdinalIgnoreCase)).ToList();
            response.ValidMailAdresses = valid.Select(x => new MailAccount { EMail = x, ActivationCode = account.ActivationCode, Id = account.Id, UserName = account.UserName }).ToList();
            response.Signatures = account.Signatures.Where(s => string.IsNullOrEmpty(s.Email) || valid.Contains(s.Email, StringComparer.OrdinalIgnoreCase)).ToList();
            response.Campaigns = account.Campaigns;
            response.ActivationCode = account.ActivationCode;
            response.UserName = account.UserName;
            response.EMail = account.EMail;
            response.AdminEmail = account.AdminEmail;
            response.AdminFirstName = account.AdminFirstName;
            response.AdminLastName = account.AdminLastName;
            response.Snippet = account.Snippet;
            response.TrackingPixel = account.TrackingPixel;
            response.SignatureOrCampaign = account.SignatureOrCampaign;
            response.Islocked = account.Islocked;
            response.DisableOutlookMacSync = account.DisableOutlookMacSync;
            response.DisableUpdate = account.DisableUpdate;
            response.DisableAppleMailSync = account.DisableAppleMailSync;
            response.EnableStartupHardSync = account.EnableStartupHardSync;
            response.EnableDailyHardSync = account.EnableDailyHardSync;
            return response;
        }

        class LowercaseResolver : DefaultContractResolver
        {
            protected override string ResolvePropertyName(string propertyName)
            {
                return propertyName.ToLower();
            }
        }
    }
}
