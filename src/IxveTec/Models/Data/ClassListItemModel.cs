/*
 * Converts two web class records into the app's class model. Both factories build CreatedOn with
 * new DateTime(long), which reads TimeCreated as ticks: 0 becomes midnight of year 1, and
 * out-of-range values throw.
 */
using IxveTec.Models.Web;
using IxveTec.Models.Web.NormeviaWebService.V1;
using System;

namespace IxveTec.Models.Data {
  public class ClassListItemModel {
    public string Id { get; set; }
    public string MoodleId { get; set; }
    public string SchoolId { get; set; }
    public string Name { get; set; }
    public DateTime CreatedOn { get; set; }
    public string ClassNum { get; set; }

    public static ClassListItemModel CreateFromWebModel(ClassListItem model) {
      return new ClassListItemModel() {
        Id = model.Id,
        SchoolId = model.Sid,
        Name = model.Name,
        CreatedOn = new DateTime(model.TimeCreated),
        ClassNum = model.Cnum
       };
    }
    /// <summary>
    /// This overload fills MoodleId and leaves ClassNum null.
    /// </summary>
    public static ClassListItemModel CreateFromWebModel(UserClassListItem model) {
      return new ClassListItemModel() {
        Id = model.Id,
        MoodleId = model.MoodleId,
        SchoolId = model.SchoolId,
        Name = model.Name,
        CreatedOn = new DateTime(model.TimeCreated)
      };
    }
  }
}
