// Stands in for the game's server: the tutorial's actions (a part of a tutorial ended, a tutorial bit set).
using Newtonsoft.Json.Linq;

namespace EdenServer
{
    public partial class GameServer
    {
        /// <summary>The beginner tutorial's parts are 1..8; 9 is the experienced players' animal breeding.</summary>
        public const int TUTORIAL_BEGINNER_LAST = 8;
        public const int TUTORIAL_ANIMAL_BREEDING = 9;

        private void addTutorialActions()
        {
            AddAction("api_tutorial_end", tutorialEnd);
            AddAction("api_tutorial_update", tutorialUpdate);
        }

        /// <summary>
        /// tutorial_id = the part the player finished: only the one the player is at (next_tutorial) ends. The next
        /// beginner part follows, none after the last (the user's tutorial_end_time is set then); the presents of the
        /// end of the beginner tutorial are the ones the player has in "tutorial_present" (none by default).
        /// </summary>
        private JToken tutorialEnd(ServerRequest pRequest)
        {
            int tId;
            if (!int.TryParse(pRequest["tutorial_id"], out tId) || tId != Player.NextTutorial) {
                throw new ActionException(CODE_INVALID_ARGUMENT, "api_tutorial_end " + pRequest["tutorial_id"] + " while at " + Player.NextTutorial);
            }
            var tResponse = new JObject();
            if (tId < TUTORIAL_BEGINNER_LAST) {
                Player.NextTutorial = tId + 1;
                return tResponse;
            }
            Player.NextTutorial = 0;
            if (tId == TUTORIAL_BEGINNER_LAST) {
                Player.State["user"]["tutorial_end_time"] = System.DateTime.Now.ToString(TIME_FORMAT);
                var tPresents = (JArray)Player.State["tutorial_present"] ?? new JArray();
                tResponse["present"] = new JObject {
                    { "preentry", tPresents },
                    { "garden", new JObject { { "garden_num", new JArray() }, { "rank_in_num", new JArray() } } },
                };
            }
            return tResponse;
        }

        /// <summary>tutorial_bit = a bit of the user's tutorial flags (512 the breeding help, the concentration's): set, the user's flags answered.</summary>
        private JToken tutorialUpdate(ServerRequest pRequest)
        {
            int tBit;
            if (!int.TryParse(pRequest["tutorial_bit"], out tBit) || tBit <= 0) {
                throw new ActionException(CODE_INVALID_ARGUMENT, "api_tutorial_update without tutorial_bit");
            }
            var tUser = (JObject)Player.State["user"];
            tUser["tutorial"] = tUser.Value<int>("tutorial") | tBit;
            return new JObject { { "user", new JObject { { "tutorial", tUser["tutorial"] } } } };
        }
    }
}
