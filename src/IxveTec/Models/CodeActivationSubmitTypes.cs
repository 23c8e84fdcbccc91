/*
 * Code activation kinds: license is implicitly 0 and package is 1.
 */
namespace IxveTec.Models
{
    public enum CodeActivationSubmitTypes
    {
        license,
        package
    }
}
