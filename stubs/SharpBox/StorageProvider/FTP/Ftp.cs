// Stand-in for SharpBox's AppLimit.CloudComputing.SharpBox.StorageProvider.FTP: the FTP server is the folder
// <CloudStorage.RootFolder>/FTP/, signed in with a user name and password (any password is accepted).
using System;

namespace AppLimit.CloudComputing.SharpBox.StorageProvider.FTP
{
    public class FtpConfiguration : ICloudStorageConfiguration
    {
        public FtpConfiguration(Uri serviceLocator)
        {
            ServiceLocator = serviceLocator;
        }

        public Uri ServiceLocator { get; set; }
    }

    internal class FtpStorageProvider : CloudStorageProvider
    {
        internal override string Name
        {
            get { return "FTP"; }
        }

        internal override bool TakesCredentials
        {
            get { return true; }
        }
    }
}
