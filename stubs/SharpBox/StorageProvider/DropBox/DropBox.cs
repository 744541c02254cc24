// Stand-in for SharpBox's AppLimit.CloudComputing.SharpBox.StorageProvider.DropBox: Dropbox over the folder
// <CloudStorage.RootFolder>/Dropbox/, with a sign-in that accepts (a request token handed out with the
// sign-in page's address is exchanged for an access token) and a change feed over the folder.
using System.Collections.Generic;

namespace AppLimit.CloudComputing.SharpBox.StorageProvider.DropBox
{
    public enum DropBoxAPIVersion
    {
        V1
    }

    public class DropBoxConfiguration : ICloudStorageConfiguration
    {
        /// <summary>
        /// The address the app registered for the end of sign-in (the app knows it by "/turboapp").
        /// </summary>
        internal const string AuthorizationCallBack = "http://localhost/turboapp";

        public DropBoxAPIVersion APIVersion { get; set; }

        public static DropBoxConfiguration GetStandardConfiguration()
        {
            return new DropBoxConfiguration();
        }
    }

    /// <summary>
    /// A request token: handed out with the sign-in page, exchanged for an access token once signed in.
    /// </summary>
    public class DropBoxRequestToken
    {
        internal DropBoxRequestToken(string value)
        {
            Value = value;
        }

        internal string Value { get; private set; }
    }

    public class DropBoxStorageProvider : CloudStorageProvider
    {
        private DropBoxRequestToken _requestToken;

        internal override string Name
        {
            get { return "Dropbox"; }
        }

        internal override bool TakesCredentials
        {
            get { return false; }
        }

        /// <summary>
        /// The sign-in page for a new request token; its callback is the app's registered address with
        /// that token.
        /// </summary>
        public string GetAuthenticationUrl(DropBoxConfiguration configuration, string consumerKey, string consumerSecret)
        {
            _requestToken = new DropBoxRequestToken(NewSecret());
            var query = "oauth_token=" + _requestToken.Value + "&oauth_consumer_key=" + System.Uri.EscapeDataString(consumerKey);
            return GetAuthorizationUrl(query, DropBoxConfiguration.AuthorizationCallBack + "?oauth_token=" + _requestToken.Value);
        }

        /// <summary>
        /// Exchanges the request token of the last sign-in page for a new access token.
        /// </summary>
        public ICloudStorageAccessToken GetAccessToken(DropBoxConfiguration configuration, string consumerKey, string consumerSecret)
        {
            if (_requestToken == null)
            {
                throw new System.UnauthorizedAccessException("No sign-in was started.");
            }

            _requestToken = null;
            return IssueToken();
        }
    }

    public class DropBoxHistory
    {
        internal DropBoxHistory(List<DropBoxHistoryChange> changes, string cursor, bool hasMore)
        {
            Changes = changes;
            Cursor = cursor;
            HasMore = hasMore;
        }

        public List<DropBoxHistoryChange> Changes { get; private set; }

        public string Cursor { get; private set; }

        public bool HasMore { get; private set; }
    }

    /// <summary>
    /// One changed path; a removed entry has no metadata.
    /// </summary>
    public class DropBoxHistoryChange
    {
        internal DropBoxHistoryChange(string path, ICloudFileSystemEntry metadata)
        {
            Path = path;
            Metadata = metadata;
        }

        public string Path { get; private set; }

        public ICloudFileSystemEntry Metadata { get; private set; }
    }
}
