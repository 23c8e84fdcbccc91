/*
 * Checks the program's start wiring, done once by AppInitializer when TestServices first loads.
 * One configuration object serves both configuration interfaces, and a new main form becomes the
 * UI handler's MainForm. A click on the welcome page then leads to the login screen.
 */
using AldeLia.Configuration;
using AldeLia.Handlers;
using AldeLia.Handlers.UiHandler;
using AldeLia.Services;
using IxveTec.Configuration;
using IxveTec.Providers;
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
                // Both interfaces resolve to the same object, so settings read through either one
                // agree.
                Assert.Same(TestServices.Resolve<IAppConfiguration>(), TestServices.Resolve<IWinAppConfiguration>());

                using (var form = new MainForm())
                {
                    Assert.Same(form, TestServices.Resolve<IUiHandler>().MainForm);
                    // Stopped before the form is disposed, so no statistics sender keeps running
                    // into later tests.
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
            // With no user signed in, the window opens on the welcome screen asserted below.
            TestServices.Resolve<IAccountManager>().CurrentUser = null;
            TestServices.WithMainForm((webView, uiHandler) =>
            {
                Assert.True(TestServices.WaitFor(() => webView.CurrentNavigationId == "welcome"));
                Assert.Equal(UiNavigationScreens.welcome, uiHandler.CurrentScreen);

                // The click runs the page's own script, whose action changes the screen.
                webView.GetElementById("btn-authorization").RaiseEvent("onclick");

                Assert.True(TestServices.WaitFor(() => webView.CurrentNavigationId == "login"));
                Assert.Equal(UiNavigationScreens.loginPage, uiHandler.CurrentScreen);
            });
        }
    }
}
