// Stand-in for the game server: hands the saved player state from its own file at login and keeps the
// change events it is sent. Not the real server.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace GameServer
{
    /// <summary>
    /// The game server as the game sees it: Login answers with the player's saved state (the JSON
    /// of PlayerFile) and the server's clock; SendChangeEvent keeps the event and accepts it.
    /// </summary>
    public class GameServerStandIn
    {
        public class ReceivedChangeEvent
        {
            public string Name;
            public byte[] Payload;
        }

        private static GameServerStandIn s_instance = new GameServerStandIn();

        public static GameServerStandIn Instance
        {
            get { return s_instance; }
        }

        /// <summary>Starts over with a new server (no events kept, the default player file).</summary>
        public static void Reset()
        {
            s_instance = new GameServerStandIn();
        }

        /// <summary>The saved state this server hands over: GameServer/player.json beside the program.</summary>
        public string PlayerFile = Path.Combine(AppContext.BaseDirectory, "GameServer", "player.json");

        public readonly List<ReceivedChangeEvent> ChangeEvents = new List<ReceivedChangeEvent>();

        public long ServerTime
        {
            get { return DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }
        }

        public string Login()
        {
            return File.ReadAllText(PlayerFile);
        }

        public bool SendChangeEvent(string name, byte[] payload)
        {
            ChangeEvents.Add(new ReceivedChangeEvent { Name = name, Payload = payload });
            return true;
        }

        #region Social inbox

        public class Gift
        {
            public string giftId;
            public string senderFbuid;
            public string senderFBName;
            public int itemId;
            public int itemQuantity;
            public int senderLevel;
        }

        public class Request
        {
            public string requestId;
            public string senderFbuid;
            public string facebookName;
            public int senderLevel;
        }

        public class SentGift
        {
            public string ToFbuid;
            public int ItemId;
            public int Quantity;
            public string Title;
            public string Message;
            public string Data;
        }

        private static readonly JsonSerializerOptions s_jsonOptions = new JsonSerializerOptions { IncludeFields = true };
        private readonly List<Gift> _gifts = new List<Gift>();
        private readonly List<Request> _requests = new List<Request>();
        private bool _newsLoaded;

        public readonly List<SentGift> SentGifts = new List<SentGift>();
        public string LinkedFacebookId;

        /// <summary>Gifts waiting for the player: those of the player file's "News", then any added.</summary>
        public List<Gift> Gifts
        {
            get { LoadNews(); return _gifts; }
        }

        public List<Request> Requests
        {
            get { LoadNews(); return _requests; }
        }

        /// <summary>The waiting gifts and requests as JSON: { "gifts": [...], "requests": [...] }.</summary>
        public string PollNews()
        {
            return JsonSerializer.Serialize(new { gifts = Gifts, requests = Requests }, s_jsonOptions);
        }

        public bool AcceptGift(string giftId)
        {
            return Gifts.RemoveAll(gift => gift.giftId == giftId) > 0;
        }

        public bool AcceptRequest(string requestId)
        {
            return Requests.RemoveAll(request => request.requestId == requestId) > 0;
        }

        public void SendGift(string toFbuid, int itemId, int quantity, string title, string message, string data)
        {
            SentGifts.Add(new SentGift { ToFbuid = toFbuid, ItemId = itemId, Quantity = quantity, Title = title, Message = message, Data = data });
        }

        /// <summary>Links the Facebook account to the player; answers the ids of the requests waiting.</summary>
        public string[] LinkFacebookAccount(string fbuid)
        {
            LinkedFacebookId = fbuid;
            return Requests.Select(request => request.requestId).ToArray();
        }

        private void LoadNews()
        {
            if (_newsLoaded)
            {
                return;
            }
            _newsLoaded = true;
            using (JsonDocument player = JsonDocument.Parse(File.ReadAllText(PlayerFile)))
            {
                JsonElement news, list;
                if (!player.RootElement.TryGetProperty("News", out news))
                {
                    return;
                }
                if (news.TryGetProperty("gifts", out list))
                {
                    _gifts.AddRange(list.Deserialize<List<Gift>>(s_jsonOptions));
                }
                if (news.TryGetProperty("requests", out list))
                {
                    _requests.AddRange(list.Deserialize<List<Request>>(s_jsonOptions));
                }
            }
        }

        #endregion
    }
}
