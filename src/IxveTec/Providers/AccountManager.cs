/*
 * Keeps the signed-in user's session data in the app database. AuthentificateUser logs in through
 * the web service and stores the login response, the credentials and the user model;
 * RefreshUserInfo later replays that login from the stored credentials. CurrentUser reads and
 * writes the stored user model. UserPersonalData files per-user records in a database collection
 * under the current user's Id, so it yields null and ignores writes until a user is stored.
 */
using IxveTec.Models.Data;
using IxveTec.Models.Web;
using IxveTec.Providers.Database;
using IxveTec.Web;
using System;
using System.Linq;

namespace IxveTec.Providers {
    public class AccountManager : IAccountManager {
        private IAppDatabase DatabaseProvider;
        private IWebApiMoodle MoodleWebApiProvider;
        private IWebApi NormeviaWebService;

        public AccountManager(IAppDatabase appDatabase, IWebApiMoodle moodleWebApi, IWebApi normeviaWebService) {
            DatabaseProvider = appDatabase;
            MoodleWebApiProvider = moodleWebApi;
            NormeviaWebService = normeviaWebService;
        }

        /// <summary>
        /// Returns the first stored record whose UserId matches, or null when none does.
        /// </summary>
        private UserPersonalData GetUserPersonalData(string userId) {
            var items = DatabaseProvider.GetDataFromCollection<UserPersonalData>().Where(item => item.Data.UserId == userId).Select(item => item.Data);
            return items.FirstOrDefault();
        }

        private void SetUserPersonalData(UserPersonalData data) {
            if (data == null) { return; }

            // идентификатор записи в коллекции
            string id = null;

            // Takes the id of the first record already stored for this UserId, so a repeat save is
            // handed that existing id; with no match the id stays null.
            var storeItem = DatabaseProvider.GetDataFromCollection<UserPersonalData>().Where(item => item.Data.UserId == data.UserId).FirstOrDefault();
            if (storeItem != null) {
                id = storeItem.Id;
            }
            DatabaseProvider.StoreDataToCollection(id, data);
        }

        public UserModel CurrentUser {
            get {
                return DatabaseProvider.GetDataModel<UserModel>();
            }
            set {
                // Assigning null removes the stored user model rather than storing null.
                if (value != null)
                    DatabaseProvider.StoreDataModel(value);
                else
                    DatabaseProvider.RemoveDataModel<UserModel>();
            }
        }

        public UserPersonalData UserPersonalData {
            get {
                if (CurrentUser == null)
                {
                    return null;
                }
                return GetUserPersonalData(CurrentUser.Id);
            }
            set {
                if (CurrentUser == null || value == null) { 
                    return;
                }
                // Overwrites the UserId on the passed object, so the record is always filed under
                // the current user whatever UserId the caller set.
                value.UserId = CurrentUser.Id;
                SetUserPersonalData(value);
            }
        }

        public void AuthentificateUser(string login, string pwd) {

            // If Login throws, nothing is stored. If GetUser throws afterwards, the login response
            // and credentials are already saved but the user model keeps its previous value.
            var response = NormeviaWebService.Login(login, pwd);

            DatabaseProvider.StoreDataModel(response);

            // сохраняем учетные данные в базе
            DatabaseProvider.StoreDataModel(new Credentials(login, pwd));

            // получаем информацию о пользователе
            var webUser = NormeviaWebService.GetUser();
            var user = UserModel.CreateFromWebModel(webUser);

            DatabaseProvider.StoreDataModel(user);
        }

        public void RegisterUser(string login, string email, string name, string surname, string patronymic, string password, int customerId) {
            NormeviaWebService.RegisterUser(login, email, name, surname, patronymic, password, customerId);
        }

        public void UpdateUser(string userEmail, string classId, string schoolId, string tarifId) {
            throw new Exception("Метод не поддерживается!");
        }

        public bool RefreshUserInfo() {
            try {
                var credentials = DatabaseProvider.GetDataModel<Credentials>();
                if (credentials == null)
                {
                    throw new Exceptions.Web.UserAuthorizationException();
                }
                this.AuthentificateUser(credentials.Login, credentials.Password);
                return true;
            }
            catch (Exception) {
                return false;
            }
        }

    }
}
