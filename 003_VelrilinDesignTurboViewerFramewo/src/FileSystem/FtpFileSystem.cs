/*
 * Connects to an FTP server as a cloud file system through the SharpBox FTP provider. The server
 * address and credentials given at authentication are stored in the configuration and passed to
 * the base class. Change history is not available, so asking for remote changes throws
 * NotSupportedException.
 */
using System;

using AppLimit.CloudComputing.SharpBox;
using AppLimit.CloudComputing.SharpBox.StorageProvider;
using AppLimit.CloudComputing.SharpBox.StorageProvider.FTP;

using CSLib.Net.Annotations;

namespace Velrilin.Design.TurboViewer.Framework.FileSystem
{
  public class FtpFileSystem : CloudFileSystemBase
  {
    private readonly FtpConfiguration _configuration;

    public FtpFileSystem([NotNull] string url, [NotNull] LocalFileSystemBase localFileSystem, [NotNull] string localPath)
      :base(localFileSystem, "FTP", localPath, false)
    {
      _configuration = new FtpConfiguration(new Uri(url));
    }

    #region Overrides

    protected override ICloudStorageConfiguration Configuration
    {
      get { return _configuration; }
    }
    #endregion
    #region //Public

    public void CompleteAuthentication([NotNull] Uri serverUrl, [NotNull] string userName, [NotNull] string password)
    {
      // The service locator is set first, so the configuration points at the server that the
      // credentials are for.
      _configuration.ServiceLocator = serverUrl;
      CompleteAuthentication(new GenericNetworkCredentials
                               {Url = serverUrl.ToString(), UserName = userName, Password = password, ServerUrl = serverUrl});

    }
    #endregion

    protected override CloudFileSystemChanges GetRemoteChanges(ref string historyCursor)
    {
      throw new NotSupportedException();
    }
  }
}
