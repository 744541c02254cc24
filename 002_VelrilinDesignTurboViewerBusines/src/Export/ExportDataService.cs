/*
 * Builds the list item models behind the export screens: the destinations, the export types with
 * estimated sizes, and rows for file system entries. Which items appear depends on AppEdition
 * flags and on which provider settings exist. Icons come from GetImage, which turns an extension
 * or key into a drawable resource name.
 */
namespace Velrilin.Design.TurboViewer.Business.Export
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;

    using Core.MVVM;

    using Framework;
    using Framework.FileSystem;

    public static class ExportDataService
    {
        /// <summary>
        /// Manage Contacts and Mail are always first. Each cloud provider is added only when its
        /// settings getter is non-null. All cloud entries share the CloudStorage type, so only Text
        /// tells them apart.
        /// </summary>
        public static List<IListItemModel> GetDestinationItems()
        {
            var items = new List<IListItemModel>
            {
                new ExportDestinationInfo
                {
                    Text = "Manage Contacts",
                    DestinationType = ExportDestinationType.ManageContacts,
                    Image = "res:@drawable/contacts_icon"
                },
                new ExportDestinationInfo
                {
                    Text = "Mail",
                    DestinationType = ExportDestinationType.Mail,
                    Image = "res:@drawable/mail_icon"
                }
            };

            // Checks for presence of providers export.
            if (AppEdition.GetDropboxSettings != null)
            {
                items.Add(new ExportDestinationInfo
                {
                    Text = "Dropbox",
                    DestinationType = ExportDestinationType.CloudStorage,
                    Image = "res:@drawable/dropbox_icon"
                });
            }

            if (AppEdition.GetBoxNetSettings != null)
            {
                items.Add(new ExportDestinationInfo
                {
                    
                    Text = "Box.Net",
                    DestinationType = ExportDestinationType.CloudStorage,
                    Image = "res:@drawable/box_icon"
                });
            }

            if (AppEdition.GetWebDavSettings != null)
            {
                items.Add(new ExportDestinationInfo
                {
                    Text = "WebDav",
                    DestinationType = ExportDestinationType.CloudStorage,
                    Image = "res:@drawable/webdav_icon"
                });
            }

            if (AppEdition.GetFtpSettings != null)
            {
                items.Add(new ExportDestinationInfo
                {
                    Text = "FTP",
                    DestinationType = ExportDestinationType.CloudStorage,
                    Image = "res:@drawable/ftp_icon"
                });
            }

            return items;
        }

        /// <summary>
        /// Details hold estimated sizes formatted by Size. markupLength adds up the markup resource
        /// files that exist, and is 0 when markup is not allowed or no markup path is set. Example
        /// for HTML: an original of 1048576 bytes plus 280000 plus 0 markup gives 1328576, shown as
        /// "1.27 MB". The order is fixed: Original, Screenshot, the optional items, then No
        /// Attachment last.
        /// </summary>
        public static List<IListItemModel> GetExportTypeItems(IDrawingController drawingController)
        {
            var file = drawingController.LoadedFile;
            var markupDataPath = AppEdition.IsMarkupAllowed ? file.MarkupDataPath : null;
            // Resource files that do not exist add 0 to the total.
            long markupLength = string.IsNullOrEmpty(markupDataPath)
                ? 0
                : drawingController.GetAllMarkupResources(markupDataPath).Item2.Select(item => Path.Combine(markupDataPath, item.Path)).Sum(path => File.Exists(path) ? new FileInfo(path).Length : 0);
            var originFileLength = file.Length;
            string extension = file.Extension;

            var items = new List<IListItemModel>();

            items.AddRange(new[] 
                { 
                    new ExportItem 
                    {
                        // The extension is shown upper-cased as the file reports it. Details are
                        // left empty for a zero length.
                        Text = string.Format("Original File ({0})", extension.ToUpperInvariant()),
                        Image = GetImage(extension),
                        Details = originFileLength > 0 ? originFileLength.Size() : string.Empty,
                        FileType = ExportFileType.Original,
                        Extension = extension
                    }
                });

            items.AddRange(new[] 
            {
                new ExportItem 
                {
                    // The fixed estimate 204800 is shown as "200.0 KB".
                    Text = "Screenshot (.JPG)",
                    Image = GetImage("jpg"),
                    Details = 204800L.Size(),
                    FileType = ExportFileType.Screenshot,
                    Extension = ".jpg"
                }
            });

            if (AppEdition.IsExportAllowed && AppEdition.IsMarkupAllowed)
            {
                items.AddRange(new[] 
                { 
                    new ExportItem
                    {
                        Text = "TurboApps File (.TAP)",
                        Image = GetImage("tap"),
                        Details = (originFileLength + markupLength).Size(),
                        FileType = ExportFileType.Tap,
                        Extension = ".tap"
                    },

                    new ExportItem
                    {
                        Text = "Markups Only (.DWG)",
                        Image = GetImage("dwg_markup"),
                        FileType = ExportFileType.Dwg,
                        Extension = ".dwg"
                    }
                });
            }

            if (AppEdition.IsExportAllowed && AppEdition.IsHtmlReportsAllowed)
            {
                items.AddRange(new[] 
                { 
                    new ExportItem
                    {
                        Text = "HTML Bundle (.ZIP)",
                        Image = GetImage("zip"),
                        Details = (originFileLength + 280000 + markupLength).Size(),
                        FileType = ExportFileType.Html,
                        Extension = ".zip"
                    }
                });
            }

            if (AppEdition.IsPdfReportAllowed)
            {
                items.AddRange(new[] 
                { 
                    new ExportItem
                    {
                        Text = "Report",
                        Image = GetImage("pdf"),
                        Details = (204800 + markupLength).Size(),
                        FileType = ExportFileType.Report,
                        Extension = ".pdf"
                    },

                    new ExportItem
                    {
                        Text = "Punch List Report",
                        Image = GetImage("pdf"),
                        Details = (204800 + markupLength).Size(),
                        FileType = ExportFileType.PunchList,
                        Extension = ".pdf"
                    }
                });
            }

            items.AddRange(new[]
            {
                new ExportItem
                {
                    Text = "No Attachment",
                    Image = GetImage("empty"),
                    FileType = ExportFileType.Blank,
                    Extension = string.Empty
                }
            });

            return items;
        }

        /// <summary>
        /// Directories get the folder icon and only their last write time. Files get their size
        /// followed by the time, both in the current culture's "g" format. T needs a parameterless
        /// constructor, because the item is created with new T.
        /// </summary>
        public static T GetIListItemModel<T>(IFileSystemItem file) where T : IListItemModel, new()
        {
            var isDirectory = file is IDirectory;

            var image = isDirectory
                ? "res:@drawable/folder_blue"
                : GetImage(Path.GetExtension(file.Path));
            var details = isDirectory
                ? file.LastWriteTime.ToString("g", CultureInfo.CurrentCulture)
                : file.Length.Size() + " " + file.LastWriteTime.ToString("g", CultureInfo.CurrentCulture);

            var item = new T
            {
                Text = file.Name,
                Image = image,
                Details = details,
            };

            return item;
        }

        private static string GetImage(string extension)
        {
            extension = extension.ToLowerInvariant().Replace(".", string.Empty);
            return _extensions.Contains(extension)
                ? string.Format("res:@drawable/document_{0}_64", extension)
                : "res:@drawable/document_other_64";
        }

        /// <summary>
        /// Besides real extensions, this holds "dwg_markup" and "empty", the keys
        /// GetExportTypeItems passes for the markup and no-attachment icons.
        /// </summary>
        private static readonly string[] _extensions = new[] { "dgn", "dwg", "dwg_markup", "dxf", "pdf", "shx", "tap", "zip", "jpg", "empty" };
    }
}
