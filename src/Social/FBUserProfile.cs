/*
 * Facebook account name, fixed at construction; FacebookHelper joins the first and last names into
 * it.
 */
namespace Belsavel.Social
{
    /// <summary>The player's Facebook account.</summary>
    public class FBUserProfile
    {
        public FBUserProfile(string fullname)
        {
            Fullname = fullname;
        }

        public string Fullname { get; private set; }
    }
}
