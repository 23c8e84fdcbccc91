/*
 * Holds one authorization token string, which the parameterless constructor sets to empty.
 */
namespace IxveTec.Models.Data {
  public class AuthorizationToken {
    public string Token { get; set; }

    public AuthorizationToken(string token) {
      this.Token = token;
    }

    public AuthorizationToken() {
      this.Token = "";
    }
  }
}
