// Stands in for the game's server: the one player's state it keeps in memory.
using System.IO;
using Newtonsoft.Json.Linq;

namespace EdenServer
{
    /// <summary>The player: the session, the next tutorial and the user data in the shape api_boot gives it.</summary>
    public class Player
    {
        /// <summary>Set by login; every other action needs it in the eden_sessid cookie.</summary>
        public string SessionId { get; set; }
        /// <summary>data.next_tutorial of login's reply: 1..8 the beginner tutorial, 9 the breeding one, 0 none.</summary>
        public int NextTutorial { get; set; }
        /// <summary>user, gem, local_point, user_island, ... as api_boot answers them.</summary>
        public JObject State { get; private set; }

        /// <summary>The starting player of Data/player.json: {"next_tutorial": n, "state": {...}}.</summary>
        public static Player Load(string pPath)
        {
            var tJson = JObject.Parse(File.ReadAllText(pPath));
            return new Player { NextTutorial = tJson.Value<int>("next_tutorial"), State = (JObject)tJson["state"] };
        }
    }
}
