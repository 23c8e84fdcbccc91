/*
 * Account contract that holds the current user model and personal data. It has synchronous calls
 * to authenticate, register and update a user. Except for RefreshUserInfo, these calls return
 * nothing, so a failure can only surface as an exception.
 */
using IxveTec.Models.Data;
using IxveTec.Models.Web;

namespace IxveTec.Providers
{
    public interface IAccountManager
    {
        UserModel CurrentUser { get; set; }

        UserPersonalData UserPersonalData { get; set; }

        void AuthentificateUser(string login, string pwd);

        void RegisterUser(string login, string email, string name, string surname, string patronymic, string password,
            int customerId);

        void UpdateUser(string userEmail, string classId, string schoolId, string tarifId);

        /// <returns>True - операция прошла успешно. False - операция не требуется</returns>
        bool RefreshUserInfo();
    }
}
