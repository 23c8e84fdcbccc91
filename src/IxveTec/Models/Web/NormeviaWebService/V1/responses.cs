/*
 * Shapes of the V1 web service JSON for a user profile and its nested schools, classes and
 * courses. UserModel, SchoolListItemModel and ClassListItemModel turn these into app models and
 * pass TimeCreated to new DateTime as ticks. Role, the school and class descriptions, and
 * ClassNumber are read from the JSON but not copied by those factories.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace IxveTec.Models.Web.NormeviaWebService.V1 {

  /// <summary>
  /// UserModel maps this into CousesListItemModel, with id becoming BookId and title becoming Name.
  /// </summary>
  public class UserCourseListItem {
    [JsonProperty("id")]
    public string Id { get; set; }
    [JsonProperty("courseId")]
    public string CourseId { get; set; }
    [JsonProperty("title")]
    public string Title { get; set; }
    [JsonProperty("author")]
    public string Author { get; set; }
    [JsonProperty("description")]
    public string Description { get; set; }
    [JsonProperty("coverUrl")]
    public string CoverUrl { get; set; }
    [JsonProperty("archiveUrl")]
    public string ArchiveUrl { get; set; }
    [JsonProperty("bookStoreUrl")]
    public string BookStoreUrl { get; set; }
  }

  public class SchoolListItem {
    [JsonProperty("id")]
    public string Id { get; set; }
    [JsonProperty("name")]
    public string Name { get; set; }
    [JsonProperty("description")]
    public string Description { get; set; }
    /// <summary>
    /// The property is a non-nullable long, so a JSON null or a non-integer value fails
    /// deserialization.
    /// </summary>
    [JsonProperty("timecreated")]
    public long TimeCreated { get; set; }

    [JsonProperty("moodleSchoolId")]
    public string MoodleId { get; set; }
  }

  public class UserClassListItem {
    [JsonProperty("id")]
    public string Id { get; set; }
    [JsonProperty("sid")]
    public string SchoolId { get; set; }
    [JsonProperty("name")]
    public string Name { get; set; }
    [JsonProperty("description")]
    public string Description { get; set; }
    [JsonProperty("timecreated")]
    public long TimeCreated { get; set; }
    [JsonProperty("cnum")]
    public string ClassNumber { get; set; }

    [JsonProperty("moodleId")]
    public string MoodleId { get; set; }
  }
  public class UserProfileResponse {
    [JsonProperty("id")]
    public string Id { get; set; }
    [JsonProperty("moodleId")]
    public string MoodleId { get; set; }
    [JsonProperty("userName")]
    public string UserName { get; set; }
    [JsonProperty("login")]
    public string Login { get; set; }
    [JsonProperty("surname")]
    public string Surname { get; set; }
    [JsonProperty("patronymic")]
    public string Patronymic { get; set; }
    [JsonProperty("email")]
    public string Email { get; set; }
    /// <summary>
    /// Nullable, so an absent or null customerId stays null and passes into UserModel.CustomerId
    /// unchanged.
    /// </summary>
    [JsonProperty("customerId")]
    public int? CustomerId { get; set; }
    [JsonProperty("role")]
    public int Role { get; set; }
    [JsonProperty("schools")]
    public List<SchoolListItem> Schools { get; set; }
    [JsonProperty("classes")]
    public List<UserClassListItem> Classes { get; set; }
    [JsonProperty("courses")]
    public List<UserCourseListItem> Courses { get; set; }
  }
}
