/*
 * A flat set of eight settable string profile fields, CustomerId and Class included; nothing here
 * checks them, and each starts as null.
 */
namespace AldeLia.Models.Controllers
{
    public class UserProfileFormData
    {
        public string Login { get; set; }

        public string School { get; set; }

        public string Email { get; set; }

        public string Name { get; set; }

        public string Surname { get; set; }

        public string Patronymic { get; set; }

        public string CustomerId { get; set; }

        public string Class { get; set; }
    }
}
