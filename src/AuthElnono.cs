/*
 * Wraps a streaming site's OAuth-style web API for the streaming SDK's `StreamAuth` base class. It
 * gets channels, user settings and the RTMP publish URL, and keeps the token pair in
 * `AccessTokenJson`. Every API call that fails goes through `GetNewToken(ErrorJson)`, which tries
 * the refresh token and then the stored username and password, saves the outcome through the
 * owning dialog and lets the caller retry once. `CreateNewAccount` and `LoadToken` copy the token
 * to and from a `ServiceProperties` profile. The stream name and RTMP URL are kept on `Channel`,
 * which `GetRtmp(out, out)` reads back.
 */
using SplitMediaLabs.Xsplit.AddinFramework;
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace elnono
{
    public class AuthElnono : SplitMediaLabs.StreamingSdk.StreamAuth
    {
        /// <summary>
        /// Both values come from resources and are sent in the query string of every token request.
        /// </summary>
        private static string ClientId = Properties.Resources.ClientId;
        private static string ClientSecret = Properties.Resources.ClientSecret;
        #region Properties

        /// <summary>
        /// Builds a URI from `ApiUrl` plus the token path only to read its host, so the unformatted
        /// `{0}` placeholders do not matter. The result is cached in `_apiDomain` on first read.
        /// </summary>
        public override string ApiDomain
        {
            get
            {
                if (String.IsNullOrEmpty(_apiDomain))
                {
                    var uri = new Uri(ApiUrl + "token.php?client_id={0}&client_secret={1}&scope={2}");
                    _apiDomain = uri.Host;
                }
                return _apiDomain;
            }
        }

        public AccessTokenJson AccessTokenJson { get; set; }
        /// <summary>
        /// True only when the server reported success and both the access and the refresh token are
        /// non-empty.
        /// </summary>
        public bool IsAuthorized { get { return AccessTokenJson != null && AccessTokenJson.success && !String.IsNullOrEmpty(AccessTokenJson.access_token) && !String.IsNullOrEmpty(AccessTokenJson.refresh_token); } }

        private string _apiDomain;
        private ChannelProps mParent;
        private bool isRtmpValid = false;
        private IChannelDialog mChannelDialog;
        internal Channel ChannelDefaults;

        #endregion

        #region ~/Dispose
        public AuthElnono(ChannelProps parent)
        {
            AccessTokenJson = new AccessTokenJson();
            mParent = parent;
            // The parent must also implement `IChannelDialog`, or this cast throws
            // `InvalidCastException`.
            mChannelDialog = (IChannelDialog)parent;
        }

        /// <summary>
        /// The finalizer and `Dispose` only drop the references to the parent and the dialog.
        /// </summary>
        ~AuthElnono()
        {
            mParent = null;
            mChannelDialog = null;
        }

        public void Dispose()
        {
            mParent = null;
            mChannelDialog = null;
        }
        #endregion

        public override bool CheckRtmp()
        {
            return true;
        }

        /// <summary>
        /// Posts the access token to the channels endpoint. On failure it refreshes the token and
        /// retries once. Returns null rather than an empty dictionary when nothing was added, or
        /// when there is no access token.
        /// </summary>
        public override Dictionary<string, string> GetChannels()
        {
            var list = new Dictionary<string, string>();
            if (AccessTokenJson != null && !String.IsNullOrEmpty(AccessTokenJson.access_token))
            {
                string json = Utils.GenerateHttpWebRequestResponse(String.Format(ApiUrl + "getchannels.php?oauth_token={0}", AccessTokenJson.access_token), "", "POST");
                if (!String.IsNullOrEmpty(json))
                {
                    var result = Utils.FromJson<ChannelsJson>(json);
                    if (!result.success && GetNewToken(result))
                    {
                        json = Utils.GenerateHttpWebRequestResponse(String.Format(ApiUrl + "getchannels.php?oauth_token={0}", AccessTokenJson.access_token), "", "POST");
                        if (!string.IsNullOrEmpty(json))
                        {
                            result = Utils.FromJson<ChannelsJson>(json);
                        }
                    }
                    if (result.success)
                    {
                        // Only the first channel is used, and its `_id` becomes the stream name
                        // later returned by `GetRtmp`.
                        foreach (var channel in result.channels)
                        {
                            list.Add(channel.name, channel.url);
                            Channel.StreamName = channel._id;
                            break;
                        }
                    }
                    else if (!String.IsNullOrEmpty(result.error_desc))
                    {
                        // Reports a server error to the caller as a single entry whose key is the
                        // error text and whose value is empty.
                        list.Add(result.error_desc, "");
                    }
                }
            }
            return list.Count > 0 ? list : null;
        }

        /// <summary>
        /// Tries the refresh token first and then a full login with `Username` and `Password`.
        /// Whatever results is passed to the dialog's `SaveTokenCredentials`, whose return value
        /// tells callers whether to retry. The result starts with the incoming error, so with no
        /// refresh token `success` is false and the password login runs.
        /// </summary>
        internal bool GetNewToken(ErrorJson errorJson)
        {
            if (errorJson == null)
            {
                return false;
            }
            var result = new AccessTokenJson()
            {
                error_code = errorJson.error_code,
                error_desc = errorJson.error_desc
            };
            if (!String.IsNullOrEmpty(AccessTokenJson.refresh_token))
            {
                string json = Utils.GenerateHttpWebRequestResponse(String.Format(ApiUrl + "token.php?client_id={0}&client_secret={1}&scope={2}&{3}", ClientId, ClientSecret, "channel_read", "refresh_token=" + AccessTokenJson.refresh_token), "", "GET");
                if (!String.IsNullOrEmpty(json))
                {
                    result = Utils.FromJson<AccessTokenJson>(json);
                }
            }
            if (!result.success)
            {
                result = GetNewToken(Username, Password);
            }
            // The refresh response does not set the username, so it is set here before saving.
            result.username = Username;
            return mChannelDialog.SaveTokenCredentials(result);
        }

        /// <summary>
        /// Returns a default object with `success` false when there is no access token, so callers
        /// can check `success` without a null check.
        /// </summary>
        public UserSettingsJson GetUserSettings()
        {
            var result = new UserSettingsJson();
            if (AccessTokenJson != null && !String.IsNullOrEmpty(AccessTokenJson.access_token))
            {
                string json = Utils.GenerateHttpWebRequestResponse(String.Format(ApiUrl + "usersettings.php?oauth_token={0}", AccessTokenJson.access_token), "", "POST");
                if (!String.IsNullOrEmpty(json))
                {
                    result = Utils.FromJson<UserSettingsJson>(json);
                }
                if (!result.success && GetNewToken(result))
                {
                    json = Utils.GenerateHttpWebRequestResponse(String.Format(ApiUrl + "usersettings.php?oauth_token={0}", AccessTokenJson.access_token), "", "POST");
                    if (!string.IsNullOrEmpty(json))
                    {
                        result = Utils.FromJson<UserSettingsJson>(json);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Stores the token fields under the key names defined on `AccessTokenJson`. `LoadToken`
        /// reads the same keys back.
        /// </summary>
        internal ServiceProperties CreateNewAccount()
        {
            var profile = new ServiceProperties();
            profile.SetStringProperty(AccessTokenJson.AccessTokenName, AccessTokenJson.access_token);
            profile.SetStringProperty(AccessTokenJson.RefreshTokenName, AccessTokenJson.refresh_token);
            profile.SetIntegerProperty(AccessTokenJson.ExpiresInName, AccessTokenJson.expires_in);
            profile.SetStringProperty(AccessTokenJson.UsernameName, AccessTokenJson.username);
            profile.SetStringProperty(AccessTokenJson.ScopeName, AccessTokenJson.scope);
            return profile;
        }

        internal void LoadToken(ServiceProperties profile)
        {
            if (profile == null)
            {
                return;
            }
            if (AccessTokenJson == null)
            {
                AccessTokenJson = new AccessTokenJson();
            }
            AccessTokenJson.access_token = profile.GetStringProperty(AccessTokenJson.AccessTokenName);
            AccessTokenJson.refresh_token = profile.GetStringProperty(AccessTokenJson.RefreshTokenName);
            AccessTokenJson.expires_in = profile.GetIntegerProperty(AccessTokenJson.ExpiresInName);
            AccessTokenJson.username = profile.GetStringProperty(AccessTokenJson.UsernameName);
            AccessTokenJson.scope = profile.GetStringProperty(AccessTokenJson.ScopeName);
            // `success` is not stored in the profile, so it is rebuilt here from the presence of
            // both tokens, which keeps `IsAuthorized` consistent after a reload.
            AccessTokenJson.success = !string.IsNullOrEmpty(AccessTokenJson.access_token) && !string.IsNullOrEmpty(AccessTokenJson.refresh_token);
        }

        /// <summary>
        /// Reads two hex digits at a time and turns each pair into one character, so "4142" gives
        /// "AB". A null input throws, and a leftover single character makes `Substring(0, 2)`
        /// throw.
        /// </summary>
        public string PasswordDecription(string Data)
        {
            string password = "";
            while (Data.Length > 0)
            {
                password = password + Convert.ToChar(Convert.ToUInt32(Data.Substring(0, 2), 16)).ToString();
                Data = Data.Substring(2, Data.Length - 2);
            }
            return password;
        }
        /// <summary>
        /// Writes each character's code as uppercase hex, so "AB" gives "4142".
        /// </summary>
        public string PasswordEncription(string Data)
        {
            System.Text.StringBuilder stringBuilder  = new System.Text.StringBuilder();
            for (int i = 0; i < Data.Length; i++)
            {
                stringBuilder.Append(Convert.ToUInt32(Data[i]).ToString("X"));
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Only reads the values left on `Channel` by `GetChannels` or the other `GetRtmp`. It
        /// makes no request.
        /// </summary>
        public override bool GetRtmp(out string rtmpUrl, out string streamName)
        {
            streamName = Channel.StreamName;
            rtmpUrl = Channel.RtmpUrl;
            return !String.IsNullOrEmpty(rtmpUrl) && !String.IsNullOrEmpty(streamName);
        }

        /// <summary>
        /// Fills `streamArgs.RtmpUrl`, or sets `streamArgs.Exception`. It returns true only when
        /// there is no exception and both the RTMP URL and the stream name are known.
        /// </summary>
        public override bool GetRtmp(StartStreamArgs streamArgs)
        {
            base.GetRtmp(streamArgs);
            bool success = true;
            if (AccessTokenJson == null || string.IsNullOrEmpty(AccessTokenJson.access_token))
            {
                // Lets the dialog restore saved credentials before any request needs the access
                // token.
                mChannelDialog.LoadTokenCredentials();
            }
            try
            {
                var result = new RtmpJson();
                // For a bandwidth test with a known stream name, the user-settings `bandwidth_url`
                // is preferred, then the configured test URL. Either way the publish URL request
                // is skipped.
                if (streamArgs.xsplitbwtest)
                {
                    result.success = !String.IsNullOrEmpty(Channel.StreamName);
                    var userSettingsJson = GetUserSettings();
                    if (userSettingsJson != null && !String.IsNullOrEmpty(userSettingsJson.bandwidth_url))
                    {
                        result.url = userSettingsJson.bandwidth_url;
                    }
                    else if (result.success)
                    {
                        result.url = String.Format(TestBandwidthUrl, Channel.StreamName);
                    }
                }
                if (!result.success)
                {
                    // With no access token `json` stays null, so `result` keeps `success` false
                    // and the token renewal below is attempted.
                    string json = (AccessTokenJson == null || String.IsNullOrEmpty(AccessTokenJson.access_token)) ? null : Utils.GenerateHttpWebRequestResponse(String.Format(ApiUrl + "getpublishurl.php?oauth_token={0}", AccessTokenJson.access_token), "", "GET");
                    if (!string.IsNullOrEmpty(json))
                    {
                        result = Utils.FromJson<RtmpJson>(json);
                    }

                    if (!result.success)
                    {
                        if (GetNewToken(result))
                        {
                            json = Utils.GenerateHttpWebRequestResponse(String.Format(ApiUrl + "getpublishurl.php?oauth_token={0}", AccessTokenJson.access_token), "", "GET");
                            if (!string.IsNullOrEmpty(json))
                            {
                                result = Utils.FromJson<RtmpJson>(json);
                            }
                        }
                        else
                        {
                            // Renewal failed, so the credentials are reloaded and the error stored
                            // on `AccessTokenJson` is turned into the failed result.
                            mChannelDialog.LoadTokenCredentials();
                            result = new RtmpJson()
                            {
                                success = AccessTokenJson.success,
                                error_code = AccessTokenJson.error_code,
                                error_desc = AccessTokenJson.error_desc
                            };
                        }
                    }
                    if (result.success && streamArgs.xsplitbwtest)
                    {
                        // Takes the digits just before the first `?` as the stream id. For
                        // ".../12345?key=x" the id is "12345", and the URL is replaced by the test
                        // URL formatted with it. With no match, the URL is left unchanged.
                        Match match = Regex.Match(result.url, @"(\d+)\?");
                        string id = match.Groups[1].Value;
                        if (!string.IsNullOrEmpty(id))
                        {
                            result.url = String.Format(TestBandwidthUrl, (Channel.StreamName = id));
                        }
                    }
                }
                if (result.success)
                {
                    streamArgs.RtmpUrl = Channel.RtmpUrl = result.url;
                    // A URL that carries a query string (`?` or `&`) makes the RTMP config pass
                    // its arguments inline.
                    if (Regex.IsMatch(result.url, @"[?&]"))
                    {
                        Channel.SetRtmpConfig("rtmp_args", "inline");
                    }
                }
                else
                {
                    string error = result.error_desc;
                    if (string.IsNullOrEmpty(error))
                    {
                        error = result.message;
                    }
                    // Prefers `error_desc`, then `message`. Only when both are empty does it fall
                    // back to a generic exception.
                    streamArgs.Exception = !string.IsNullOrEmpty(error) ? new ShowMessageException(error) : new Exception("GetRtmp failed: site may be offline");

                }
            }
            catch (Exception e)
            {
                // Any exception becomes the stream error instead of being thrown to the caller.
                streamArgs.Exception = e;
            }
            success = streamArgs.Exception == null && !String.IsNullOrEmpty(Channel.RtmpUrl) && !String.IsNullOrEmpty(Channel.StreamName);
            return isRtmpValid = success;
        }
        /// <summary>
        /// Logs in with URL-encoded credentials. An empty response returns a default result with
        /// `success` false. An exception returns a localized error text, and the raw response is
        /// logged.
        /// </summary>
        public AccessTokenJson GetNewToken(string username, string password)
        {
            var result = new AccessTokenJson();
            string json = null;
            try
            {
                json = Utils.GenerateHttpWebRequestResponse(String.Format(ApiUrl + "token.php?client_id={0}&client_secret={1}&scope={2}&{3}&{4}", ClientId, ClientSecret, "channel_read", "username=" + UrlEncode(username), "password=" + UrlEncode(password)), "", "GET");

                if (!String.IsNullOrEmpty(json))
                {
                    result = Utils.FromJson<AccessTokenJson>(json);
                    result.username = username;
                }
            }
            catch (Exception e)
            {
                result.error_desc = mParent.GetLocalizedText("msgGeneralWebApiError");
                Utils.WriteToDebugView(json);
                Utils.LogException(e, json);
            }
            return result;
        }

        #region Private Members
        internal const char Xep = '@';
        private const string ValidRtmpUrlPattern = @"^(rtmp[ts]?)://[-A-Z0-9+&@#/%?=~_|$!:,.;]*[A-Z0-9+&@#/%=~_|$]";

        public string apiUrl = null;
        /// <summary>
        /// Read from the XML config on first use, with a built-in default. A value already placed
        /// in the public `apiUrl` field skips the config lookup.
        /// </summary>
        public string ApiUrl
        {
            get
            {
                if (apiUrl == null)
                {
                    var url = GetXmlConfig("config/apiUrl");
                    apiUrl = Utils.GetNodeValueDef(url, @"https://live.elnono.com/api_oauth/");
                }
                return apiUrl;
            }
        }

        public string testBandwidthUrl = null;
        /// <summary>
        /// The template's `{0}` is filled with the stream name. It is loaded and cached in the same
        /// way as `ApiUrl`.
        /// </summary>
        public string TestBandwidthUrl
        {
            get
            {
                if (testBandwidthUrl == null)
                {
                    var url = GetXmlConfig("config/bandwidthTestUrl");
                    testBandwidthUrl = Utils.GetNodeValueDef(url, @"rtmp://twoshot1001.live.g.elnono.com/test_bandwidth/{0}");
                }
                return testBandwidthUrl;
            }
        }

        #endregion

    }
}
