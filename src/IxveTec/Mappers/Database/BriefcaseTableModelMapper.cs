/*
 * Copies the briefcase use case's parameters into a Briefcase table row.
 */
using IxveTec.Interactors.Briefcase;
using IxveTec.Models.Database.AppDatabase;
using IxveTec.Models.Database.BookList;
using IxveTec.Models.Web.NormeviaWebService.V2.Responses;
using IxveTec.Repositories;

namespace IxveTec.Mappers.Database
{
    public static class BriefcaseTableModelMapper
    {
        #region Factory
        public static BriefcaseTable Map(SetToBriefcaseUseCase.Params @params)
        {
            // Id is left at 0 so the auto-increment key is assigned on insert. Enabled is not
            // copied because the row has no column for it.
            return new BriefcaseTable
            {
                Author = @params.Author,
                BookId = @params.BookId,
                CourseId = @params.CourseId,
                Description = @params.Description,
                OwnerProfileId = @params.OwnerProfileId,
                Title = @params.Title
            };
        }
        #endregion
    }
}
