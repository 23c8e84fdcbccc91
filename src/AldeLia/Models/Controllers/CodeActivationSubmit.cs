/*
 * Wraps one settable Code string, with no checks or trimming.
 */
namespace AldeLia.Models.Controllers
{
    public class CodeActivationSubmit
    {
        public string Code { get; set; }
    }
}
