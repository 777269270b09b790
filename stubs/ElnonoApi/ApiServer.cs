// Stand-in for the elnono web API: a small working replacement of its api_oauth calls (token.php,
// getchannels.php, usersettings.php, getpublishurl.php), an HTTP server on 127.0.0.1 that answers
// in the JSON shapes of src/AuthFc2Json.cs. Its client pair, token lifetime and accounts are in api.json.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;

namespace elnono.Api
{
    public class ApiServer : IDisposable
    {
        class Account
        {
            public string username, password, channel, channel_id, channel_url, description, game, created_at, bandwidth_url;
            public int max_bitrate;
        }

        class Settings
        {
            public string client_id, client_secret;
            public int token_lifetime;
            public List<Account> accounts;
        }

        class Token
        {
            public Account Account;
            public DateTime Expires;
        }

        private readonly HttpListener listener = new HttpListener();
        private readonly Settings settings;
        private readonly Dictionary<string, Token> accessTokens = new Dictionary<string, Token>();
        private readonly Dictionary<string, Account> refreshTokens = new Dictionary<string, Account>();

        /// <summary>How long a new access token lives.</summary>
        public TimeSpan TokenLifetime { get; set; }
        public string Url { get; private set; }

        public ApiServer(int port, string dataFile)
        {
            settings = JsonConvert.DeserializeObject<Settings>(File.ReadAllText(dataFile));
            TokenLifetime = TimeSpan.FromSeconds(settings.token_lifetime);
            Url = "http://127.0.0.1:" + port + "/api_oauth/";
            listener.Prefixes.Add(Url);
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            listener.Close();
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return; // closed
                }
                try
                {
                    byte[] body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(Answer(context.Request)));
                    context.Response.ContentType = "application/json";
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(e.Message);
                }
            }
        }

        private ErrorJson Answer(HttpListenerRequest request)
        {
            NameValueCollection query = request.QueryString;
            lock (accessTokens)
            {
                switch (Path.GetFileName(request.Url.AbsolutePath))
                {
                    case "token.php":
                        return IssueToken(query);
                    case "getchannels.php":
                        {
                            var answer = new ChannelsJson() { channels = new List<ChannelJson>() };
                            Account account = Check(query["oauth_token"], answer);
                            if (account != null && account.channel != null)
                                answer.channels.Add(new ChannelJson() { name = account.channel, _id = account.channel_id, url = account.channel_url, description = account.description, game = account.game, created_at = account.created_at });
                            return answer;
                        }
                    case "usersettings.php":
                        {
                            var answer = new UserSettingsJson();
                            Account account = Check(query["oauth_token"], answer);
                            if (account != null)
                            {
                                answer.max_bitrate = account.max_bitrate;
                                answer.bandwidth_url = account.bandwidth_url;
                            }
                            return answer;
                        }
                    case "getpublishurl.php":
                        {
                            var answer = new RtmpJson();
                            Account account = Check(query["oauth_token"], answer);
                            if (account != null)
                                answer.url = "rtmp://127.0.0.1/live/" + account.channel_id + "?key=" + NewKey();
                            return answer;
                        }
                }
            }
            return Fail(new ErrorJson(), "not-found", "There is no such call.");
        }

        private AccessTokenJson IssueToken(NameValueCollection query)
        {
            var answer = new AccessTokenJson();
            Account account = null;
            if (query["client_id"] != settings.client_id || query["client_secret"] != settings.client_secret)
                Fail(answer, ErrorCodes.ApplicationDenied, "This application is not allowed to sign in.");
            else if (query["refresh_token"] != null)
            {
                // A refresh token serves once.
                if (refreshTokens.TryGetValue(query["refresh_token"], out account))
                    refreshTokens.Remove(query["refresh_token"]);
                else
                    Fail(answer, ErrorCodes.AccessDenied, "The refresh token is unknown or was used.");
            }
            else
            {
                account = settings.accounts.Find(a => a.username == query["username"] && a.password == query["password"]);
                if (account == null)
                    Fail(answer, ErrorCodes.AccessDenied, "Wrong username or password.");
            }
            if (account != null)
            {
                answer.success = true;
                answer.access_token = NewKey();
                answer.refresh_token = NewKey();
                answer.scope = query["scope"];
                answer.token_type = "bearer";
                answer.expires_in = (int)TokenLifetime.TotalSeconds;
                accessTokens[answer.access_token] = new Token() { Account = account, Expires = DateTime.UtcNow + TokenLifetime };
                refreshTokens[answer.refresh_token] = account;
            }
            return answer;
        }

        /// <summary>The account of a live access token, or null with the error in answer.</summary>
        private Account Check(string accessToken, ErrorJson answer)
        {
            Token token;
            if (string.IsNullOrEmpty(accessToken))
                Fail(answer, ErrorCodes.TokenNotSent, "No access token was sent.");
            else if (!accessTokens.TryGetValue(accessToken, out token))
                Fail(answer, ErrorCodes.TokenNotFound, "The access token is unknown.");
            else if (token.Expires < DateTime.UtcNow)
                Fail(answer, ErrorCodes.TokenExpired, "The access token has expired.");
            else
            {
                answer.success = true;
                return token.Account;
            }
            return null;
        }

        private static ErrorJson Fail(ErrorJson answer, string code, string description)
        {
            answer.success = false;
            answer.error_code = code;
            answer.error_desc = description;
            return answer;
        }

        private static string NewKey()
        {
            return Guid.NewGuid().ToString("N");
        }

        /// <summary>Serves on the port that the first argument gives (8931 where there is none) until stopped.</summary>
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8931;
            using (var server = new ApiServer(port, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "api.json")))
            {
                Console.WriteLine("elnono web API replacement at " + server.Url);
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
