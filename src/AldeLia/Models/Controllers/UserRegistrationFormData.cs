/*
 * Holds one integer CustomerId, which is zero until it is set.
 */
namespace AldeLia.Models.Controllers
{
    public class UserRegistrationFormData
    {
        public int CustomerId { get; set; }
    }
}
