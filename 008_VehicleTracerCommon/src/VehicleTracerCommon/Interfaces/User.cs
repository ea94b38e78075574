/*
 * A user record with an id, a name and auth data; the Guid id is stored in its string form, and
 * the id and name can't change after construction.
 */
namespace VehicleTracerCommon.Interfaces
{
    public class User
    {
        public string Id { get; private set; }
        public string UserName { get; private set; }
        public string AuthData { get; set; }

        public User(System.Guid id, string userName, string authData)
        {
            Id = id.ToString();
            UserName = userName;
            AuthData = authData;
        }
    }
}
