/*
 * LoginRootNode, Entity and User nest to reach a single user ID, while Credentials holds an ID
 * with a username and password. Preserve keeps every property through linking.
 */
using Android.Runtime;

namespace Fenrito.TV.App.Models
{
    [Preserve(AllMembers = true)]
    public class LoginRootNode
    {
        public Entity Entity { get; set; }
    }

    [Preserve(AllMembers = true)]
    public class Entity
    {
        public User User { get; set; }
    }

    [Preserve(AllMembers = true)]
    public class User
    {
        public string ID { get; set; }
    }

    [Preserve(AllMembers = true)]
    public class Credentials
    {
        public string ID { get; set; }

        public string Username { get; set; }

        public string Password { get; set; }
    }
}
