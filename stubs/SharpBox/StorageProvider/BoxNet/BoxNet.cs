// Stand-in for SharpBox's AppLimit.CloudComputing.SharpBox.StorageProvider.BoxNet: Box over the folder
// <CloudStorage.RootFolder>/Box.Net/, signed in with a user name and password or through a sign-in that
// accepts (an access code, handed to the app's redirect address, is exchanged for an access token).
using System;
using System.Linq;

namespace AppLimit.CloudComputing.SharpBox.StorageProvider.BoxNet
{
    public class BoxNetConfiguration : ICloudStorageConfiguration
    {
        public static BoxNetConfiguration GetBoxNetConfiguration()
        {
            return new BoxNetConfiguration();
        }
    }

    public class BoxNetStorageProvider : CloudStorageProvider
    {
        private string _accessCode;

        internal override string Name
        {
            get { return "Box.Net"; }
        }

        internal override bool TakesCredentials
        {
            get { return true; }
        }

        /// <summary>
        /// The sign-in page; its callback is the redirect address with a new access code.
        /// </summary>
        public string GetAuthenticationUrl(BoxNetConfiguration configuration, string clientId, string clientSecret, string redirectUrl)
        {
            _accessCode = NewSecret();
            var callback = redirectUrl + (redirectUrl.Contains("?") ? "&" : "?") + "code=" + _accessCode;
            return GetAuthorizationUrl("response_type=code&client_id=" + Uri.EscapeDataString(clientId), callback);
        }

        /// <summary>
        /// Exchanges the access code of the last sign-in page for a new access token.
        /// </summary>
        public ICloudStorageAccessToken GetAccessToken(string accessCode)
        {
            if (_accessCode == null || accessCode != _accessCode)
            {
                throw new UnauthorizedAccessException("Unknown access code.");
            }

            _accessCode = null;
            return IssueToken();
        }
    }

    public static class BoxNetStorageProviderTools
    {
        public static bool IsAuthorizationRedirectUrl(Uri url, string redirectUrl)
        {
            return string.Equals(url.GetLeftPart(UriPartial.Path), new Uri(redirectUrl).GetLeftPart(UriPartial.Path),
                StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The code parameter of the redirect address (null when it has none).
        /// </summary>
        public static string GetAccessCode(Uri authorizationUrl)
        {
            return authorizationUrl.Query.TrimStart('?')
                .Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(p => p.Split(new[] { '=' }, 2))
                .Where(p => p.Length == 2 && p[0] == "code")
                .Select(p => Uri.UnescapeDataString(p[1]))
                .FirstOrDefault();
        }

        /// <summary>
        /// Whether a token can be used at all: an issued token with a value, or credentials with a user
        /// name. Whether the server takes it is found out on opening the storage.
        /// </summary>
        public static bool IsValidAccessToken(ICloudStorageAccessToken token)
        {
            var issued = token as OAuthToken;
            var credentials = token as GenericNetworkCredentials;
            return (issued != null && !string.IsNullOrEmpty(issued.Value))
                || (credentials != null && !string.IsNullOrEmpty(credentials.UserName));
        }
    }
}
