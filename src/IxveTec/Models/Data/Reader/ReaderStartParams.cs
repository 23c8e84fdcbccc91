/*
 * Start parameters for the reader. Because the constructor is private, OpenDefault is the only way
 * to build one, and CourseId cannot be changed from outside afterwards.
 */
using IxveTec.Models.Web.NormeviaWebService.V2.Responses;

namespace IxveTec.Models.Data.Reader
{
    public class ReaderStartParams
    {
        public static ReaderStartParams OpenDefault(string courseId) 
        {
            return new ReaderStartParams(courseId);
        }

        #region Properties
        public string CourseId { get; private set; }
        #endregion

        #region Constructors
        private ReaderStartParams(string courseId)
        {
            CourseId = courseId;
        }
        #endregion
    }

}
