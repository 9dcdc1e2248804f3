using System;
using GameServer;

namespace Belsavel.Social
{
    /// <summary>Links the player's Facebook account to the game server after a Facebook login.</summary>
    public static class FBLoginLinker
    {
        /// <summary>The server linked the account; the ids are the friends' requests waiting.</summary>
        public static event Action<string[]> OnServerFBLoginSuccess;

        public static void LinkAccount(string fbuid)
        {
            string[] appRequestIds = GameServerStandIn.Instance.LinkFacebookAccount(fbuid);
            if (OnServerFBLoginSuccess != null)
            {
                OnServerFBLoginSuccess(appRequestIds);
            }
        }
    }
}
