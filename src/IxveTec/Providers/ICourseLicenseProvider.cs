/*
 * License checks per course id: a boolean query and a separate void validation call.
 */
namespace IxveTec.Providers
{
    public interface ICourseLicenseProvider
    {
        bool IsCourseHasValidActivation(string courseId);

        void ValidateCourceActivation(string courseId);
    }
}
