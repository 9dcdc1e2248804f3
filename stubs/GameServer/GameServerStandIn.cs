// Stand-in for the game server: hands the saved player state from its own file at login and keeps the
// change events it is sent. Not the real server.
using System;
using System.Collections.Generic;
using System.IO;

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
    }
}
