// Tests of the animal jobs: the scene the example builds, started into the garden against the server stand-in; the player
// presses the live views' buttons (FireEvent; the encounter's movie events too, as its art sends them) and taps the map.
using System;
using System.Linq;
using EdenServer;
using Jalsato.Service.Eden;
using Jalsato.Ville;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test first edits mServer.Player.State, the player data that the client's requests are
    /// answered from, and then starts the game. The assertions compare the client's models with
    /// that state and with the requests the server recorded per API name.
    /// </summary>
    public class AnimalTests : GameTest
    {
        /// <summary>
        /// Main view name of the encounter, where hunts and catches play. Its movie events are sent
        /// with press like any button.
        /// </summary>
        private const string ENCOUNTER = "Window.Animal.Encounter";
        /// <summary>The rare animal of the masters (hunted with throws), its magicberries for a continue.</summary>
        private const int RARE_ANIMAL = 4;

        /// <summary>The player starts the game and closes the news the garden opens with (when it opens with it).</summary>
        private new void start()
        {
            loadScene();
            // The title's start is pressed only once the download model reports Login, so the tap
            // cannot come before the title takes it.
            press("Common.Download", "GameStart", () => PresentationCommonDownloadModel.Get().Login);
            // The garden opens with the news or with a popup. This closes only the news, and the
            // resume helpers answer the popup.
            Assert.True(runUntil(() => ViewEngine.GetInstance().IsPrepared("Common.Announce") || ViewEngine.GetInstance().IsPrepared("Popup.Window")));
            if (ViewEngine.GetInstance().IsPrepared("Common.Announce"))
            {
                press("Common.Announce", "ClosePress");
                Assert.True(runUntil(() => !ViewEngine.GetInstance().IsPrepared("Common.Announce")));
            }
            // Thirty more frames let the garden settle once the news has closed.
            PlayerLoop.Run(30);
        }

        /// <summary>A hunt of the rare animal left open on plant 1 (blossomed), as the next start finds it.</summary>
        private JObject openHunt(int pRequiredRemains)
        {
            mServer.Player.State["user_island"][0]["object_list"]["plant"][0]["step"] = 1;
            // required_remains counts the throws still needed. With 1, the first throw catches.
            // With 2 and escape_after_throws 1, the animal runs off after one throw with 1 left.
            var tHunt = new JObject {
                { "hunt_id", "hunt-1" }, { "animal_master_id", RARE_ANIMAL }, { "plant_instance_id", 1 },
                { "required_remains", pRequiredRemains }, { "is_escaping", 0 }, { "plant_gimmick_property_master_id", 0 },
            };
            // Set before start(), so the client finds both the blossomed plant and the hunt when
            // it loads.
            mServer.Player.State["animal_hunt"] = tHunt;
            return tHunt;
        }

        /// <summary>The player presses a button of a view once the view shows (and the condition holds); three frames run on.</summary>
        private static new void press(string pView, string pEvent, Func<bool> pReady = null, object pData = null)
        {
            // Hides GameTest.press, so every press in this class, answerPopup and encounter
            // included, runs three extra frames for the view to react.
            GameTest.press(pView, pEvent, pReady, pData);
            PlayerLoop.Run(3);
        }

        /// <summary>The popup's button pressed and its closing movie ended.</summary>
        private static void answerPopup(string pButton)
        {
            press("Popup.Window", pButton);
            press("Popup.Window", "Done");
        }

        /// <summary>The screen transition closes (its movie ended), which runs what waited for it, and opens again.</summary>
        private static void transition()
        {
            press("Common.Transition", "CloseEnd");
            press("Common.Transition", "OpenEnd");
        }

        /// <summary>The encounter's events, one after the other, as its buttons and movie send them.</summary>
        private static void encounter(params string[] pEvents)
        {
            // Each event is sent only after the previous one's frames have run, in the order the
            // encounter's movie would send them.
            foreach (string tEvent in pEvents)
            {
                press(ENCOUNTER, tEvent);
            }
        }

        /// <summary>The player taps a placed animal where it stands now (animals wander) and its menu shows.</summary>
        private static void tapAnimal(long pId)
        {
            // Waits until the animal has a move record, which holds the tile it stands on.
            Assert.True(runUntil(() => AnimalMoveModel.Get(pId, false) != null));
            // At most three taps, each waiting up to five seconds for the animal menu, so a busy
            // garden costs about fifteen seconds before the assertion below fails.
            for (int i = 0; i < 3 && ViewEngine.GetInstance().CurrentMainView != "Menu.Main.Animal"; i++)
            {
                // a tap while the garden is still busy (its start, a closing view) goes unanswered: the player taps again
                AnimalMoveModel tMove = AnimalMoveModel.Get(pId, false);
                // The tile is read again on every try because the animal may have walked on since
                // the last tap.
                tap(tMove.From.x, tMove.From.y);
                DateTime tEnd = DateTime.Now.AddSeconds(5);
                runUntil(() => ViewEngine.GetInstance().CurrentMainView == "Menu.Main.Animal" || DateTime.Now > tEnd);
            }
            Assert.True(ViewEngine.GetInstance().CurrentMainView == "Menu.Main.Animal", "the animal's menu is not shown");
            // The menu must belong to this animal, so the active map element's InstanceId has to
            // equal pId.
            Assert.Equal(pId, PresentationActiveMapElementModel.Get(false).InstanceId);
        }

        private JObject serverAnimal(long pId)
        {
            // Returns null when no animal in the first island's object list has that id. The sale,
            // rest and evolution tests use this to check the server removed it.
            return (JObject)mServer.Player.State["user_island"][0]["object_list"]["animal"].FirstOrDefault(a => a.Value<long>("id") == pId);
        }

        /// <summary>The hunt left open resumes at the start: its popup, then the encounter up to the throw.</summary>
        private void resumeHunt()
        {
            start();
            // Accepts the popup the start opens for the hunt, then runs the transition into the
            // encounter.
            answerPopup("OkPress");
            transition();
            Assert.True(runUntil(() => ViewEngine.GetInstance().CurrentMainView == ENCOUNTER));
            encounter("AppearEnd", "HeartsShowEnd");
        }

        [Fact]
        public void HuntLeftOpenResumesAndAThrowCatchesTheAnimal()
        {
            openHunt(1);
            resumeHunt();
            // One acorn throw: the press, then the end of the throw UI movie and of the acorn
            // movie, after which the client calls api_animal_hunt.
            encounter("ThrowPress", "UIThrowEnd", "AcornThrowEnd");

            Assert.True(answered("api_animal_hunt"));
            Assert.Equal("hunt-1", mServer.RequestsOf("api_animal_hunt")[0]["hunt_id"]);
            // The caught animal is the last entry the server appended to the island's animals, and
            // its id links server state to client model.
            JToken tCaught = mServer.Player.State["user_island"][0]["object_list"]["animal"].Last;
            Assert.True(runUntil(() => UserAnimalModel.Get(tCaught.Value<long>("id"), false) != null));
            Assert.Equal(RARE_ANIMAL, UserAnimalModel.Get(tCaught.Value<long>("id"), false).AnimalMasterId);
            // With required_remains 1, this throw ends the hunt on the server, which clears
            // animal_hunt.
            Assert.Null(mServer.Player.State["animal_hunt"]);

            encounter("AnimalGet", "ShowAnimalEnd", "GetSuccessClosePress");
            transition();
            // The client's hunt model goes away only after the catch movies and the transition
            // have played.
            Assert.True(runUntil(() => AnimalHuntModel.Get(false) == null));
        }

        [Fact]
        public void MagicberryThrowCatchesTheAnimalAtOnce()
        {
            // Three throws are needed, so only the magicberry throw can end this hunt.
            openHunt(3);
            resumeHunt();
            encounter("GemPress");
            answerPopup("OkPress");

            Assert.True(answered("api_gem_animal_hunt"));
            Assert.Equal("hunt-1", mServer.RequestsOf("api_gem_animal_hunt")[0]["hunt_id"]);
            // Gem starts at 10, as the let-go test's unchanged 10 shows. 10 − 2 × 5 = 0.
            Assert.Equal(0, mServer.Player.State.Value<int>("gem")); // the rare animal's 5 magicberries, twice for a throw
            Assert.True(runUntil(() => UserStatusModel.Get().Gem == 0));
            JToken tCaught = mServer.Player.State["user_island"][0]["object_list"]["animal"].Last;
            Assert.Equal(RARE_ANIMAL, UserAnimalModel.Get(tCaught.Value<long>("id"), false).AnimalMasterId);
        }

        [Fact]
        public void AnimalThatRanOffComesBackForMagicberries()
        {
            openHunt(2);
            // The animal runs off after its first throw, leaving 2 − 1 = 1 throw to go.
            mServer.Player.State["animal_balance"]["hunt"]["escape_after_throws"] = 1;
            resumeHunt();
            encounter("ThrowPress", "UIThrowEnd", "AcornThrowEnd");
            Assert.True(answered("api_animal_hunt"));
            Assert.True(runUntil(() => AnimalHuntModel.Get().HuntStatus == GameServer.HUNT_MISS_OUT));

            encounter("EscapeEnd", "MessageHideEnd");
            // OK on the continue popup spends magicberries, and the berry throw's movie then ends.
            answerPopup("OkPress");
            encounter("UIThrowEnd", "MagicBerryThrowEnd");

            Assert.True(answered("api_gem_continue_animalhunt"));
            Assert.Equal("hunt-1", mServer.RequestsOf("api_gem_continue_animalhunt")[0]["hunt_id"]);
            // 10 − 5 for the rare animal's continue leaves 5.
            Assert.True(runUntil(() => UserStatusModel.Get().Gem == 5));
            Assert.Equal(5, mServer.Player.State.Value<int>("gem"));
            Assert.Equal(0, AnimalHuntModel.Get().IsEscaping);
            // The continue keeps the count the escape left: 2 needed, 1 thrown, 1 to go.
            Assert.Equal(1, mServer.Player.State["animal_hunt"].Value<int>("required_remains"));
        }

        [Fact]
        public void AnimalThatRanOffIsLetGo()
        {
            openHunt(2);
            mServer.Player.State["animal_balance"]["hunt"]["escape_after_throws"] = 1;
            resumeHunt();
            encounter("ThrowPress", "UIThrowEnd", "AcornThrowEnd");
            Assert.True(runUntil(() => AnimalHuntModel.Get().HuntStatus == GameServer.HUNT_MISS_OUT));

            encounter("EscapeEnd", "MessageHideEnd");
            // Declining the continue brings a second popup, and its OK lets the animal go.
            answerPopup("CancelPress"); // no magicberries
            answerPopup("OkPress"); // it really goes

            Assert.True(answered("api_animal_huntend"));
            // is_quit "0" here, against "1" when the player gives up. No continue was bought, so
            // gem stays at 10.
            Assert.Equal("0", mServer.RequestsOf("api_animal_huntend")[0]["is_quit"]);
            Assert.Null(mServer.Player.State["animal_hunt"]);
            Assert.Empty(mServer.RequestsOf("api_gem_continue_animalhunt"));
            Assert.Equal(10, mServer.Player.State.Value<int>("gem"));
        }

        [Fact]
        public void GivingUpEndsTheHuntWithoutTheAnimal()
        {
            openHunt(3);
            // Counted before the hunt, so the end can show that no animal was added to island 1.
            int tAnimals = mServer.Player.State["user_island"][0]["object_list"]["animal"].Count();
            resumeHunt();
            encounter("GiveUpPress");
            answerPopup("OkPress");

            Assert.True(answered("api_animal_huntend"));
            // Giving up sends is_quit "1" and clears the server's hunt before the escape movies
            // play.
            Assert.Equal("1", mServer.RequestsOf("api_animal_huntend")[0]["is_quit"]);
            Assert.Null(mServer.Player.State["animal_hunt"]);
            encounter("EscapeEnd", "MessageHideEnd");
            transition();
            Assert.True(runUntil(() => AnimalHuntModel.Get(false) == null));
            Assert.Equal(tAnimals, UserAnimalModel.Find().Count(a => a.IslandMasterId == 1));
        }

        [Fact]
        public void ThrowAtAHuntTheServerNoLongerHoldsIsRefused()
        {
            openHunt(1);
            resumeHunt();
            // Removed after the client has resumed the hunt, so the client still throws but the
            // server holds no hunt to apply the throw to.
            mServer.Player.State.Remove("animal_hunt");
            encounter("ThrowPress", "UIThrowEnd", "AcornThrowEnd");

            Assert.True(answered("api_animal_hunt"));
            Assert.Empty(mServer.Player.State["user_island"][0]["object_list"]["animal"].Where(a => a.Value<int>("animal_master_id") == RARE_ANIMAL));
            Assert.Empty(UserAnimalModel.Find().Where(a => a.AnimalMasterId == RARE_ANIMAL));
            // the refusal is not one the encounter reads: the error popup, and its OK takes the game back to the title
            Assert.True(runUntil(() => ErrorEngine.IsBusy && ViewEngine.GetInstance().IsPrepared("Popup.Window")));
            answerPopup("OkPress");
            // OK clears the error state before the title view comes back.
            Assert.False(ErrorEngine.IsBusy);
            Assert.True(runUntil(() => ViewEngine.GetInstance().IsPrepared("Common.Download")));
        }

        [Fact]
        public void LeaderPressMakesTheTappedAnimalTheLeader()
        {
            start();
            tapAnimal(2);
            press("Menu.Sub.Info.Animal", "LeaderPress");

            Assert.True(answered("api_animal_leaderedit"));
            // Request parameters are compared as strings, while the server state holds the id as a
            // number.
            Assert.Equal("2", mServer.RequestsOf("api_animal_leaderedit")[0]["animal_instance_id"]);
            Assert.True(runUntil(() => EdenUserModel.Get().LeaderAnimalId == 2));
            Assert.Equal(2, mServer.Player.State["user"].Value<long>("leader_animal_id"));
        }

        [Fact]
        public void AnimalSoldForItsPriceAfterThePopupIsConfirmed()
        {
            start();
            int tPoint = UserStatusModel.Get().Point;
            tapAnimal(2);
            press("Menu.Main.Animal", "SellPress");
            answerPopup("OkPress");

            Assert.True(answered("api_animal_sell"));
            // island_master_id "1" for a sale from the island; the house sale sends "0".
            Assert.Equal("1", mServer.RequestsOf("api_animal_sell")[0]["island_master_id"]);
            Assert.Null(serverAnimal(2));
            Assert.True(runUntil(() => UserAnimalModel.Get(2, false) == null));
            Assert.Equal(tPoint + 100, UserStatusModel.Get().Point); // the squirrel's price_base at its first step
            // local_point is the server's coin total and must match the client's Point.
            Assert.Equal(tPoint + 100, mServer.Player.State.Value<int>("local_point"));
        }

        [Fact]
        public void RestPressBeforeTheHouseIsOpenedOnlyTellsSo()
        {
            start();
            tapAnimal(2);
            // Without the minigame record, RestPress only shows a popup: no api_animal_stored
            // request, and the animal stays on island 1.
            press("Menu.Main.Animal", "RestPress");

            Assert.True(runUntil(() => ViewEngine.GetInstance().IsPrepared("Popup.Window")));
            Assert.Empty(mServer.RequestsOf("api_animal_stored"));
            Assert.Equal(1, UserAnimalModel.Get(2, false).IslandMasterId);
            answerPopup("OkPress");
        }

        [Fact]
        public void AnimalRestedInTheOpenedHouseLeavesTheIsland()
        {
            // A cleared minigame 16 opens the house, so RestPress now stores the animal.
            mServer.Player.State["user_minigame"] = JArray.Parse("[{\"minigame_master_id\": 16, \"play_count\": 1, \"clear_count\": 1, \"max_score\": 100}]");
            start();
            tapAnimal(2);
            // Taken before RestPress so the collider can be checked after the animal leaves.
            LwfBase tAnimal = GameObject.Find("Animal_2_2").GetComponent<LwfBase>();
            press("Menu.Main.Animal", "RestPress");

            Assert.True(answered("api_animal_stored"));
            Assert.Equal("2", mServer.RequestsOf("api_animal_stored")[0].List("instance_ids").Single());
            Assert.Null(serverAnimal(2));
            // The house held one animal, id 3, which the feed and house tests use, and now holds
            // two.
            Assert.Equal(2, mServer.Player.State["user_animal_stored"].Count());
            // On the client, IslandMasterId 0 marks an animal in the house.
            Assert.True(runUntil(() => UserAnimalModel.Get(2, false) != null && UserAnimalModel.Get(2, false).IslandMasterId == 0));
            Assert.False(tAnimal.Collider().enabled); // the animal runs off into the house, no longer tapped
        }

        [Fact]
        public void RestingIntoAFullHouseOffersToExpandIt()
        {
            mServer.Player.State["user_minigame"] = JArray.Parse("[{\"minigame_master_id\": 16, \"play_count\": 1, \"clear_count\": 1, \"max_score\": 100}]");
            // A limit of 1 with one animal already stored makes the house full. The request is
            // sent, but the animal stays on island 1 and a popup shows.
            mServer.Player.State["user"]["animal_stored_max"] = 1;
            start();
            tapAnimal(2);
            press("Menu.Main.Animal", "RestPress");

            Assert.True(answered("api_animal_stored"));
            Assert.True(runUntil(() => ViewEngine.GetInstance().IsPrepared("Popup.Window")));
            Assert.NotNull(serverAnimal(2));
            Assert.Equal(1, UserAnimalModel.Get(2, false).IslandMasterId);
            answerPopup("CancelPress");
        }

        /// <summary>The box of the rabbit and the squirrel's evolution (the bear, rarity 3) at 12, 12, put now: growing (step 1,
        /// an hour to go) or ripe (step 2).</summary>
        private void putBreedingBox(int pStep)
        {
            // Replaces the island's breeding list with one box: id 1, at tile 12, 12, breeding
            // master 1. Its ptime is now, so a step-1 box still has its whole hour left.
            mServer.Player.State["user_island"][0]["object_list"]["breeding"] = new JArray(new JObject {
                { "id", 1 }, { "island_master_id", 1 }, { "x", 12 }, { "y", 12 }, { "breeding_master_id", 1 },
                { "ptime", DateTime.Now.ToString(GameServer.TIME_FORMAT) }, { "reduction", 0 }, { "step", pStep },
            });
        }

        [Fact]
        public void BreedingBoxRipenedAtOnceForMagicberries()
        {
            putBreedingBox(1);
            start();
            // Tapping the box's tile opens its info menu.
            tap(12, 12);
            press("Menu.Sub.Info.Evolution", "MagicberryPress");

            Assert.True(answered("api_gem_reduce_breeding"));
            ServerRequest tReduce = mServer.RequestsOf("api_gem_reduce_breeding")[0];
            Assert.Equal("1", tReduce["instance_id"]);
            Assert.Equal("21", tReduce["route_code"]);
            // The server's answer raises the box to step 2, which ripens it.
            Assert.True(runUntil(() => UserBreedingModel.Get(1, false).Step == 2));
            Assert.Equal(6, UserStatusModel.Get().Gem); // 4 magicberries for up to an hour left
            Assert.Equal(6, mServer.Player.State.Value<int>("gem"));
            Assert.Equal(2, mServer.Player.State["user_island"][0]["object_list"]["breeding"][0].Value<int>("step"));
        }

        [Fact]
        public void RipeningABreedingBoxWithTooFewMagicberriesOpensTheMagicberryShop()
        {
            // 3 magicberries are short of the 4 this ripening costs, so the confirm opens the
            // magicberry shop and sends no request.
            mServer.Player.State["gem"] = 3;
            putBreedingBox(1);
            start();
            tap(12, 12);
            press("Menu.Sub.Info.Evolution", "MagicberryPress");
            answerPopup("OkPress");

            Assert.True(runUntil(() => ViewEngine.GetInstance().IsPrepared("Popupshop.Gem")));
            Assert.Empty(mServer.RequestsOf("api_gem_reduce_breeding"));
            Assert.Equal(1, UserBreedingModel.Get(1, false).Step);
        }

        [Fact]
        public void RipeningRefusedAsAlreadyBornSaysSoAndSpendsNothing()
        {
            // The server answers this call with that code. The menu shows its own popup instead of
            // the error flow, and gem stays at 10.
            mServer.SetError("api_gem_reduce_breeding", GameServer.CODE_BREEDING_ALREADY_BORN);
            putBreedingBox(1);
            start();
            tap(12, 12);
            press("Menu.Sub.Info.Evolution", "MagicberryPress");

            Assert.True(answered("api_gem_reduce_breeding"));
            Assert.True(runUntil(() => ViewEngine.GetInstance().IsPrepared("Popup.Window")));
            Assert.False(ErrorEngine.IsBusy);
            Assert.Equal(1, UserBreedingModel.Get(1, false).Step);
            Assert.Equal(10, UserStatusModel.Get().Gem);
            answerPopup("OkPress");
        }

        [Fact]
        public void BreedingBoxRipensOnceItsTimeIsUp()
        {
            putBreedingBox(1);
            // With ptime an hour ago the box's time is up, so it ripens through the start's check,
            // with no tap.
            mServer.Player.State["user_island"][0]["object_list"]["breeding"][0]["ptime"] = DateTime.Now.AddHours(-1).ToString(GameServer.TIME_FORMAT);
            start();

            Assert.True(runUntil(() => UserBreedingModel.Get(1, false).Step == 2));
            // Picks the last api_check that carried check_breeding_growth and expects "1" in it.
            Assert.Equal("1", mServer.RequestsOf("api_check").Last(r => r["check_breeding_growth"] != null)["check_breeding_growth"]);
            Assert.Equal(2, mServer.Player.State["user_island"][0]["object_list"]["breeding"][0].Value<int>("step"));
        }

        [Fact]
        public void RipeBreedingBoxTappedOpensIntoItsAnimal()
        {
            putBreedingBox(2);
            start();
            tap(12, 12);

            // A step-2 box opens on the tap itself: the born request, the box gone from the
            // server's list, and master 3 appended to the animals.
            Assert.True(answered("api_animal_breeding_born"));
            ServerRequest tBorn = mServer.RequestsOf("api_animal_breeding_born")[0];
            Assert.Equal("1", tBorn["instance_id"]);
            Assert.Equal("1", tBorn["island_master_id"]);
            Assert.Empty(mServer.Player.State["user_island"][0]["object_list"]["breeding"]);
            JToken tBorne = mServer.Player.State["user_island"][0]["object_list"]["animal"].Last;
            Assert.Equal(3, tBorne.Value<int>("animal_master_id"));
            transition();
            // The client's models change only after the transition has run.
            Assert.True(runUntil(() => UserBreedingModel.Get(1, false) == null && UserAnimalModel.Get(tBorne.Value<long>("id"), false) != null));
            Assert.Equal(3, UserAnimalModel.Get(tBorne.Value<long>("id"), false).AnimalMasterId);
        }

        /// <summary>The player feeds the squirrel on the island with the one in the house (the list's first) and confirms.</summary>
        private void feedSquirrel()
        {
            tapAnimal(2);
            press("Menu.Main.Animal", "GrowthPress");
            // HitEvent with data 0 picks the first animal of the house list as the feed.
            press("Menu.Main.Animal.Growth", "HitEvent", null, 0);
            press("Menu.Main.Animal.Growth", "GrowthPress");
            answerPopup("OkPress");
        }

        [Fact]
        public void AnimalFedWithAnotherGrowsAStepForCoins()
        {
            start();
            int tPoint = UserStatusModel.Get().Point;
            feedSquirrel();

            Assert.True(answered("api_animal_growth"));
            ServerRequest tGrowth = mServer.RequestsOf("api_animal_growth")[0];
            Assert.Equal("2", tGrowth["base_instance_id"]);
            Assert.Equal("3", tGrowth["use_instance_id"]);
            // Animal 2 goes from step 1 to 2, and animal 3, the feed, is gone.
            Assert.True(runUntil(() => UserAnimalModel.Get(2, false).Step == 2 && UserAnimalModel.Get(3, false) == null));
            Assert.Equal(tPoint - 10, UserStatusModel.Get().Point); // the squirrel's growth_lp_base at its first step
            Assert.Equal(2, serverAnimal(2).Value<int>("step"));
            // The feed was the only animal in the house, which is now empty.
            Assert.Empty(mServer.Player.State["user_animal_stored"]);
        }

        [Fact]
        public void AnimalFedWithTooFewCoinsGrowsForMagicberries()
        {
            // 5 coins against a cost of 10 leaves 5 short. At 10 coins a magicberry that rounds up
            // to 1, so gem goes 10 → 9 and coins 5 → 0.
            mServer.Player.State["local_point"] = 5;
            start();
            feedSquirrel();
            answerPopup("OkPress"); // magicberries for the 5 coins short

            Assert.True(answered("api_gem_animal_growth"));
            Assert.Empty(mServer.RequestsOf("api_animal_growth"));
            Assert.Equal("17", mServer.RequestsOf("api_gem_animal_growth")[0]["route_code"]);
            Assert.True(runUntil(() => UserStatusModel.Get().Gem == 9 && UserStatusModel.Get().Point == 0));
            // The magicberry effect has to end before the growth shows.
            press("Popup.Effect.Magicberry", "Done");
            Assert.True(runUntil(() => UserAnimalModel.Get(2, false).Step == 2));
            Assert.Equal(9, mServer.Player.State.Value<int>("gem"));
        }

        [Fact]
        public void CharmPressEquipsTheAnimalsCharmAndAgainTakesItOff()
        {
            start();
            tapAnimal(1);
            // Animal 1 has charm 1 stored once. Equipping takes remains from 1 to 0, and the
            // second CharmPress takes it off again, from 0 to 1.
            press("Menu.Main.Animal.Left", "CharmPress");
            answerPopup("OkPress");

            Assert.True(answered("api_animal_charm_equip"));
            Assert.Equal("1", mServer.RequestsOf("api_animal_charm_equip")[0]["charm_master_id"]);
            Assert.True(runUntil(() => UserAnimalModel.Get(1, false).CharmMasterId == 1));
            Assert.Equal(0, AnimalCharmStoredModel.Get(1, false).Remains);
            Assert.Equal(1, serverAnimal(1).Value<int>("charm_master_id"));

            // Waits for the top menu so the second tap is answered.
            Assert.True(runUntil(() => ViewEngine.GetInstance().CurrentMainView == "Menu.Main.Top"));
            tapAnimal(1);
            press("Menu.Main.Animal.Left", "CharmPress");
            answerPopup("OkPress");

            Assert.True(answered("api_animal_charm_unequip"));
            Assert.True(runUntil(() => UserAnimalModel.Get(1, false).CharmMasterId == 0));
            Assert.Equal(1, AnimalCharmStoredModel.Get(1, false).Remains);
            Assert.Equal(1, mServer.Player.State["user_animal_charm_stored"]["1"].Value<int>("remains"));
        }

        /// <summary>The house opens once the minigame stage that unlocks it is cleared.</summary>
        private void openHouse()
        {
            mServer.Player.State["user_minigame"] = JArray.Parse("[{\"minigame_master_id\": 16, \"play_count\": 1, \"clear_count\": 1, \"max_score\": 100}]");
            start();
            press("Menu.Main.Top", "MenuPress");
            // The house opens from the menu's left panel, which the top menu's MenuPress brings
            // up.
            press("Menu.Main.Menu.Left", "HousePress");
            Assert.True(runUntil(() => ViewEngine.GetInstance().CurrentMainView == "Menu.Main.Animal.House"));
        }

        [Fact]
        public void AnimalTakenOutOfTheHouseIsPutOnTheIsland()
        {
            openHouse();
            // HitEvent 0 chooses the house's first animal, id 3, and the map confirm places it.
            press("Menu.Main.Animal.House", "HitEvent", null, 0);
            press("Map.Confirm.Normal", "OkPress");

            Assert.True(answered("api_animal_put"));
            ServerRequest tPut = mServer.RequestsOf("api_animal_put")[0];
            Assert.Equal("3", tPut["instance_id"]);
            Assert.Equal("1", tPut["island_master_id"]);
            Assert.Empty(mServer.Player.State["user_animal_stored"]);
            // The server keeps the x the client sent, and both sides are compared as strings.
            Assert.Equal(tPut["x"], serverAnimal(3).Value<string>("x"));
            Assert.True(runUntil(() => UserAnimalModel.Get(3, false).IslandMasterId == 1));
        }

        [Fact]
        public void AnimalSoldFromTheHouse()
        {
            int tPoint = 0;
            openHouse();
            tPoint = UserStatusModel.Get().Point;
            // These four events pick the first house animal for sale and confirm it, and the popup
            // then asks once more.
            press("Menu.Main.Animal.House", "ChangeAnimationPress");
            press("Menu.Main.Animal.House", "SellingPriceShowStop");
            press("Menu.Main.Animal.House", "HitEvent", null, 0);
            press("Menu.Main.Animal.House", "OkPress");
            answerPopup("OkPress");

            Assert.True(answered("api_animal_sell"));
            // island_master_id "0" because the sale is from the house.
            Assert.Equal("0", mServer.RequestsOf("api_animal_sell")[0]["island_master_id"]);
            Assert.Empty(mServer.Player.State["user_animal_stored"]);
            Assert.True(runUntil(() => UserAnimalModel.Get(3, false) == null));
            // +100, the same price as the island sale of animal 2.
            Assert.Equal(tPoint + 100, UserStatusModel.Get().Point);
            answerPopup("OkPress"); // the sale's notice; the house closes
            Assert.True(runUntil(() => ViewEngine.GetInstance().CurrentMainView == "Menu.Main.Top"));
        }

        /// <summary>The player's plant 1 (at 5, 5) has blossomed; its gimmick calls the bear, a rare animal hunted with throws.</summary>
        private void blossomBearPlant()
        {
            JToken tPlant = mServer.Player.State["user_island"][0]["object_list"]["plant"][0];
            tPlant["step"] = 1;
            // Plant master 3 at step 1. The hunt test below expects the animal it calls to be
            // master 3, with 3 throws required.
            tPlant["plant_master_id"] = 3;
        }

        [Fact]
        public void CommonAnimalCalledByATapIsCaughtIntoThePlantsCollection()
        {
            mServer.Player.State["user_island"][0]["object_list"]["plant"][0]["step"] = 1; // its gimmick calls the rabbit
            start();
            tap(5, 5);
            transition();
            Assert.True(runUntil(() => ViewEngine.GetInstance().CurrentMainView == ENCOUNTER));
            // No throw events are sent: the skip, the show movie and the success close are enough
            // to catch this animal.
            encounter("SKIP", "ShowAnimalEnd", "GetSuccessClosePress");
            transition();

            Assert.Single(mServer.RequestsOf("api_animal_come"));
            JToken tCaught = mServer.Player.State["user_island"][0]["object_list"]["animal"].Last;
            Assert.True(runUntil(() => AnimalHuntModel.Get(false) == null && UserAnimalModel.Get(tCaught.Value<long>("id"), false) != null));
            Assert.Equal(1, UserAnimalModel.Get(tCaught.Value<long>("id"), false).AnimalMasterId);
            // The catch is recorded in plant 1's collection, on both the client and the server.
            Assert.Equal(1, UserPlantCollectionModel.Get(1, false).GimmickAnimal1);
            Assert.Equal(1, mServer.Player.State["user_plant_collection"].Single().Value<int>("gimmick_animal1"));
        }

        [Fact]
        public void TapOnABlossomedPlantCallsItsAnimalAndStartsTheHunt()
        {
            blossomBearPlant();
            start();
            tap(5, 5);
            transition();

            Assert.True(runUntil(() => ViewEngine.GetInstance().CurrentMainView == ENCOUNTER));
            ServerRequest tCome = Assert.Single(mServer.RequestsOf("api_animal_come"));
            Assert.Equal("1", tCome["instance_id"]);
            AnimalHuntModel tHunt = AnimalHuntModel.Get(false);
            Assert.Equal(3, tHunt.AnimalMasterId);
            Assert.Equal(1, tHunt.PlantInstanceId);
            // The client's hunt takes the animal, the plant and the 3 throws from the server's
            // answer, and shares its hunt_id.
            Assert.Equal(3, tHunt.RequiredRemains);
            Assert.Equal(mServer.Player.State["animal_hunt"].Value<string>("hunt_id"), tHunt.HuntId);
        }

        [Fact]
        public void AtAnimalMaxTheTapOffersCapacityInsteadOfCallingTheAnimal()
        {
            blossomBearPlant();
            // The island's limit drops to 2. The client checks it before calling, so no
            // api_animal_come request is sent.
            mServer.Player.State["user_island"][0]["animal_max"] = 2;
            start();
            tap(5, 5);

            Assert.True(runUntil(() => ViewEngine.GetInstance().IsPrepared("Popup.Window")));
            Assert.Empty(mServer.RequestsOf("api_animal_come"));
            Assert.Null(AnimalHuntModel.Get(false));
            answerPopup("CancelPress");
        }

        [Fact]
        public void ServerRefusingAtAnimalMaxOffersCapacityToo()
        {
            blossomBearPlant();
            // Here the client's check passes. The server's refusal code leads to the same popup,
            // with no hunt and no encounter.
            mServer.SetError("api_animal_come", GameServer.CODE_OVER_ANIMAL_MAX);
            start();
            tap(5, 5);

            Assert.True(runUntil(() => ViewEngine.GetInstance().IsPrepared("Popup.Window")));
            Assert.Single(mServer.RequestsOf("api_animal_come"));
            Assert.Null(AnimalHuntModel.Get(false));
            Assert.NotEqual(ENCOUNTER, ViewEngine.GetInstance().CurrentMainView);
            answerPopup("CancelPress");
        }

        [Fact]
        public void AnimalsWanderOnTheMapByThemselves()
        {
            start();
            Assert.True(runUntil(() => GameObject.Find("Animal_1_1") != null && AnimalMoveModel.Get(1, false) != null));
            GridPosition tFrom = AnimalMoveModel.Get(1, false).From;
            Vector3 tAt = GameObject.Find("Animal_1_1").transform.position;
            // each time its standing movie ends (the art's StandEnd) the animal may set off for a neighbouring tile
            for (int i = 0; i < 30 && AnimalMoveModel.Get(1, false).From.Equals(tFrom); i++)
            {
                // Fires the art's StandEnd directly and then waits 1.5 s of frames. There are up
                // to 30 tries, stopping once the tile has changed.
                GameObject.Find("Animal_1_1").GetComponent<LwfAnimal>().StandEnd(null);
                DateTime tEnd = DateTime.Now.AddSeconds(1.5);
                runUntil(() => DateTime.Now > tEnd);
            }

            GridPosition tTo = AnimalMoveModel.Get(1, false).From;
            // A Manhattan distance of exactly 1 means one step to a side tile, for example (4, 5)
            // to (5, 5), and never a diagonal.
            Assert.Equal(1, Math.Abs(tTo.x - tFrom.x) + Math.Abs(tTo.y - tFrom.y));
            Assert.NotEqual(tAt, GameObject.Find("Animal_1_1").transform.position);
            // PositionX must equal the new tile's x position to 3 decimal places.
            Assert.Equal(tTo.ToPosition().x, PresentationAnimalModel.Get(1, false).PositionX, 3);
        }

        /// <summary>An evolution of the rabbit and the squirrel left waiting for the player resumes at the start, its result shown.</summary>
        private void resumeEvolution()
        {
            // An evolution of animals 1 and 2, drawn once as breeding master 1 with no retries and
            // not ended.
            mServer.Player.State["animal_breeding"] = JObject.Parse("{\"base_instance_id\": 1, \"material_instance_id\": 2, \"retry_count\": 0, \"is_end\": 0, \"breeding_master_ids\": [1]}");
            start();
            answerPopup("OkPress");
            transition();
            press("Popup.Effect.Evolution", "Message3"); // the result's movie has played up to its message
        }

        [Fact]
        public void EvolutionLeftOpenResumesAndAcceptingPutsItsBreedingBox()
        {
            resumeEvolution();
            press("Popup.Effect.Evolution", "AcceptPress");

            Assert.True(answered("api_animal_breeding_commit2"));
            // Exactly one box is on the server after accepting, and its id ties it to the client
            // model.
            JToken tBox = Assert.Single(mServer.Player.State["user_island"][0]["object_list"]["breeding"]);
            Assert.True(runUntil(() => UserBreedingModel.Get(tBox.Value<long>("id"), false) != null));
            Assert.Equal(1, UserBreedingModel.Get(tBox.Value<long>("id"), false).BreedingMasterId);
            Assert.Null(UserAnimalModel.Get(1, false));
            Assert.Null(UserAnimalModel.Get(2, false));
            Assert.Null(serverAnimal(1));
            Assert.Null(mServer.Player.State["animal_breeding"]);

            press("Popup.Effect.Evolution", "Done");
            transition();
            answerPopup("OkPress"); // the box will open when the animal is born
            // The client's evolution table goes once the box popup is answered.
            Assert.True(runUntil(() => !AnimalBreedingModel.TableExists));

            press("Common.Announce", "ClosePress"); // the news the garden shows again
            Assert.True(runUntil(() => !ViewEngine.GetInstance().IsPrepared("Common.Announce")));
            PlayerLoop.Run(30);
            // the evolved animals have left the map: a tap on the box's tile opens the box's menu
            Assert.Null(GameObject.Find("Animal_1_1"));
            Assert.Null(GameObject.Find("Animal_2_2"));
            // The box's own x and y from the server state give the tile to tap.
            tap(tBox.Value<int>("x"), tBox.Value<int>("y"));
            Assert.True(shows("Menu.Sub.Info.Evolution"));
        }

        [Fact]
        public void EvolutionDrawnAgainForMagicberries()
        {
            resumeEvolution();
            press("Popup.Effect.Evolution", "MagicberryPress");
            answerPopup("OkPress");

            Assert.True(answered("api_gem_animal_breedingretry2"));
            // Each retry draws one more breeding, so the ids go from 1 to 2.
            Assert.Equal("19", mServer.RequestsOf("api_gem_animal_breedingretry2")[0]["route_code"]);
            Assert.True(runUntil(() => AnimalBreedingModel.Get(true).RetryCount == 1));
            // The new draw is appended, not swapped in.
            Assert.Equal(2, AnimalBreedingModel.Get(true).BreedingMasterIds.Count);
            Assert.Equal(0, UserStatusModel.Get().Gem); // the breeding's breed_gem
            Assert.Equal(0, mServer.Player.State.Value<int>("gem"));
        }

        /// <summary>The rabbit and the squirrel are grown up; the player picks the other to evolve the tapped one (the rabbit
        /// unless said) with and confirms.</summary>
        private void evolveAdults(long pBase = 1)
        {
            foreach (JToken tAnimal in mServer.Player.State["user_island"][0]["object_list"]["animal"])
            {
                // Step 3 for every island animal makes both grown up, which evolution needs.
                tAnimal["step"] = 3;
            }
            start();
            tapAnimal(pBase);
            press("Menu.Main.Animal", "EvolutionPress");
            // HitEvent 0 picks the first listed partner: animal 2 for base 1, and animal 1 for
            // base 2, as the requests show.
            press("Menu.Main.Animal.Evolution", "HitEvent", null, 0);
            press("Menu.Main.Animal.Evolution", "EvolutionPress");
            answerPopup("OkPress");
        }

        [Fact]
        public void TwoAdultsEvolveFromTheMenuForCoins()
        {
            int tPoint = mServer.Player.State.Value<int>("local_point");
            evolveAdults();

            Assert.True(answered("api_animal_breeding2"));
            ServerRequest tBreeding = mServer.RequestsOf("api_animal_breeding2")[0];
            Assert.Equal("1", tBreeding["base_instance_id"]);
            Assert.Equal("2", tBreeding["material_instance_id"]);
            Assert.True(runUntil(() => AnimalBreedingModel.TableExists && UserStatusModel.Get().Point == tPoint - 100)); // the pair's breed_lp
            Assert.Equal(new[] { 1 }, AnimalBreedingModel.Get(true).BreedingMasterIds);
            // 100 coins leave the server as well as the client.
            Assert.Equal(tPoint - 100, mServer.Player.State.Value<int>("local_point"));
        }

        [Fact]
        public void AdultsEvolveWithTheMaterialOfTheMastersPairAsTheBase()
        {
            evolveAdults(2);

            Assert.True(answered("api_animal_breeding2"));
            ServerRequest tBreeding = mServer.RequestsOf("api_animal_breeding2")[0];
            // Base and material swap with the tapped animal, yet the drawn breeding is still
            // master 1.
            Assert.Equal("2", tBreeding["base_instance_id"]);
            Assert.Equal("1", tBreeding["material_instance_id"]);
            Assert.True(runUntil(() => AnimalBreedingModel.TableExists));
            Assert.Equal(new[] { 1 }, AnimalBreedingModel.Get(true).BreedingMasterIds);
            Assert.Equal(2, mServer.Player.State["animal_breeding"].Value<long>("base_instance_id"));
        }

        [Fact]
        public void EvolutionSkippedEndsItsRarityStars()
        {
            evolveAdults();
            transition();
            press("Popup.Effect.Evolution", "SkipPressEvent");
            press("Popup.Effect.Evolution", "RarityStarEnd"); // the skipped movie has shown the one box's rarity

            // With the movie skipped and its star event ended, the effect reads RARITY1_END for
            // the box's rarity.
            Assert.True(runUntil(() => PresentationPopupEffectEvolutionModel.Get(true).Effect == "RARITY1_END"));
        }

        [Fact]
        public void RipeBreedingBoxAtAnimalMaxOffersCapacityInsteadOfOpening()
        {
            // The island's limit is 2, so the ripe box is not opened: no born request, and the box
            // remains.
            mServer.Player.State["user_island"][0]["animal_max"] = 2;
            putBreedingBox(2);
            start();
            tap(12, 12);

            Assert.True(runUntil(() => ViewEngine.GetInstance().IsPrepared("Popup.Window")));
            Assert.Empty(mServer.RequestsOf("api_animal_breeding_born"));
            Assert.NotNull(UserBreedingModel.Get(1, false));
            answerPopup("CancelPress");
        }

        [Fact]
        public void AdultsEvolvedWithTooFewCoinsPayTheShortageInMagicberries()
        {
            // 50 coins against the pair's 100 leaves 50 short. That is 5 magicberries at 10 coins
            // each, so gem goes 10 → 5 and coins go to 0.
            mServer.Player.State["local_point"] = 50;
            evolveAdults();
            answerPopup("OkPress"); // magicberries for the 50 coins short

            Assert.True(answered("api_gem_animal_breeding2"));
            Assert.Empty(mServer.RequestsOf("api_animal_breeding2"));
            Assert.Equal("18", mServer.RequestsOf("api_gem_animal_breeding2")[0]["route_code"]);
            Assert.True(runUntil(() => AnimalBreedingModel.TableExists && UserStatusModel.Get().Gem == 5 && UserStatusModel.Get().Point == 0));
            Assert.Equal(5, mServer.Player.State.Value<int>("gem")); // 10 coins a magicberry
            Assert.Equal(0, mServer.Player.State.Value<int>("local_point"));
        }
    }
}
