/*
 * Connects a cloud file system to the SharpBox BoxNet storage provider and runs its authorization
 * flow. GetAuthenticationUrl builds the URL to open, IsAuthenticationComplete checks each
 * navigated URL for the redirect and a "not_approved" flag, and CompleteAuthentication turns the
 * code in the final redirect URL into an access token for the base class. Both provider-using
 * methods switch Storage to the BoxNet provider first if it holds another provider or none.
 */
using System;
using AppLimit.CloudComputing.SharpBox;
using AppLimit.CloudComputing.SharpBox.StorageProvider.BoxNet;

namespace Velrilin.Design.TurboViewer.Framework.FileSystem
{
    public class BoxNetApiFileSystem : CloudFileSystemBase
    {
        readonly string _applicationId;
        /// <summary>
        /// The id and secret are passed only when building the authorization URL; the redirect URL
        /// is used both there and to recognise the redirect later.
        /// </summary>
        readonly string _applicationSecret;
        readonly string _redirectUrl;
        readonly BoxNetConfiguration _configuration;

        public BoxNetApiFileSystem(string applicationId, string applicationSecret, string redirectUrl, LocalFileSystemBase localFileSystem, string localPath)
            : base(localFileSystem, "BoxNet", localPath, false)
        {
            _applicationId = applicationId;
            _applicationSecret = applicationSecret;
            _redirectUrl = redirectUrl;
            // Fetched once per instance; its runtime type's full name is what selects the BoxNet
            // provider on Storage.
            _configuration = BoxNetConfiguration.GetBoxNetConfiguration();
        }

        protected override ICloudStorageConfiguration Configuration
        {
            get
            {
                return _configuration;
            }
        }

        protected override CloudFileSystemChanges GetRemoteChanges(ref string historyCursor)
        {
            throw new NotImplementedException();
        }

        public void CompleteAuthentication(Uri authorizationUrl)
        {
            ICloudStorageAccessToken accessToken;
            try
            {
                var accessCode = BoxNetStorageProviderTools.GetAccessCode(authorizationUrl);
                // If Storage currently holds a different provider the cast yields null, so the
                // provider is replaced by type name before the token request.
                var boxProvider = Storage.Provider as BoxNetStorageProvider;
                if (boxProvider == null)
                {
                    Storage.SetProviderByConfigurationTypeName(_configuration.GetType().FullName);
                    boxProvider = Storage.Provider as BoxNetStorageProvider;
                }

                accessToken = boxProvider.GetAccessToken(accessCode);
            }
            catch
            {
                // Any failure in code extraction, provider setup or token exchange returns here,
                // so base.CompleteAuthentication is not called and no token is stored.
                return;
            }

            base.CompleteAuthentication(accessToken);
        }

        public string GetAuthenticationUrl()
        {
            var storageProvider = Storage.Provider as BoxNetStorageProvider;
            if (storageProvider == null)
            {
                Storage.SetProviderByConfigurationTypeName(_configuration.GetType().FullName);
                storageProvider = Storage.Provider as BoxNetStorageProvider;
            }
            return storageProvider.GetAuthenticationUrl(_configuration, _applicationId, _applicationSecret, _redirectUrl);
        }

        public bool IsAuthenticationComplete(string url, out bool denied)
        {
            // Throws UriFormatException when the string is not an absolute URL.
            var uri = new Uri(url, UriKind.Absolute);
            denied = false;
            // Navigation that has not reached the redirect URL returns false and leaves denied
            // false.
            if (!BoxNetStorageProviderTools.IsAuthorizationRedirectUrl(uri, _redirectUrl))
                return false;
            if (!string.IsNullOrEmpty(uri.Query))
            {
                // Example: "?code=x&not_approved=true" splits into "code=x" and
                // "not_approved=true"; the key matches ignoring case and denied becomes true only
                // for the value "true" in any casing.
                var query = uri.Query.Replace("?", string.Empty);
                var parts = query.Split(new string[] { "&" }, StringSplitOptions.RemoveEmptyEntries);
                foreach (var part in parts)
                {
                    var keyValue = part.Split(new string[] { "=" }, StringSplitOptions.RemoveEmptyEntries);

                    if (keyValue[0].Trim().ToUpperInvariant() == "not_approved".ToUpperInvariant())
                    {
                        if (keyValue.Length > 1)
                            denied = keyValue[1].ToUpperInvariant() == "TRUE";
                    }
                }
            }
            // True once the redirect is reached, whether approved or not; callers must check
            // denied before calling CompleteAuthentication.
            return true;
        }
    }
}
