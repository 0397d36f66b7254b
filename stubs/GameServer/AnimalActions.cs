// Stands in for the game's server: the animals' actions (an animal called to a blossomed plant and caught, sold, rested in
// the house and put back, grown, evolved in a breeding box, made the leader, given a charm).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace EdenServer
{
    public partial class GameServer
    {
        public const int CODE_OVER_ANIMAL_MAX = 30501;
        public const int CODE_NOT_FOUND_GIMMICK = 30503;
        public const int CODE_NOT_FOUND_HUNT = 30504;
        public const int CODE_OVER_ANIMAL_STORED_MAX = 30508;
        public const int CODE_ANIMAL_GROWTH_MAX = 30601;
        public const int CODE_CHARM_SHORTAGE = 30801;
        public const int CODE_NO_BREEDING = 31401;
        public const int CODE_OVER_BREEDING_MAX = 31402;
        public const int CODE_BREEDING_NOT_BORN = 31403;
        public const int CODE_BREEDING_ALREADY_BORN = 31404;

        /// <summary>Master rarity from which an animal is hunted with throws (below it the animal is caught as it comes).</summary>
        public const int RARITY_RARE = 3;
        /// <summary>hunt_status: a throw hit (a heart), the animal caught at once, or ran off (miss out).</summary>
        public const int HUNT_HIT = 2;
        public const int HUNT_CAUGHT = 3;
        public const int HUNT_MISS_OUT = 4;
        /// <summary>The top step an animal grows to.</summary>
        public const int STEP_MAX = 3;

        private void addAnimalActions()
        {
            AddAction("api_animal_come", animalCome);
            AddAction("api_animal_hunt", r => animalHunt(r, false));
            AddAction("api_gem_animal_hunt", r => animalHunt(r, true));
            AddAction("api_gem_continue_animalhunt", continueAnimalHunt);
            AddAction("api_animal_huntend", animalHuntEnd);
            AddAction("api_animal_huntskip", animalHuntSkip);
            AddAction("api_animal_sell", animalSell);
            AddAction("api_animal_stored", animalStored);
            AddAction("api_animal_put", animalPut);
            AddAction("api_animal_growth", r => animalGrowth(r, false));
            AddAction("api_gem_animal_growth", r => animalGrowth(r, true));
            AddAction("api_animal_leaderedit", animalLeaderedit);
            AddAction("api_animal_charm_equip", r => animalCharm(r, true));
            AddAction("api_animal_charm_unequip", r => animalCharm(r, false));
            AddAction("api_animal_breeding2", r => animalBreeding(r, false));
            AddAction("api_gem_animal_breeding2", r => animalBreeding(r, true));
            AddAction("api_gem_animal_breedingretry2", animalBreedingRetry);
            AddAction("api_animal_breeding_commit2", animalBreedingCommit);
            AddAction("api_gem_reduce_breeding", reduceBreeding);
            AddAction("api_animal_breeding_born", animalBreedingBorn);
        }

        private JObject animalMaster(int pId)
        {
            return (JObject)Masters.Table("master_animal")[pId.ToString()];
        }

        /// <summary>
        /// The animal of a blossomed plant's gimmick (instance_id) comes: a rare one opens a hunt (animal_hunt, hunt_status not
        /// a number), any other is caught as it comes (hunt_status 3 with hunt_result); refused when the island
        /// (island_master_id) already holds animal_max animals.
        /// </summary>
        private JToken animalCome(ServerRequest pRequest)
        {
            JObject tIsland = island(intOf(pRequest, "island_master_id"));
            JObject tPlant = placed("plant", long.Parse(pRequest["instance_id"] ?? "0"));
            if (tPlant.Value<int>("step") != 1) {
                throw new ActionException(CODE_PLANT_NOT_BLOSSOM, "plant not blossomed");
            }
            if (objects(tIsland, "animal").Count >= tIsland.Value<int>("animal_max")) {
                throw new ActionException(CODE_OVER_ANIMAL_MAX, "animal_max reached");
            }
            var tGimmick = Masters.Table("master_plant_gimmick").Values().FirstOrDefault(g => g.Value<int>("plant_master_id") == tPlant.Value<int>("plant_master_id"));
            if (tGimmick == null) {
                throw new ActionException(CODE_NOT_FOUND_GIMMICK, "no animal for plant " + tPlant["plant_master_id"]);
            }
            int tAnimalId = tGimmick.Value<int>("animal_master_id");
            var tHunt = new JObject {
                { "hunt_id", Guid.NewGuid().ToString("N") },
                { "animal_master_id", tAnimalId },
                { "plant_instance_id", tPlant["id"] },
                { "required_remains", animalMaster(tAnimalId).Value<int>("required_count") },
                { "is_escaping", 0 },
                { "plant_gimmick_property_master_id", 0 },
            };
            if (animalMaster(tAnimalId).Value<int>("rarity") < RARITY_RARE) {
                return new JObject {
                    { "hunt_status", HUNT_CAUGHT }, { "animal_hunt", tHunt }, { "hunt_result", catchAnimal(tHunt) },
                    { "user_plant", tPlant.DeepClone() }, { "user_present", new JArray() },
                };
            }
            Player.State["animal_hunt"] = tHunt;
            return new JObject { { "hunt_status", false }, { "animal_hunt", tHunt.DeepClone() }, { "user_plant", tPlant.DeepClone() } };
        }

        /// <summary>The open hunt named by hunt_id.</summary>
        private JObject openHunt(ServerRequest pRequest)
        {
            var tHunt = Player.State["animal_hunt"] as JObject;
            if (tHunt == null || tHunt.Value<string>("hunt_id") != pRequest["hunt_id"]) {
                throw new ActionException(CODE_NOT_FOUND_HUNT, "no hunt " + pRequest["hunt_id"]);
            }
            return tHunt;
        }

        /// <summary>
        /// A throw at the hunted animal (hunt_id): a hit takes one of the hearts still required and catches the animal at the
        /// last; after the balance's escape_after_throws throws it runs off (miss out, is_escaping). With magicberries
        /// (required_gem times the balance's gem_throwing_coefficient) it is caught at once.
        /// </summary>
        private JToken animalHunt(ServerRequest pRequest, bool pWithGem)
        {
            JObject tHunt = openHunt(pRequest);
            if (tHunt.Value<int>("is_escaping") == 1) {
                throw new ActionException(CODE_INVALID_ARGUMENT, "the animal is running off");
            }
            var tReply = new JObject();
            JToken tBalance = Player.State["animal_balance"]["hunt"];
            if (pWithGem) {
                int tGem = (int)(animalMaster(tHunt.Value<int>("animal_master_id")).Value<int>("required_gem") * tBalance.Value<float>("gem_throwing_coefficient"));
                tReply["gem"] = new JObject { { "after_point", pay("gem", tGem) } };
                tHunt["required_remains"] = 0;
            } else {
                tHunt["throws"] = tHunt.Value<int>("throws") + 1;
                if (tHunt.Value<int>("throws") >= tBalance.Value<int>("escape_after_throws") && tHunt.Value<int>("required_remains") > 1) {
                    tHunt["is_escaping"] = 1;
                    tReply["hunt_status"] = HUNT_MISS_OUT;
                } else {
                    tHunt["required_remains"] = tHunt.Value<int>("required_remains") - 1;
                    tReply["hunt_status"] = HUNT_HIT;
                }
            }
            tReply["hunt_result"] = tHunt.Value<int>("required_remains") == 0 ? catchAnimal(tHunt) : (JToken)new JArray();
            tReply["animal_hunt"] = huntOf(tHunt);
            tReply["user_present"] = new JArray();
            return tReply;
        }

        /// <summary>The hunt in the reply's shape (without the throws counted here).</summary>
        private static JObject huntOf(JObject pHunt)
        {
            var tHunt = (JObject)pHunt.DeepClone();
            tHunt.Remove("throws");
            return tHunt;
        }

        /// <summary>
        /// An animal that ran off (hunt_id, is_escaping) comes back for the animal's required_gem magicberries, the berry
        /// taking one heart (the last catches it); its throws start again.
        /// </summary>
        private JToken continueAnimalHunt(ServerRequest pRequest)
        {
            JObject tHunt = openHunt(pRequest);
            if (tHunt.Value<int>("is_escaping") != 1) {
                throw new ActionException(CODE_INVALID_ARGUMENT, "the animal is not running off");
            }
            int tGem = pay("gem", animalMaster(tHunt.Value<int>("animal_master_id")).Value<int>("required_gem"));
            tHunt["is_escaping"] = 0;
            tHunt["throws"] = 0;
            tHunt["required_remains"] = tHunt.Value<int>("required_remains") - 1;
            return new JObject {
                { "hunt_result", tHunt.Value<int>("required_remains") == 0 ? catchAnimal(tHunt) : (JToken)new JArray() },
                { "animal_hunt", huntOf(tHunt) },
                { "gem", new JObject { { "after_point", tGem } } },
                { "user_present", new JArray() },
            };
        }

        /// <summary>The player gives up the hunt (hunt_id; is_quit 1) or lets the animal that ran off go (0): the hunt ends.</summary>
        private JToken animalHuntEnd(ServerRequest pRequest)
        {
            JObject tHunt = openHunt(pRequest);
            intOf(pRequest, "is_quit");
            Player.State.Remove("animal_hunt");
            return new JObject { { "animal_hunt", huntOf(tHunt) }, { "incentive", new JArray() } };
        }

        /// <summary>The hunt of a plant (instance_id) is left before it starts: the hunt goes, the plant stays as it is.</summary>
        private JToken animalHuntSkip(ServerRequest pRequest)
        {
            JObject tPlant = placed("plant", long.Parse(pRequest["instance_id"] ?? "0"));
            var tHunt = Player.State["animal_hunt"] as JObject;
            if (tHunt != null && tHunt.Value<long>("plant_instance_id") == tPlant.Value<long>("id")) {
                Player.State.Remove("animal_hunt");
            }
            return new JObject { { "user_plant", tPlant.DeepClone() } };
        }

        /// <summary>
        /// The hunted animal joins the island of its plant beside the plant, first step; the hunt is over. Answers hunt_result:
        /// the animal, the collection rows it adds, unlocks, the plant's collection (the animal of its n-th gimmick as gimmick_animal n).
        /// </summary>
        private JObject catchAnimal(JObject pHunt)
        {
            JObject tPlant = placed("plant", pHunt.Value<long>("plant_instance_id"));
            int tAnimalId = pHunt.Value<int>("animal_master_id");
            JObject tCollection = plantCollection(tPlant.Value<int>("plant_master_id"));
            var tGimmicks = Masters.Table("master_plant_gimmick").Values().Where(g => g.Value<int>("plant_master_id") == tPlant.Value<int>("plant_master_id"))
                .Select(g => g.Value<int>("animal_master_id")).ToList();
            if (tGimmicks.Contains(tAnimalId)) {
                tCollection["gimmick_animal" + (tGimmicks.IndexOf(tAnimalId) + 1)] = tAnimalId;
            }
            var tAnimal = new JObject {
                { "id", nextAnimalId() },
                { "island_master_id", tPlant["island_master_id"] },
                { "x", tPlant["x"] },
                { "y", tPlant["y"] },
                { "animal_master_id", tAnimalId },
                { "direction", 0 },
                { "step", 1 },
                { "charm_master_id", 0 },
            };
            objects(island(tPlant.Value<int>("island_master_id")), "animal").Add(tAnimal);
            Player.State.Remove("animal_hunt");
            JObject tUserAnimal = (JObject)tAnimal.DeepClone();
            tUserAnimal["quest"] = new JArray();
            return new JObject {
                { "user_animal", tUserAnimal },
                { "user_animal_collection", collect(tAnimalId, 1) },
                { "unlock_list", new JArray() },
                { "minigame_event", new JArray() },
                { "user_plant_collection", tCollection.DeepClone() },
            };
        }

        /// <summary>Adds the animal at the step to the player's collection; answers the rows new to it.</summary>
        private JArray collect(int pAnimalId, int pStep)
        {
            var tCollection = (JArray)Player.State["user_animal_collection"];
            var tNew = new JArray();
            if (!tCollection.Any(c => c.Value<int>("animal_master_id") == pAnimalId && c.Value<int>("step") == pStep)) {
                var tRow = new JObject { { "animal_master_id", pAnimalId }, { "step", pStep } };
                tCollection.Add(tRow);
                tNew.Add(tRow.DeepClone());
            }
            return tNew;
        }

        private long nextAnimalId()
        {
            return Math.Max(nextId("animal"), Player.State["user_animal_stored"].Select(a => a.Value<long>("id") + 1).DefaultIfEmpty(1).Max());
        }

        /// <summary>The player's animal with the instance id: placed on the island, or rested in the house (island 0).</summary>
        private JObject animal(long pId, int pIslandMasterId)
        {
            if (pIslandMasterId != 0) {
                return placed("animal", pId);
            }
            var tAnimal = (JObject)Player.State["user_animal_stored"].FirstOrDefault(a => a.Value<long>("id") == pId);
            if (tAnimal == null) {
                throw new ActionException(CODE_INVALID_ARGUMENT, "no animal " + pId + " in the house");
            }
            return tAnimal;
        }

        /// <summary>One of the player's animals, on an island or in the house.</summary>
        private JObject ownAnimal(long pId)
        {
            return Player.State["user_animal_stored"].Any(a => a.Value<long>("id") == pId) ? animal(pId, 0) : placed("animal", pId);
        }

        /// <summary>Takes the animal out of the deck's slots and gives its charm back to the charm box.</summary>
        private void release(JObject pAnimal)
        {
            var tDeck = (JObject)Player.State["user_deck"];
            foreach (var tSlot in tDeck.Properties().Where(p => p.Value.Value<long>() == pAnimal.Value<long>("id")).ToList()) {
                tSlot.Value = 0;
            }
            int tCharm = pAnimal.Value<int>("charm_master_id");
            if (tCharm != 0) {
                JObject tStored = charmStored(tCharm);
                tStored["remains"] = tStored.Value<int>("remains") + 1;
                pAnimal["charm_master_id"] = 0;
            }
        }

        /// <summary>The charm box row of a charm (made when missing).</summary>
        private JObject charmStored(int pCharmId)
        {
            var tCharms = (JObject)Player.State["user_animal_charm_stored"];
            if (tCharms[pCharmId.ToString()] == null) {
                tCharms[pCharmId.ToString()] = new JObject { { "charm_master_id", pCharmId }, { "remains", 0 }, { "piece_num", 0 } };
            }
            return (JObject)tCharms[pCharmId.ToString()];
        }

        /// <summary>
        /// Sells animals (instance_ids) of the island (island_master_id; 0 the house) for their price: the master's price_base,
        /// past the first step times the balance's step and rarity coefficients, to tens.
        /// </summary>
        private JToken animalSell(ServerRequest pRequest)
        {
            int tIsland = intOf(pRequest, "island_master_id");
            List<string> tIds = pRequest.List("instance_ids");
            if (tIds.Count == 0) {
                throw new ActionException(CODE_INVALID_ARGUMENT, "nothing to sell");
            }
            int tBefore = Player.State.Value<int>("local_point"), tEarned = 0;
            JToken tSell = Player.State["animal_balance"]["sell"];
            foreach (string tId in tIds) {
                JObject tAnimal = animal(long.Parse(tId), tIsland);
                JObject tMaster = animalMaster(tAnimal.Value<int>("animal_master_id"));
                double tCoefficient = tAnimal.Value<int>("step") == 1 ? 1.0
                    : tSell["step_coefficient"].Value<double>(tAnimal.Value<string>("step")) * tSell["rarity_coefficient"].Value<double>(tMaster.Value<string>("rarity"));
                tEarned += (int)(Math.Round(tMaster.Value<int>("price_base") * tCoefficient / 10.0, MidpointRounding.AwayFromZero) * 10);
                release(tAnimal);
                tAnimal.Remove();
            }
            return new JObject {
                { "local_point", new JObject { { "before_point", tBefore }, { "after_point", pay("local_point", -tEarned) } } },
                { "user_deck", Player.State["user_deck"].DeepClone() },
                { "user_animal_charm_stored", Player.State["user_animal_charm_stored"].DeepClone() },
            };
        }

        /// <summary>Rests placed animals (instance_ids) in the house (island 0), within the user's animal_stored_max; answers them.</summary>
        private JToken animalStored(ServerRequest pRequest)
        {
            var tHouse = (JArray)Player.State["user_animal_stored"];
            List<string> tIds = pRequest.List("instance_ids");
            if (tIds.Count == 0 || tHouse.Count + tIds.Count > Player.State["user"].Value<int>("animal_stored_max")) {
                throw new ActionException(CODE_OVER_ANIMAL_STORED_MAX, "the house is full");
            }
            var tStored = new JArray();
            foreach (string tId in tIds) {
                JObject tAnimal = placed("animal", long.Parse(tId));
                tAnimal.Remove();
                tAnimal["island_master_id"] = 0;
                tAnimal["x"] = 0;
                tAnimal["y"] = 0;
                tHouse.Add(tAnimal);
                tStored.Add(tAnimal.DeepClone());
            }
            return tStored;
        }

        /// <summary>Puts an animal from the house (instance_id) on the island at x, y, direction, within its animal_max; answers it.</summary>
        private JToken animalPut(ServerRequest pRequest)
        {
            JObject tIsland = island(intOf(pRequest, "island_master_id"));
            JObject tAnimal = animal(long.Parse(pRequest["instance_id"] ?? "0"), 0);
            if (objects(tIsland, "animal").Count >= tIsland.Value<int>("animal_max")) {
                throw new ActionException(CODE_OVER_ANIMAL_MAX, "animal_max reached");
            }
            tAnimal.Remove();
            tAnimal["island_master_id"] = tIsland["island_master_id"];
            tAnimal["x"] = intOf(pRequest, "x");
            tAnimal["y"] = intOf(pRequest, "y");
            tAnimal["direction"] = intOf(pRequest, "direction");
            objects(tIsland, "animal").Add(tAnimal);
            return tAnimal.DeepClone();
        }

        /// <summary>
        /// Grows an animal (base_instance_id) one step by feeding it another (use_instance_id, placed or in the house), which goes: for the master's
        /// growth_lp_base times the balance's growth coefficient of its step in coins, to tens, or with magicberries for the
        /// coins short (the balance's exchange_lp rate).
        /// </summary>
        private JToken animalGrowth(ServerRequest pRequest, bool pWithGem)
        {
            long tBaseId = long.Parse(pRequest["base_instance_id"] ?? "0"), tUseId = long.Parse(pRequest["use_instance_id"] ?? "0");
            if (tBaseId == tUseId) {
                throw new ActionException(CODE_INVALID_ARGUMENT, "an animal cannot feed itself");
            }
            JObject tBase = placed("animal", tBaseId), tUse = ownAnimal(tUseId);
            if (tBase.Value<int>("step") >= STEP_MAX) {
                throw new ActionException(CODE_ANIMAL_GROWTH_MAX, "fully grown");
            }
            JObject tMaster = animalMaster(tBase.Value<int>("animal_master_id"));
            double tCoefficient = Player.State["animal_balance"]["growth"].Value<double>(tBase.Value<string>("step"));
            int tPrice = (int)(Math.Round(tMaster.Value<int>("growth_lp_base") * tCoefficient / 10.0, MidpointRounding.AwayFromZero) * 10);
            var tReply = new JObject();
            if (pWithGem) {
                int tShort = tPrice - Player.State.Value<int>("local_point");
                tReply["gem"] = new JObject { { "after_point", pay("gem", gemForShortage(tShort)) } };
                tPrice -= tShort;
            }
            tReply["local_point"] = new JObject { { "after_point", pay("local_point", tPrice) } };
            release(tUse);
            tUse.Remove();
            release(tBase);
            tBase["step"] = tBase.Value<int>("step") + 1;
            if (Player.State["user"].Value<long>("leader_animal_id") == tUseId) {
                Player.State["user"]["leader_animal_id"] = tBaseId;
            }
            JObject tUserAnimal = (JObject)tBase.DeepClone();
            tUserAnimal["quest"] = new JArray();
            tReply["user_animal"] = tUserAnimal;
            tReply["user_animal_collection"] = collect(tBase.Value<int>("animal_master_id"), tBase.Value<int>("step"));
            tReply["unlock_list"] = new JArray();
            tReply["user_deck"] = Player.State["user_deck"].DeepClone();
            tReply["user_animal_charm_stored"] = Player.State["user_animal_charm_stored"].DeepClone();
            return tReply;
        }

        /// <summary>Makes one of the player's animals (animal_instance_id) the leader.</summary>
        private JToken animalLeaderedit(ServerRequest pRequest)
        {
            JObject tAnimal = placed("animal", long.Parse(pRequest["animal_instance_id"] ?? "0"));
            Player.State["user"]["leader_animal_id"] = tAnimal["id"];
            return new JObject { { "instance_id", tAnimal["id"] } };
        }

        /// <summary>
        /// Equips an animal (instance_id) with a charm of its master from the charm box (charm_master_id), or takes its charm
        /// off into the box.
        /// </summary>
        private JToken animalCharm(ServerRequest pRequest, bool pEquip)
        {
            JObject tAnimal = placed("animal", long.Parse(pRequest["instance_id"] ?? "0"));
            if (pEquip) {
                int tCharmId = intOf(pRequest, "charm_master_id");
                var tCharm = Masters.Table("master_animal_charm")[tCharmId.ToString()];
                if (tCharm == null || tCharm.Value<int>("animal_master_id") != tAnimal.Value<int>("animal_master_id")) {
                    throw new ActionException(CODE_INVALID_ARGUMENT, "charm " + tCharmId + " is not for this animal");
                }
                JObject tStored = charmStored(tCharmId);
                if (tStored.Value<int>("remains") == 0) {
                    throw new ActionException(CODE_CHARM_SHORTAGE, "no charm " + tCharmId + " in the box");
                }
                release(tAnimal);
                tStored["remains"] = tStored.Value<int>("remains") - 1;
                tAnimal["charm_master_id"] = tCharmId;
            } else {
                if (tAnimal.Value<int>("charm_master_id") == 0) {
                    throw new ActionException(CODE_INVALID_ARGUMENT, "no charm on the animal");
                }
                int tCharmId = tAnimal.Value<int>("charm_master_id");
                JObject tStored = charmStored(tCharmId);
                tStored["remains"] = tStored.Value<int>("remains") + 1;
                tAnimal["charm_master_id"] = 0;
            }
            return new JObject { { "user_animal", tAnimal.DeepClone() }, { "user_animal_charm_stored", Player.State["user_animal_charm_stored"].DeepClone() } };
        }

        /// <summary>The breeding master of the two animals' masters, either of them its base, or null.</summary>
        private JToken breedingOf(JObject pBase, JObject pMaterial)
        {
            int tBase = pBase.Value<int>("animal_master_id"), tMaterial = pMaterial.Value<int>("animal_master_id");
            return Masters.Table("master_animal_breeding").Values().FirstOrDefault(b => b.Value<int>("base_animal_id") == tBase && b.Value<int>("material_animal_id") == tMaterial
                || b.Value<int>("base_animal_id") == tMaterial && b.Value<int>("material_animal_id") == tBase);
        }

        /// <summary>
        /// Two placed animals (base_instance_id, material_instance_id) of a breeding master's pair, in either order, start an evolution for its
        /// breed_lp coins, or all the coins and magicberries for the coins short, within the island's breeding_max boxes; it waits for the player to accept
        /// (animal_breeding, kept in the player's state until then).
        /// </summary>
        private JToken animalBreeding(ServerRequest pRequest, bool pWithGem)
        {
            JObject tBase = placed("animal", long.Parse(pRequest["base_instance_id"] ?? "0"));
            JObject tMaterial = placed("animal", long.Parse(pRequest["material_instance_id"] ?? "0"));
            JToken tBreeding = breedingOf(tBase, tMaterial);
            if (tBreeding == null || tBase == tMaterial) {
                throw new ActionException(CODE_INVALID_ARGUMENT, "these animals do not evolve together");
            }
            JObject tIsland = island(tBase.Value<int>("island_master_id"));
            if (objects(tIsland, "breeding").Count >= tIsland.Value<int>("breeding_max")) {
                throw new ActionException(CODE_OVER_BREEDING_MAX, "breeding_max reached");
            }
            var tReply = new JObject();
            int tPrice = tBreeding.Value<int>("breed_lp");
            if (pWithGem) {
                int tShort = tPrice - Player.State.Value<int>("local_point");
                tReply["gem"] = new JObject { { "after_point", pay("gem", gemForShortage(tShort)) } };
                tPrice -= tShort;
            }
            tReply["local_point"] = new JObject { { "after_point", pay("local_point", tPrice) } };
            var tEvolution = new JObject {
                { "base_instance_id", tBase["id"] }, { "material_instance_id", tMaterial["id"] },
                { "retry_count", 0 }, { "is_end", 0 }, { "breeding_master_ids", new JArray(tBreeding["id"]) },
            };
            Player.State["animal_breeding"] = tEvolution;
            tReply["animal_breeding"] = tEvolution.DeepClone();
            return tReply;
        }

        private JObject openEvolution()
        {
            var tEvolution = Player.State["animal_breeding"] as JObject;
            if (tEvolution == null) {
                throw new ActionException(CODE_NO_BREEDING, "no evolution waits");
            }
            return tEvolution;
        }

        /// <summary>The evolution waiting is drawn again for the breeding's breed_gem magicberries.</summary>
        private JToken animalBreedingRetry(ServerRequest pRequest)
        {
            JObject tEvolution = openEvolution();
            intOf(pRequest, "route_code");
            int tBreedingId = tEvolution["breeding_master_ids"].Last.Value<int>();
            int tGem = pay("gem", Masters.Table("master_animal_breeding")[tBreedingId.ToString()].Value<int>("breed_gem"));
            tEvolution["retry_count"] = tEvolution.Value<int>("retry_count") + 1;
            ((JArray)tEvolution["breeding_master_ids"]).Add(tBreedingId);
            return new JObject { { "gem", new JObject { { "after_point", tGem } } }, { "animal_breeding", tEvolution.DeepClone() } };
        }

        /// <summary>
        /// The player accepts the evolution: both animals go (their charms back to the box) and a breeding box of the last draw
        /// is put where the base animal stood, to open after the breeding's breed_time.
        /// </summary>
        private JToken animalBreedingCommit(ServerRequest pRequest)
        {
            JObject tEvolution = openEvolution();
            JObject tBase = placed("animal", tEvolution.Value<long>("base_instance_id"));
            JObject tMaterial = placed("animal", tEvolution.Value<long>("material_instance_id"));
            JObject tIsland = island(tBase.Value<int>("island_master_id"));
            var tBox = new JObject {
                { "id", nextId("breeding") },
                { "island_master_id", tIsland["island_master_id"] },
                { "x", tBase["x"] },
                { "y", tBase["y"] },
                { "breeding_master_id", tEvolution["breeding_master_ids"].Last },
                { "ptime", DateTime.Now.ToString(TIME_FORMAT, CultureInfo.InvariantCulture) },
                { "reduction", 0 },
                { "step", 1 },
            };
            foreach (JObject tAnimal in new[] { tBase, tMaterial }) {
                release(tAnimal);
                tAnimal.Remove();
            }
            objects(tIsland, "breeding").Add(tBox);
            Player.State.Remove("animal_breeding");
            return new JObject {
                { "user_breeding", tBox.DeepClone() },
                { "base_animal_instance_id", tEvolution["base_instance_id"] },
                { "material_animal_instance_id", tEvolution["material_instance_id"] },
                { "user_animal_charm_stored", Player.State["user_animal_charm_stored"].DeepClone() },
                { "user_deck", Player.State["user_deck"].DeepClone() },
            };
        }

        /// <summary>The seconds a breeding box (step 1) still needs.</summary>
        private double breedingLeft(JObject pBox)
        {
            var tMaster = Masters.Table("master_animal_breeding")[pBox.Value<string>("breeding_master_id")];
            DateTime tStarted = DateTime.ParseExact(pBox.Value<string>("ptime"), TIME_FORMAT, CultureInfo.InvariantCulture);
            return (tStarted.AddSeconds(tMaster.Value<int>("breed_time") - pBox.Value<int>("reduction")) - DateTime.Now).TotalSeconds;
        }

        /// <summary>
        /// A breeding box (instance_id) ripens at once for the magicberries of the time it still needs, as a plant's growth.
        /// </summary>
        private JToken reduceBreeding(ServerRequest pRequest)
        {
            JObject tBox = placed("breeding", long.Parse(pRequest["instance_id"] ?? "0"));
            double tLeft = breedingLeft(tBox);
            if (tBox.Value<int>("step") != 1 || tLeft <= 0) {
                throw new ActionException(CODE_BREEDING_ALREADY_BORN, "already ripe");
            }
            int tRest = (int)Math.Ceiling(tLeft);
            int tGem = pay("gem", gemForRest(tRest));
            tBox["reduction"] = tBox.Value<int>("reduction") + tRest;
            tBox["step"] = 2;
            return new JObject { { "gem", new JObject { { "after_point", tGem } } }, { "breeding", tBox.DeepClone() } };
        }

        /// <summary>
        /// A ripe breeding box (instance_id; step 2 or its time passed) opens: the breeding's breed_animal_id joins the island
        /// where the box stood, within its animal_max.
        /// </summary>
        private JToken animalBreedingBorn(ServerRequest pRequest)
        {
            JObject tIsland = island(intOf(pRequest, "island_master_id"));
            JObject tBox = placed("breeding", long.Parse(pRequest["instance_id"] ?? "0"));
            if (tBox.Value<int>("step") != 2 && breedingLeft(tBox) > 0) {
                throw new ActionException(CODE_BREEDING_NOT_BORN, "not ripe yet");
            }
            if (objects(tIsland, "animal").Count >= tIsland.Value<int>("animal_max")) {
                throw new ActionException(CODE_OVER_ANIMAL_MAX, "animal_max reached");
            }
            int tAnimalId = Masters.Table("master_animal_breeding")[tBox.Value<string>("breeding_master_id")].Value<int>("breed_animal_id");
            var tAnimal = new JObject {
                { "id", nextAnimalId() }, { "island_master_id", tIsland["island_master_id"] }, { "x", tBox["x"] }, { "y", tBox["y"] },
                { "animal_master_id", tAnimalId }, { "direction", 0 }, { "step", 1 }, { "charm_master_id", 0 },
            };
            tBox.Remove();
            objects(tIsland, "animal").Add(tAnimal);
            JObject tUserAnimal = (JObject)tAnimal.DeepClone();
            tUserAnimal["quest"] = new JArray();
            return new JObject {
                { "user_animal", tUserAnimal }, { "user_animal_collection", collect(tAnimalId, 1) },
                { "unlock_list", new JArray() }, { "minigame_event", new JArray() },
            };
        }
    }
}
