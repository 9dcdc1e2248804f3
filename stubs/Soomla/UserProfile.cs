// Stand-in for Soomla Profile's UserProfile: a signed-in account or a contact of it.
namespace Soomla.Profile
{
    public class UserProfile
    {
        public string ProfileId;
        public string FirstName;
        public string LastName;
    }
}
