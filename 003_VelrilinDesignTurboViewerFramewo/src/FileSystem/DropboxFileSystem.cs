/*
 * Exposes Dropbox as a cloud file system through the SharpBox Dropbox provider, pinned to API
 * version 1. A caller first gets an authorization URL, watches the browser URL until
 * IsAuthenticationComplete returns true, and then calls CompleteAuthentication to get and pass on
 * the access token. GetRemoteChanges reads the change history page by page from a cursor and
 * splits it into removed paths and added items with metadata. It returns the new cursor for the
 * next call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using AppLimit.CloudComputing.SharpBox;
using AppLimit.CloudComputing.SharpBox.StorageProvider.DropBox;

namespace Velrilin.Design.TurboViewer.Framework.FileSystem
{
  public class DropboxFileSystem : CloudFileSystemBase
  {
    private readonly string _applicationKey;
    private readonly string _applicationSecret;
    private readonly DropBoxConfiguration _configuration;

    private DropBoxRequestToken _authorizationRequestToken;

    public DropboxFileSystem(string applicationKey, string applicationSecret, LocalFileSystemBase localFileSystem, string localPath)
      : base(localFileSystem, "Dropbox", localPath, false)
    {
      _applicationKey = applicationKey;
      _applicationSecret = applicationSecret;
      _configuration = DropBoxConfiguration.GetStandardConfiguration();
      _configuration.APIVersion = DropBoxAPIVersion.V1;
    }

    #region Overrides

    /// <summary>
    /// The base class uses this configuration when it opens the storage connection.
    /// </summary>
    protected override ICloudStorageConfiguration Configuration
    {
      get { return _configuration; }
    }

    protected override CloudFileSystemChanges GetRemoteChanges(ref string historyCursor)
    {
      // A cursor that is carried over keeps each call limited to the changes made since the last
      // one.
      var changes = (DropBoxHistory)Storage.GetChanges(historyCursor);
      var changeCollection = changes.Changes.ToList();
      // Pages are fetched while HasMore is set, each one from the previous page's cursor, until
      // the whole history since the starting cursor has been gathered.
      while (changes.HasMore)
      {
        changes = (DropBoxHistory)Storage.GetChanges(changes.Cursor);
        changeCollection.AddRange(changes.Changes);
      }
      var result = new CloudFileSystemChanges();
      // A change with no metadata marks a deleted path. Any other change is an item that was added
      // or updated, keyed by its path.
      result.RemovedItems.AddRange(changeCollection.Where(c => c.Metadata == null).Select(c => c.Path));
      foreach (var dropBoxHistoryChange in changeCollection.Where(c => c.Metadata != null))
      {
        result.AddedItems.Add(dropBoxHistoryChange.Path, dropBoxHistoryChange.Metadata);
      }
      
      // The cursor of the last page is written back so the caller can pass it in next time.
      historyCursor = changes.Cursor;
      return result;
    }
    #endregion
    #region //Public

    public void CompleteAuthentication()
    {
      ICloudStorageAccessToken accessToken;
      try
      {
        // If the storage has no Dropbox provider yet, one is chosen from the configuration's type
        // name before the token request.
        var provider = Storage.Provider as DropBoxStorageProvider;
        if (provider == null)
        {
          Storage.SetProviderByConfigurationTypeName(_configuration.GetType().FullName);
          provider = Storage.Provider as DropBoxStorageProvider;
        }
        accessToken = provider.GetAccessToken(_configuration, _applicationKey, _applicationSecret);
      }
      catch (Exception exception)
      {
        var message = exception.Message;
        return;
      }
      // This overload hands the token to the base class's CompleteAuthentication.
      CompleteAuthentication(accessToken);
    }

    public string GetAuthenticationUrl()
    {
      var provider = Storage.Provider as DropBoxStorageProvider;
      if (provider == null)
      {
        Storage.SetProviderByConfigurationTypeName(_configuration.GetType().FullName);
        provider = Storage.Provider as DropBoxStorageProvider;
      }
      return provider.GetAuthenticationUrl(_configuration, _applicationKey, _applicationSecret);
    }

    /// <summary>
    /// A URL counts as the end of the flow only if it contains "/turboapp". For example,
    /// "…/turboapp?not_approved=true" returns true with denied set to true. A URL with that path
    /// and no such pair returns true with denied false.
    /// </summary>
    public bool IsAuthenticationComplete(string url, out bool denied)
    {
      var resultUri = new Uri(url, UriKind.Absolute);
      denied = false;
      if (!resultUri.ToString().Contains("/turboapp"))
      {
        return false;
      }

      if (!String.IsNullOrEmpty(resultUri.Query))
      {
        var queryValue = resultUri.Query.Replace("?", string.Empty);
        var keyValuePairs = queryValue.Split(new[] { "&" }, StringSplitOptions.RemoveEmptyEntries);
        foreach (var keyValuePair in keyValuePairs)
        {
          var keyValue = keyValuePair.Split(new[] {"="}, StringSplitOptions.RemoveEmptyEntries);
          // Key and value are compared without regard to case. A key with no value is ignored.
          if (keyValue[0].Trim().ToUpperInvariant() == "not_approved".ToUpperInvariant() && keyValue.Length > 1)
          {
            denied = keyValue[1].ToUpperInvariant() == "TRUE";
          }
        }
      }

      return true;
    }
    #endregion
  }
}
