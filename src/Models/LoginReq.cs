/*
 * Plain pair of user name and password with settable properties.
 */
namespace Fenrito.TV.App.Models
{
    public class LoginReq
    {
        public string UserName { get; set; }

        public string Password { get; set; }
    }
}
