/*
 * Holds a user profile built from the V1 profile response, converting its nested schools, classes
 * and courses into app models.
 */
using Newtonsoft.Json;
using IxveTec.Models.Events;
using IxveTec.Models.Web;
using System;
using System.Linq;

namespace IxveTec.Models.Data {
  public class UserModel {
    public string Id { get; set; }
    public string MoodleId { get; set; }
    public string UserLogin { get; set; }
    public string UserName { get; set; }
    public string Email { get; set; }
    public string Surname { get; set; }
    public string Patronymic { get; set; }
    public int? CustomerId { get; set; }
    public string Password { get; set; }
    public ClassListItemModel[] ClassList { get; set; }
    public SchoolListItemModel[] SchoolList { get; set; }
    [Obsolete("Замещено IBookIndexRepository")]
    public CousesListItemModel[] AvailableCoursesList { get; set; }

    /// <summary>
    /// Null lists in the response become empty arrays, so callers can enumerate ClassList,
    /// SchoolList and AvailableCoursesList without null checks. Classes go through the
    /// UserClassListItem overload and schools through the V1 SchoolListItem overload. Password is
    /// not filled here.
    /// </summary>
    public static UserModel CreateFromWebModel(Models.Web.NormeviaWebService.V1.UserProfileResponse model) {
      return new UserModel() {
        Id = model.Id,
        UserLogin = model.Login,
        UserName = model.UserName,
        MoodleId = model.MoodleId,
        Email = model.Email,
        Surname = model.Surname,
        Patronymic = model.Patronymic,
        CustomerId = model.CustomerId,
        ClassList = model.Classes == null ? new ClassListItemModel[] { } :
          model.Classes.Select(item => {
            return ClassListItemModel.CreateFromWebModel(item);
          }).ToArray(),
        SchoolList = model.Schools == null ? new SchoolListItemModel[] { } :
            model.Schools.Select(item => {
              return SchoolListItemModel.CreateFromWebModel(item);
            }).ToArray(),
        AvailableCoursesList = model.Courses == null ? new CousesListItemModel[] { } :
            model.Courses.Select(item => {
              // Fields are renamed on the way: Id becomes BookId and Title becomes Name. The three
              // status flags keep their false default.
              return new CousesListItemModel() {
                CourseId = item.CourseId,
                BookId = item.Id,
                Name = item.Title,
                Author = item.Author,
                Description = item.Description,
                CoverUrl = item.CoverUrl,
                ArchiveUrl = item.ArchiveUrl,
                BookStoreUrl = item.BookStoreUrl
              };
            }).ToArray()
      };
    }
  }
}
