/*
 * Exercises the account flows (registration, sign-in, log-out and code activation) through the
 * data request handler and checks the results in the account manager, the app database and the
 * user records kept by TestServices.WebServices. Each asynchronous Begin… call runs through
 * TestServices.Call, which hands back the exception given to the completion callback; the tests
 * treat null as success. The last two tests drive the same flows through the main form's web view.
 * They set fields, raise clicks and poll with WaitFor until text or navigation changes. Each test
 * registers its own login, because a repeated login is refused.
 */
using System;
using AldeLia.Handlers;
using AldeLia.Handlers.UiHandler;
using AldeLia.Services;
using IxveTec.Handlers;
using IxveTec.Models.Data;
using IxveTec.Providers;
using IxveTec.Providers.Database;
using IxveTec.Services.Background;
using Xunit;

namespace AldeLia.Tests
{
    public class AccountTests
    {
        /// <summary>
        /// The handler, account manager and database come from TestServices' resolver, so these are
        /// the same objects the program itself uses.
        /// </summary>
        private readonly IDataRequestHandler Requests = TestServices.Resolve<IDataRequestHandler>();
        private readonly IAccountManager Accounts = TestServices.Resolve<IAccountManager>();
        private readonly IAppDatabase Database = TestServices.Resolve<IAppDatabase>();

        /// <summary>
        /// Fills the other fields from the login and fixed values; every account gets the password
        /// "secret", which the sign-in calls below depend on. A customerId of -1 is passed through
        /// unchanged.
        /// </summary>
        private Exception Register(string login, string name = "Иван", int customerId = -1)
        {
            return TestServices.Call(done => Requests.BeginRegisterUser(login, login + "@school.example", name, "Петров", "Сергеевич", "secret", customerId, done));
        }

        [Fact]
        public void RegistrationSendsFieldsAndReportsServerError()
        {
            int customerId = 0;
            // The callback gives the id and the error together; the id is stored before done so it
            // is set once Call returns.
            TestServices.Call(done => Requests.BeginCreateCustomerId((id, e) => { customerId = id; done(e); }));
            Assert.True(customerId > 0);

            // Registration with the new id must succeed, and the stored user must carry the
            // derived email, the surname and that id.
            Assert.Null(Register("petrov", customerId: customerId));
            var user = TestServices.WebServices.FindUser("petrov");
            Assert.Equal("petrov@school.example", user.Email);
            Assert.Equal("Петров", user.Surname);
            Assert.Equal(customerId, user.CustomerId);

            // A second registration of "petrov" is refused, and the server's message reaches the
            // caller as the exception's Message.
            Assert.Equal("Пользователь с таким логином уже существует", Register("petrov").Message);
        }

        [Fact]
        public void SignInStoresTokenAndUserAndWrongPasswordDoesNot()
        {
            Register("ivanov");
            // Clearing the current user and the stored token first lets the failed attempt prove
            // it stores neither.
            Accounts.CurrentUser = null;
            Database.RemoveDataModel<AuthorizationToken>();

            var error = TestServices.Call(done => Requests.BeginAuthentification("ivanov", "wrong", done));
            Assert.Equal("Неверный логин или пароль", error.Message);
            Assert.Null(Accounts.CurrentUser);
            Assert.Null(Database.GetDataModel<AuthorizationToken>());

            // The right password stores a non-empty token and a current user whose class list
            // comes from the server's answer.
            Assert.Null(TestServices.Call(done => Requests.BeginAuthentification("ivanov", "secret", done)));
            Assert.False(string.IsNullOrEmpty(Database.GetDataModel<AuthorizationToken>().Token));
            Assert.Equal("ivanov", Accounts.CurrentUser.UserLogin);
            Assert.Equal("501", Accounts.CurrentUser.ClassList[0].MoodleId);

            // The query's values are URL-encoded: "&", "+" and a space reach the server as typed.
            Assert.Null(TestServices.Call(done => Requests.BeginRegisterUser("volkov", "volkov@school.example", "Пётр", "Волков", "", "a&b+c d", -1, done)));
            // Signing in with the same awkward password succeeds only if both requests encoded it
            // the same way.
            Assert.Null(TestServices.Call(done => Requests.BeginAuthentification("volkov", "a&b+c d", done)));
        }

        [Fact]
        public void LogOutClearsUserAndCredentials()
        {
            Register("sidorova");
            Assert.Null(TestServices.Call(done => Requests.BeginAuthentification("sidorova", "secret", done)));

            // The log-out callback takes no error, so it is wrapped to call done with null.
            TestServices.Call(done => Requests.BeginLogoutUser(() => done(null)));

            Assert.Null(Accounts.CurrentUser);
            Assert.Null(Database.GetDataModel<Credentials>());
            // With the credentials removed there is nothing to refresh from, so RefreshUserInfo
            // reports false.
            Assert.False(Accounts.RefreshUserInfo());
        }

        [Fact]
        public void CodeActivationReportsRefusal()
        {
            Register("kuznetsov");
            Assert.Null(TestServices.Call(done => Requests.BeginAuthentification("kuznetsov", "secret", done)));

            // Activation runs signed in, so the refusal shown is the server's answer about the
            // code, not a missing session.
            Assert.Equal("Код не найден или уже использован", TestServices.Call(done => Requests.BeginActivateCode("ABC-123", done)).Message);
        }

        /// <summary>
        /// The profile page shows the signed-in user; its log-out leads to the login page.
        /// </summary>
        [Fact]
        public void ProfilePageShowsUserAndLogsOut()
        {
            Register("belova");
            Assert.Null(TestServices.Call(done => Requests.BeginAuthentification("belova", "secret", done)));
            TestServices.WithMainForm((webView, uiHandler) =>
            {
                // Setting CurrentScreen starts navigation. The page fills in asynchronously, so
                // WaitFor polls, and the null-conditional covers the moment before the element
                // exists.
                uiHandler.CurrentScreen = UiNavigationScreens.userProfile;
                Assert.True(TestServices.WaitFor(() => webView.GetElementById("profile-Login")?.InnerText == "belova"));
                Assert.Equal("5А", webView.GetElementById("profile-Class").InnerText);

                // The click goes to the page's own handler, which must both clear the user and
                // navigate to "login".
                webView.GetElementById("btn-logout").RaiseEvent("onclick");

                Assert.True(TestServices.WaitFor(() => webView.CurrentNavigationId == "login"));
                Assert.Null(Accounts.CurrentUser);
            });
        }

        /// <summary>
        /// The login page's form, sent by its own script, signs in and opens the bookshelf.
        /// </summary>
        [Fact]
        public void LoginPageSignsInAndOpensBookshelf()
        {
            Register("orlova");
            // With no current user the form is expected to open on "welcome" before the login page
            // is requested.
            Accounts.CurrentUser = null;
            TestServices.WithMainForm((webView, uiHandler) =>
            {
                Assert.True(TestServices.WaitFor(() => webView.CurrentNavigationId == "welcome"));
                uiHandler.CurrentScreen = UiNavigationScreens.loginPage;
                Assert.True(TestServices.WaitFor(() => webView.CurrentNavigationId == "login"));

                // The page's script reads the inputs' value attributes when the submit button is
                // clicked.
                webView.GetElementById("login").SetAttribute("value", "orlova");
                webView.GetElementById("password").SetAttribute("value", "secret");
                webView.GetElementById("btn-submit").RaiseEvent("onclick");

                Assert.True(TestServices.WaitFor(() => webView.CurrentNavigationId == "bookshelf"));
                // Both the navigation id and the handler's CurrentScreen must agree on the
                // bookshelf, and the account must be signed in.
                Assert.Equal(UiNavigationScreens.bookshelf, uiHandler.CurrentScreen);
                Assert.Equal("orlova", Accounts.CurrentUser.UserLogin);
            });
        }
    }
}
