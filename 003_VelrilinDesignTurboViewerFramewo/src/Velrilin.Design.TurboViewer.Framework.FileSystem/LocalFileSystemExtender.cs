namespace Velrilin.Design.TurboViewer.Framework.FileSystem
{
    public static class LocalFileSystemExtender
    {
        /// <summary>
        /// The name, without extension, of a file's preview image in its cache folder.
        /// </summary>
        public const string PrefixPreviewFile = "preview";
    }
}
