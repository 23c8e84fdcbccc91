/*
 * Pairs a data id with a selected id, both plain settable strings.
 */
namespace AldeLia.Models.Controllers
{
    public class UserRegistrationDataRequest
    {
        public string DataId { get; set; }

        public string SelectedId { get; set; }
    }
}
