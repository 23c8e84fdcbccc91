/*
 * Converts a web tariff record into the app model, copying fields as they are and building both
 * dates from tick counts. A negative or too large value makes new DateTime throw.
 */
using IxveTec.Models.Web;
using System;

namespace IxveTec.Models.Data {
  public class TarifListItemModel {
    public string Id { get; set; }
    public string Name { get; set; }
    public string SchoolId { get; set; }
    public DateTime DateStart { get; set; }
    public DateTime DateFinish { get; set; }
    public int MaxUsers { get; set; }
    public int Active { get; set; }
    public static TarifListItemModel CreateFromWebModel(TarifListItem model) {
      return new TarifListItemModel() {
        Id = model.Id,
        Name = model.Name,
        SchoolId = model.Sid,
        DateStart = new DateTime(model.DateStart),
        DateFinish = new DateTime(model.DateFinish),
        MaxUsers = model.MaxUsers,
        Active = model.Active
       };
    }
  }
}
