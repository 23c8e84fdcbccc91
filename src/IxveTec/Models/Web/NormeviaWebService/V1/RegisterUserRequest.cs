/*
 * Registration request body with lowercase JSON keys. CustomerId has no JsonProperty, so
 * Newtonsoft writes it under the name CustomerId.
 */
using Newtonsoft.Json;

namespace IxveTec.Models.Web.NormeviaWebService.V1 {
  public class RegisterUserRequest {
    [JsonProperty("login")]
    public string Login { get; set; }

    [JsonProperty("name")]
    public string Name { get; set; }

    [JsonProperty("surname")]
    public string Surname { get; set; }

    [JsonProperty("patronymic")]
    public string Patronymic { get; set; }

    [JsonProperty("email")]
    public string Email { get; set; }

    [JsonProperty("password")]
    public string Password { get; set; }

    public int? CustomerId { get; set; }
  }
}
