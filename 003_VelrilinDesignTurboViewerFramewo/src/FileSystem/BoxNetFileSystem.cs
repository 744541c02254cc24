/*
 * Connects the shared cloud file system to Box.Net through SharpBox. The constructor names the
 * local folder "Box.Net" and passes false for incremental updates, so the base class never runs
 * its incremental sync path. It decides freshness from the age of cached directories instead.
 * User-name and password credentials are wrapped and handed to the base authentication, which
 * opens the storage and saves the token.
 */
using System;
using AppLimit.CloudComputing.SharpBox;
using AppLimit.CloudComputing.SharpBox.Logging;
using AppLimit.CloudComputing.SharpBox.StorageProvider;
using AppLimit.CloudComputing.SharpBox.StorageProvider.BoxNet;
using AppLimit.CloudComputing.SharpBox.StorageProvider.DropBox;

namespace Velrilin.Design.TurboViewer.Framework.FileSystem
{
   public class BoxNetFileSystem : CloudFileSystemBase
   {
      private readonly BoxNetConfiguration _configuration;
      private DropBoxRequestToken _authorizationRequestToken;

      public BoxNetFileSystem( LocalFileSystemBase localFileSystem, string localPath ) 
         : base(localFileSystem, "Box.Net", localPath, false)
      {
         // The configuration is fetched once here, and every storage open reuses it through the
         // Configuration property.
         _configuration = BoxNetConfiguration.GetBoxNetConfiguration(); 
      }

      protected override ICloudStorageConfiguration Configuration
      {
         get { return _configuration; }
      }

      protected override CloudFileSystemChanges GetRemoteChanges( ref string historyCursor )
      {
         // This provider has no change feed, which fits the false incremental flag passed to the
         // base constructor.
         throw new NotSupportedException();
      }

      /// <summary>
      /// Uses specified credentials for authentication when request auth is pending
      /// </summary>
      public void CompleteAuthentication( string userName, string password )
      {
         // The base method opens the storage with these credentials. It writes a token file
         // holding only the URL and user name, so the password is not stored on disk.
         CompleteAuthentication( new GenericNetworkCredentials
         {
            UserName = userName,
            Password = password
         } );
      }
      
   }
}
