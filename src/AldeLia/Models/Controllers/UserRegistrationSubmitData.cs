/*
 * Six settable strings for a new account, the password among them; each starts as null and nothing
 * here checks them.
 */
namespace AldeLia.Models.Controllers
{
    public class UserRegistrationSubmitData
    {
        public string Login { get; set; }

        public string Name { get; set; }

        public string Surname { get; set; }

        public string Patronymic { get; set; }

        public string Email { get; set; }

        public string Password { get; set; }
    }
}
