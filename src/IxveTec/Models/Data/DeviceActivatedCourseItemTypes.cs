/*
 * Activation kinds for a device course item; both names are aliases of the value 0.
 */
namespace IxveTec.Models.Data
{
    public enum DeviceActivatedCourseItemTypes
    {
        tempActivation = 0,
        licenseActivation = 0
    }
}
