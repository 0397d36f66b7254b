// Stands in for the game's server: the actions of the start-up (server load, login, masters, boot data)
// and the ones the client sends from then on in the background (check, client logs).
using System;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace EdenServer
{
    public partial class GameServer
    {
        public const string TIME_FORMAT = "yyyy/MM/dd HH:mm:ss";

        private void addStartActions()
        {
            AddAction("api_server_load", serverLoad, false);
            AddAction("login", login, false);
            AddAction("api_master_load", masterLoad);
            AddAction("api_boot", boot);
            AddAction("api_check", check);
            AddAction("api_log_client", logClient, false);
        }

        /// <summary>The API root the client switches to: this server.</summary>
        private JToken serverLoad(ServerRequest pRequest)
        {
            return new JObject { { "server_url", BaseUrl } };
        }

        /// <summary>Signs the player in with the platform's session hash and opens a session; the config points the asset download here.</summary>
        private JToken login(ServerRequest pRequest)
        {
            if (string.IsNullOrEmpty(pRequest["session_hash"])) {
                throw new ActionException(CODE_AUTHORIZE_FAILED, "login without session_hash");
            }
            Player.SessionId = Guid.NewGuid().ToString("N");
            var tConfig = (JObject)Config.DeepClone();
            tConfig["asset_download_url"] = BaseUrl + ASSET_ROOT;
            return new JObject { { "config", tConfig } };
        }

        /// <summary>master_name_list = [master_version]: the version of each master; else the tables named, in order.</summary>
        private JToken masterLoad(ServerRequest pRequest)
        {
            var tNames = pRequest.List("master_name_list");
            if (tNames.Count == 0) {
                throw new ActionException(CODE_INVALID_ARGUMENT, "api_master_load without master_name_list");
            }
            if (tNames.Count == 1 && tNames[0] == MasterStore.VERSION_LIST) {
                return new JArray(Masters.Versions());
            }
            var tTables = new JArray();
            foreach (string tName in tNames) {
                var tTable = Masters.Table(tName);
                if (tTable == null) {
                    throw new ActionException(CODE_NOT_FOUND_MASTER_DATA, "no master " + tName);
                }
                tTables.Add(tTable);
            }
            return tTables;
        }

        /// <summary>The player's whole state.</summary>
        private JToken boot(ServerRequest pRequest)
        {
            return Player.State.DeepClone();
        }

        /// <summary>
        /// With check_breeding_growth=1 the breeding boxes whose time has passed ripen (step 2); unless skip_plant_growth=1, the
        /// plants whose growth time has passed blossom (step 1).
        /// </summary>
        private JToken check(ServerRequest pRequest)
        {
            var tResponse = new JObject();
            if (pRequest["check_breeding_growth"] == "1") {
                var tRipe = new JArray();
                foreach (JObject tBox in Player.State["user_island"].SelectMany(i => i["object_list"]["breeding"]).Where(b => b.Value<int>("step") == 1 && breedingLeft((JObject)b) <= 0)) {
                    tBox["step"] = 2;
                    tRipe.Add(tBox.DeepClone());
                }
                tResponse["breeding_growth"] = tRipe;
            }
            if (pRequest["skip_plant_growth"] == "1") {
                return tResponse;
            }
            var tBlossom = new JArray();
            var tNewCollection = new JArray();
            var tCollection = (JArray)Player.State["user_plant_collection"];
            var tPlants = Masters.Table("master_plant");
            foreach (var tPlant in Player.State["user_island"].SelectMany(i => i["object_list"]["plant"])) {
                var tMaster = tPlants[tPlant.Value<string>("plant_master_id")];
                DateTime tPlanted = DateTime.ParseExact(tPlant.Value<string>("ptime"), TIME_FORMAT, CultureInfo.InvariantCulture);
                int tGrowth = tMaster.Value<int>("growth_time") - tPlant.Value<int>("reduction");
                if (tPlant.Value<int>("step") != 0 || tPlanted.AddSeconds(tGrowth) > DateTime.Now) {
                    continue;
                }
                tPlant["step"] = 1;
                tBlossom.Add(tPlant.DeepClone());
                int tMasterId = tPlant.Value<int>("plant_master_id");
                if (!tCollection.Any(c => c.Value<int>("plant_master_id") == tMasterId)) {
                    tCollection.Add(new JObject { { "plant_master_id", tMasterId }, { "total_count", 0 }, { "gimmick_animal1", 0 }, { "gimmick_animal2", 0 }, { "gimmick_animal3", 0 } });
                    tNewCollection.Add(tMasterId);
                }
            }
            if (tBlossom.Count > 0) {
                tResponse["plant_growth"] = new JObject { { "blossom", tBlossom }, { "new_collection", tNewCollection } };
            }
            return tResponse;
        }

        /// <summary>Takes the client's log entries (entry_array, a JSON list); an empty or broken list is refused as the client expects.</summary>
        private JToken logClient(ServerRequest pRequest)
        {
            JArray tEntries;
            try {
                tEntries = JArray.Parse(pRequest["entry_array"] ?? string.Empty);
            } catch (Newtonsoft.Json.JsonException) {
                throw new ActionException(CODE_LOGGER_INVALID_DATA, "entry_array is not a JSON list");
            }
            if (tEntries.Count == 0) {
                throw new ActionException(CODE_LOGGER_WRITE_ARRAY_EMPTY, "entry_array is empty");
            }
            mClientLogs.Add(tEntries);
            return new JObject();
        }
    }
}
