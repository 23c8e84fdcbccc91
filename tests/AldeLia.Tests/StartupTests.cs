using AldeLia.Configuration;
using AldeLia.Handlers;
using AldeLia.Handlers.UiHandler;
using AldeLia.Services;
using AldeLia.Services.Graphics;
using AldeLia.Services.Windows;
using IxveTec.Configuration;
using IxveTec.Handlers;
using IxveTec.Services.Graphics;
using Xunit;

namespace AldeLia.Tests
{
    public class StartupTests
    {
        [Fact]
        public void StartPathBuildsServicesAndMainForm()
        {
            Assert.Same(TestServices.Resolve<IAppConfiguration>(), TestServices.Resolve<IWinAppConfiguration>());
            Assert.NotNull(TestServices.Resolve<IGraphicsService>());
            Assert.NotNull(TestServices.Resolve<IPictureRepository>());
            Assert.NotNull(TestServices.Resolve<IDataRequestHandler>());

            using (var form = new MainForm())
            {
                var uiHandler = TestServices.Resolve<IUiHandler>();
                Assert.Same(form, uiHandler.MainForm);
                Assert.Same(TestServices.Resolve<IAppUpdatesHandler>(), TestServices.Resolve<IAppUpdatesHandler>());
                Assert.NotNull(TestServices.Resolve<IBookDownloaderWindows>());
                TestServices.Resolve<IStatisticsDispatcherService>().Stop();
            }
        }
    }
}
