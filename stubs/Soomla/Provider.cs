// Stand-in for Soomla Profile's Provider: the social network a profile belongs to.
namespace Soomla.Profile
{
    public sealed class Provider
    {
        public static readonly Provider FACEBOOK = new Provider("facebook");

        private readonly string _id;

        private Provider(string id)
        {
            _id = id;
        }

        public override string ToString()
        {
            return _id;
        }
    }
}
