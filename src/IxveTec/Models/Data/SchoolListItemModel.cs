/*
 * Builds the app's school model from either web school record, reading TimeCreated as DateTime
 * ticks.
 */
using IxveTec.Models.Web;
using System;

namespace IxveTec.Models.Data {
  public class SchoolListItemModel {
    public string Id { get; set; }
    public string MoodleId { get; set; }
    public string Name { get; set; }
    public DateTime CreatedOn { get; set; }

    public static SchoolListItemModel CreateFromWebModel(SchoolListItem model) {
      return new SchoolListItemModel() {
        Id = model.Id,
        Name = model.Name,
        CreatedOn = new DateTime(model.TimeCreated)
      };
    }

    /// <summary>
    /// The type is qualified because only IxveTec.Models.Web is imported, so an unqualified
    /// SchoolListItem here cannot mean the V1 type. This overload also copies MoodleId.
    /// </summary>
    public static SchoolListItemModel CreateFromWebModel(Models.Web.NormeviaWebService.V1.SchoolListItem model) {
      return new SchoolListItemModel() {
        CreatedOn = new DateTime(model.TimeCreated),
        Id = model.Id,
        Name = model.Name,
        MoodleId = model.MoodleId
      };
    }
  }
}
