/*
 * Bundles a login and a password as plain settable strings.
 */
namespace AldeLia.Models.Controllers
{
    public class LoginSubmit
    {
        public string Login { get; set; }

        public string Password { get; set; }
    }
}
