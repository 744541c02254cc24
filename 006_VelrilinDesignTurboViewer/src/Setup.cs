using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.Content;
using Android.OS;
using Android.Preferences;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Droid.Platform;
using Cirrious.CrossCore.Platform;
using Cirrious.MvvmCross.Binding.Droid.Binders.BindingDescriptions;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Cirrious.MvvmCross.Droid.Platform;
using Cirrious.MvvmCross.Droid.Views;
using Cirrious.MvvmCross.Plugins.DownloadCache;
using Cirrious.MvvmCross.Plugins.File;
using Cirrious.MvvmCross.Plugins.ResourceLoader;
using Cirrious.MvvmCross.Plugins.Visibility;
using Cirrious.MvvmCross.ViewModels;
using Velrilin.Design.TurboViewer.Business;
using Velrilin.Design.TurboViewer.Business.Export;
using Velrilin.Design.TurboViewer.Core;
using Velrilin.Design.TurboViewer.Core.SettingsManager;
using Velrilin.Design.TurboViewer.Core.UserInteraction;
using Velrilin.Design.TurboViewer.CustomControls;
using Velrilin.Design.TurboViewer.CustomControls.ColorPicker;
using Velrilin.Design.TurboViewer.CustomControls.DrawingView;
using Velrilin.Design.TurboViewer.CustomControls.ExpandableListView;
using Velrilin.Design.TurboViewer.CustomControls.PagerIndicator;
using Velrilin.Design.TurboViewer.CustomControls.PreviewControl;
using Velrilin.Design.TurboViewer.CustomControls.TabControl;
using Velrilin.Design.TurboViewer.Drawing;
using Velrilin.Design.TurboViewer.Export;
using Velrilin.Design.TurboViewer.Framework;
using Velrilin.Design.TurboViewer.Framework.Contacts.Repository;
using Velrilin.Design.TurboViewer.Framework.FileSystem;
using Velrilin.Design.TurboViewer.Framework.IoC;
using Velrilin.Design.TurboViewer.InAppPurchase;
using Velrilin.Design.TurboViewer.ProgressService;
using Velrilin.Design.TurboViewer.SettingsManager;
using Velrilin.Design.TurboViewer.UserInteraction;
using Velrilin.Design.TurboViewer.Views;
using Xamarin.Contacts;

namespace Velrilin.Design.TurboViewer
{
    using Environment = Android.OS.Environment;
    using Path = System.IO.Path;

    public class Setup : MvxAndroidSetup
    {
        public Setup(Context applicationContext) : base(applicationContext)
        {
        }

        protected override IList <Assembly> AndroidViewAssemblies
        {
            get
            {
                IList <Assembly> list = base.AndroidViewAssemblies;
                list.Add(typeof (BindableViewPager).Assembly);
                list.Add(typeof (global::Velrilin.Design.TurboViewer.CustomControls.DrawingView.DrawingView).Assembly);
                list.Add(typeof (CirclePageIndicator).Assembly);
                list.Add(typeof (global::Velrilin.Design.TurboViewer.CustomControls.ColorPicker.ColorPicker).Assembly);
                list.Add(typeof (BindableTabControlPager).Assembly);
                list.Add(typeof (TabPageIndicator).Assembly);
                list.Add(typeof (BindableWebView).Assembly);
                list.Add(typeof (CustomGridView).Assembly);
                list.Add(typeof (CustomExpandableListView).Assembly);
                return list;
            }
        }

        protected override IMvxApplication CreateApp()
        {
            return new global::Velrilin.Design.TurboViewer.Business.App();
        }

        protected override IMvxTrace CreateDebugTrace()
        {
            return new DebugTrace();
        }

        protected override void InitializeLastChance()
        {
            base.InitializeLastChance();

            global::Cirrious.MvvmCross.Plugins.File.PluginLoader.Instance.EnsureLoaded();
            global::Cirrious.MvvmCross.Plugins.DownloadCache.PluginLoader.Instance.EnsureLoaded();
            global::Cirrious.MvvmCross.Plugins.Visibility.PluginLoader.Instance.EnsureLoaded();
            global::Cirrious.MvvmCross.Plugins.ResourceLoader.PluginLoader.Instance.EnsureLoaded();

            //Initialize UserInteraction
            Mvx.RegisterSingleton(typeof (IUserInteraction), () => { return new global::Velrilin.Design.TurboViewer.UserInteraction.UserInteraction(); });

            //Initialize SettingsManager
            Mvx.RegisterSingleton(typeof (ISettingsManager), () => { return new global::Velrilin.Design.TurboViewer.SettingsManager.SettingsManager(ApplicationContext); });

            //Initialize ContactManager
            Mvx.RegisterSingleton(typeof (IContactManager), () => { return new global::Velrilin.Design.TurboViewer.UserInteraction.ContactManager(); });

            //Initialize Local File System
            LocalFileSystem.AbsolutePathExternalStorageDirectory = Environment.ExternalStorageDirectory.AbsolutePath;
            LocalFileSystem.PicturesDirectory = Environment.GetExternalStoragePublicDirectory(Environment.DirectoryPictures).AbsolutePath + Path.DirectorySeparatorChar;
            var localFileSystem = new LocalFileSystem();
            bool firstRun = !Directory.Exists(localFileSystem.GetRootPath());
            localFileSystem.Initialize();

            InstanceContainer container = ApplicationBase.InstanceResolver;

            container.RegisterType<IFileSystem>(localFileSystem, name: "Local");
            //register the same instance with its own type. 
            container.RegisterType<LocalFileSystem>(resolver => localFileSystem, singleton: true);
            container.RegisterType<Framework.FileSystem.FileManager>(resolver => new Framework.FileSystem.FileManager(AppEdition.GetSupportedExtensions, " - Copy", resolver.ResolveAll<IFileSystem>(),
                false) {CurrentDirectory = localFileSystem.RootDirectory}, singleton: true);

            //Initialize Drawing Controller
            var drawingController = new DrawingController(null);
            float scale = ApplicationContext.Resources.DisplayMetrics.ScaledDensity + 0.5f;
            drawingController.SetUIScale((int) scale);
            container.RegisterType<IDrawingController>(resolver => drawingController, singleton: true);

            //register the same instance with its own type. 
            container.RegisterType<DrawingController>(drawingController);

            InitializeEdition();

            //Initialize Export
            container.RegisterType<IExportAction>(resolver => new ExportAction());

            //Initialize ProgressService
            container.RegisterType<IProgressService>(resolver => new global::Velrilin.Design.TurboViewer.ProgressService.ProgressService(), singleton: true);

            if (AppEdition.GetDropboxSettings != null)
            {
                //Initialize Drobbox Cloud File System
                var dropBoxFileSystem = new DropboxFileSystem(AppEdition.GetDropboxSettings.Item1, AppEdition.GetDropboxSettings.Item2, localFileSystem, ".CloudStorages");
                dropBoxFileSystem.Initialize();
                container.RegisterType<IFileSystem>(dropBoxFileSystem, name: "Dropbox");
                //register the same instance with its own type. 
                container.RegisterType<DropboxFileSystem>(dropBoxFileSystem);
            }

            if (AppEdition.GetBoxNetSettings != null)
            {
                //Initialize Box.Net Cloud File System
                var boxNetFileSystem = new BoxNetApiFileSystem(AppEdition.GetBoxNetSettings.Item1, AppEdition.GetBoxNetSettings.Item2, AppEdition.GetBoxNetSettings.Item3, localFileSystem, ".CloudStorages");
                boxNetFileSystem.Initialize();
                container.RegisterType<IFileSystem>(boxNetFileSystem, name: "Box.Net");
                //register the same instance with its own type. 
                container.RegisterType<BoxNetApiFileSystem>(boxNetFileSystem);
            }

            //Initialize ContactRepository
            var addressBook = new AddressBook(ApplicationContext);
            var contactRepository = new ContactRepository(addressBook);
            container.RegisterType<ContactRepository>(resolver => contactRepository, singleton: true);

            //Initialize TsContactRepository
            var tsContactRepository = new TsContactRepository(contactRepository, localFileSystem);
            container.RegisterType<TsContactRepository>(resolver => tsContactRepository);
            tsContactRepository.LoadContactsList();

            //Initialize Default Files
            ISharedPreferences preferences = PreferenceManager.GetDefaultSharedPreferences(ApplicationContext);
            bool firstRunOfTheApp = preferences.GetBoolean("AppIsInstalled", false);
            if (!firstRunOfTheApp || firstRun)
            {
                //Copy default files
                CopyDefaultFiles("DocumentsDefault", localFileSystem.GetRootPath());

                ISharedPreferencesEditor editor = preferences.Edit();
                editor.PutBoolean("AppIsInstalled", true);
                editor.Commit();
            }

            CopyDefaultFiles("System", localFileSystem.GetSystemFolderPath());
            CopyDefaultFiles("TV_fonts", localFileSystem.GetFontsFolderPath());

            if (AppEdition.IsWebBannerAllowed)
            {
                //Velrilin Web Banners
                CopyDefaultFiles("DocumentsWebBanner", localFileSystem.GetWebBannerFolderPath());
                CopyDefaultFiles("DocumentsWebBanner/images", Path.Combine(localFileSystem.GetWebBannerFolderPath(), "images"));

                new Thread(() =>
                {
                    ISettingsManager manager = Mvx.Resolve<ISettingsManager>();
                    manager.BannerVersion = WebBannerHelper.Update(manager.BannerVersion);
                }).Start();
            }
        }

        protected override IMvxAndroidViewPresenter CreateViewPresenter()
        {
            var presenter = new CustomPresenter();
            Mvx.RegisterSingleton<ICustomPresenter>(presenter);
            return presenter;
        }

        private void CopyDefaultFiles(string appFolderName, string deviceFolderName)
        {
            Action<string, string> copyFile = (resourcePath, filePath) =>
            {
                Mvx.Resolve<IMvxResourceLoader>().GetResourceStream(resourcePath,
                    stream =>
                    {
                        FileStream outputStream = File.Create(filePath);
                        stream.CopyTo(outputStream);
                        stream.Flush();
                        outputStream.Flush();
                        outputStream.Close();
                        stream.Close();
                    });
            };

            CreateDirectoryIfNeeded(deviceFolderName);

            string[] filesNames = ApplicationContext.Assets.List(appFolderName);
            switch (appFolderName)
            {
                case "DocumentsDefault":
                    foreach (string file in filesNames)
                    {
                        string resourcePath = appFolderName + "/" + file;

                        string filePath = Path.Combine(deviceFolderName, file);
                        copyFile(resourcePath, filePath);

                        //Copy preview for default file
                        string output = LocalFileSystem.GetInstance().GetCacheFolderPath(Path.Combine(deviceFolderName, file));
                        var previewPath = Path.Combine(output, LocalFileSystemExtender.PrefixPreviewFile + ".png");
                        //Create preview only if it doesn't exist
                        if (!File.Exists(previewPath))
                        {
                            var previewPng = file + ".png";
                            var previewList = ApplicationContext.Assets.List("DocumentsDefaultPreview");
                            var searchPreview = previewList.FirstOrDefault(previewPng.Equals);
                            if (searchPreview != null)
                            {
                                CreateDirectoryIfNeeded(output);
                                resourcePath = appFolderName + "Preview/" + previewPng;
                                copyFile(resourcePath, previewPath);
                            }
                        }
                    }
                    break;
                default:
                    foreach (string file in filesNames)
                    {
                        string resourcePath = appFolderName + "/" + file;

                        string filePath = Path.Combine(deviceFolderName, file);

                        if (!file.Equals("images") && !File.Exists(filePath))
                        {
                            copyFile(resourcePath, filePath);
                        }
                    }
                    break;
            }
        }

        private void CreateDirectoryIfNeeded(string directory)
        {
            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }
        }

        private void InitializeEdition()
        {
            var edition = ApplicationEdition.Viewer;

#if FULLVERSION
            edition = ApplicationEdition.Full;
#endif

            AppEdition.ApplicationBaseEdition = edition;
            AppEdition.ApplicationEdition = edition;

            if (!AppEdition.IsUpgradeSupportedViewer && !AppEdition.IsUpgradeSupportedSite)
            {
                return;
            }
            PurchaseProductType purchaseProduct = FeatureSet.GetMaxPurchasedProduct();
            if (purchaseProduct != PurchaseProductType.None)
            {
                AppEdition.ApplicationEdition = FeatureSet.Edition(purchaseProduct);
            }
        }
    }
}
