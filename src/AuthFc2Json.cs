/*
 * Defines the JSON shapes returned by the web API. Most of them inherit `ErrorJson`, so each
 * response carries `success` and error fields that callers check before reading data.
 * `AccessTokenJson` also defines the key names for storing a token in a service profile.
 */
using System;
using System.Collections.Generic;
using SplitMediaLabs.Xsplit.AddinFramework;

namespace elnono
{
    /// <summary>
    /// `bandwidth_url` takes precedence over the configured test URL during bandwidth tests.
    /// </summary>
    public class UserSettingsJson : ErrorJson
    {
        public int max_bitrate;
        public string bandwidth_url;
    }

    class AppSettingsJson : ErrorJson
    {
        public string register_url;
    }

    public class AccessTokenJson : ErrorJson
    {
        public string access_token;
        public string refresh_token;
        public string scope;
        public int expires_in;
        public string token_type;
        public string username;
        public string password;

        /// <summary>
        /// These names are the `ServiceProperties` keys that `CreateNewAccount` writes and
        /// `LoadToken` reads.
        /// </summary>
        public const string AccessTokenName = "access_token";
        public const string RefreshTokenName = "refresh_token";
        public const string ScopeName = "scope";
        public const string ExpiresInName = "expires_in";
        public const string UsernameName = "username";
        public const string PasswordName = "password";
    }

    public class ChannelsJson : ErrorJson
    {
        /// <summary>
        /// Only the first entry is read, and its `_id` becomes the stream name.
        /// </summary>
        public List<ChannelJson> channels;
    }

    public class ChannelJson
    {
        public string name;
        public string description;
        public string game;
        public string created_at;
        public string _id;
        public string url;
    }

    public class RtmpJson : ErrorJson
    {
        /// <summary>
        /// The RTMP publish URL. In a bandwidth test, the digits before its `?` become the stream
        /// id.
        /// </summary>
        public string url;
    }

    public class LiveStatsJson : ErrorJson
    {
        public StatsJson channel;
    }

    public class StatsJson
    {
        public int viewers;
        public int followers;
        public DateTime broadcast_start;
    }

    /// <summary>
    /// `success` defaults to false, so a response object that was never filled from JSON counts as
    /// a failure.
    /// </summary>
    public class ErrorJson
    {
        public bool success;

        public string error_code;
        public string error_desc;
        public string message;
        public const string ErrorCodeName = "error_code";
    }

    /// <summary>
    /// Possible values of `error_code` in API error responses.
    /// </summary>
    public class ErrorCodes
    {
        public const string ApplicationDenied = "application-denied";
        public const string AccessDenied = "access-denied";
        public const string TokenNotSent = "token-not-sent";
        public const string TokenNotFound = "token-not-found";
        public const string TokenExpired = "token-expired";
        public const string TokenScopeInsufficient = "token-scope-insufficient";
    }
}
