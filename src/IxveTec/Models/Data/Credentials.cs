/*
 * Holds a login and password pair set together by the constructor.
 */
namespace IxveTec.Models.Data {
  public class Credentials {

    public string Login { get; set; }
    public string Password { get; set; }

    public Credentials( string login, string password ) {
      this.Login = login;
      this.Password = password;
    }
  }
}
