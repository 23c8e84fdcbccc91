using System.IO;
using AldeLia.Configuration;
using AldeLia.Handlers;
using AldeLia.Handlers.UiHandler;
using AldeLia.Interactors.Graphics;
using AldeLia.Services;
using AldeLia.Services.Graphics;
using AldeLia.Services.Graphics.Impl;
using AldeLia.Services.Windows;
using AldeLia.Services.Windows.Impl;
using IxveTec;
using IxveTec.Configuration;
using IxveTec.Providers;
using IxveTec.Services.Graphics;
using TinyIoC;

namespace AldeLia.App
{
    /// <summary>
    /// Builds the core (InjectController), registers the program's own services beside it and
    /// prepares the folders the databases open in.
    /// </summary>
    public class AppInitializer
    {
        public void Init()
        {
            var container = TinyIoCContainer.Current;
            InjectController.GetInstance().Init();

            // One configuration answers both for the core and for the program.
            var appConfig = new WindowsAppConfiguration();
            container.Register<IWinAppConfiguration>(appConfig);
            container.Register<IAppConfiguration>(appConfig);

            container.Register<IWebViewHandler, WebViewHandler>();
            container.Register<IAppMenu, AppMenuWF>();
            container.Register<IUiHandler, UiHandler>();
            container.Register<IAppUpdatesHandler, WinAppUpdatesHandler>();
            container.Register<IBookDownloaderWindows, BookDownloaderWindowsService>();
            container.Register<IStatisticsDispatcherService, StatisticsDispatcherService>();
            container.Register<IPictureRepository, PictureRepositoryImpl>();
            container.Register<IGraphicsService, WindowsGraphicsService>();
            container.Register<LoadPicturesUseCase>().AsMultiInstance();

            Directory.CreateDirectory(Path.GetDirectoryName(appConfig.AppDatabasePath));
            Directory.CreateDirectory(Path.GetDirectoryName(appConfig.AppBookStorageIndexDatabasePath));
            Directory.CreateDirectory(appConfig.AppCacheDirectoryPath);

            // Books are kept in the user's documents (AppDocumentsDir), where "Add books" copies them.
            FileSystemStorage.ExternalStoragePath = appConfig.AppExternalStorage;
        }
    }
}
