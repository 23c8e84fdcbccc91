using AldeLia.Configuration;
using AldeLia.Handlers;
using AldeLia.Handlers.UiHandler;
using AldeLia.Services;
using AldeLia.Services.Graphics;
using AldeLia.Services.Windows;
using IxveTec.Configuration;
using IxveTec.Handlers;
using IxveTec.Providers;
using IxveTec.Services.Graphics;
using Xunit;

namespace AldeLia.Tests
{
    public class StartupTests
    {
        [Fact]
        public void StartPathBuildsServicesAndMainForm()
        {
            TestServices.OnUiThread(() =>
            {
                Assert.Same(TestServices.Resolve<IAppConfiguration>(), TestServices.Resolve<IWinAppConfiguration>());
                Assert.NotNull(TestServices.Resolve<IGraphicsService>());
                Assert.NotNull(TestServices.Resolve<IPictureRepository>());
                Assert.NotNull(TestServices.Resolve<IDataRequestHandler>());

                using (var form = new MainForm())
                {
                    Assert.Same(form, TestServices.Resolve<IUiHandler>().MainForm);
                    Assert.Same(TestServices.Resolve<IAppUpdatesHandler>(), TestServices.Resolve<IAppUpdatesHandler>());
                    Assert.NotNull(TestServices.Resolve<IBookDownloaderWindows>());
                    TestServices.Resolve<IStatisticsDispatcherService>().Stop();
                }
            });
        }

        /// <summary>
        /// With the renderer stand-in: the welcome page reports its screen, and a click dispatched
        /// on its button runs the page's script, whose action leads to the login screen.
        /// </summary>
        [Fact]
        public void WelcomePageActionLeadsToLogin()
        {
            TestServices.Resolve<IAccountManager>().CurrentUser = null;
            TestServices.WithMainForm((webView, uiHandler) =>
            {
                Assert.True(TestServices.WaitFor(() => webView.CurrentNavigationId == "welcome"));
                Assert.Equal(UiNavigationScreens.welcome, uiHandler.CurrentScreen);

                webView.GetElementById("btn-authorization").RaiseEvent("onclick");

                Assert.True(TestServices.WaitFor(() => webView.CurrentNavigationId == "login"));
                Assert.Equal(UiNavigationScreens.loginPage, uiHandler.CurrentScreen);
            });
        }
    }
}
