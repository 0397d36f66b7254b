// Tests of the garden's jobs with plants and decorations: the scene the example builds, started into the garden
// against the server stand-in; the player presses the live views' buttons (FireEvent) and taps the map (Interaction).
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
    public class PlantsTests : GameTest
    {
        /// <summary>
        /// Beside the starting player's plant (blossomed, its animal to come) the island holds one whose animal has come (id 2
        /// at 5,7, to harvest) and one just planted (id 3 at 7,5, growing for 5 minutes); a test may change the player first.
        /// The fountain covers 2,2 to 3,3; the player taps it at 3,2, as the animal icon over the plant at 5,5 stands in front of 3,3.
        /// </summary>
        public PlantsTests()
        {
            // The constructor changes mServer's player state before any test calls start(), so the
            // game loads these two plants. Tests that need a different island make their own
            // changes in their bodies, also before start().
            JArray tPlants = mServer.Player.State["user_island"][0]["object_list"]["plant"].Value<JArray>();
            // Plant 2 has plant_master_id 1 and a ptime long past. The harvest helper taps its
            // tile 5,7, and the harvest asserts expect instance id "2" in the first
            // api_plant_remove.
            tPlants.Add(new JObject {
                { "id", 2 }, { "island_master_id", 1 }, { "x", 5 }, { "y", 7 }, { "plant_master_id", 1 }, { "bonus_exp", 0 }, { "bonus_lp", 0 },
                { "ptime", "2014/01/01 00:00:00" }, { "reduction", 0 }, { "step", 2 },
            });
            // Plant 3's ptime is the current time, written in GameServer.TIME_FORMAT, with step 0.
            // The magicberry tests expect it to move to step 1. Because its master is 2, its map
            // object is Plant_2_3.
            tPlants.Add(new JObject {
                { "id", 3 }, { "island_master_id", 1 }, { "x", 7 }, { "y", 5 }, { "plant_master_id", 2 }, { "bonus_exp", 0 }, { "bonus_lp", 0 },
                { "ptime", DateTime.Now.ToString(GameServer.TIME_FORMAT) }, { "reduction", 0 }, { "step", 0 },
            });
        }

        /// <summary>The player drags the selected object from a tile to another: a touch down, moved and up.</summary>
        private static void drag(int pFromX, int pFromY, int pToX, int pToY)
        {
            // Both tile centres are turned into screen points through the main camera, because the
            // queued input is given in screen coordinates.
            Vector3 tFrom = Camera.main.WorldToScreenPoint(new GridPosition(pFromX, pFromY).ToCenterPosition());
            Vector3 tTo = Camera.main.WorldToScreenPoint(new GridPosition(pToX, pToY).ToCenterPosition());
            // The input queue gets one touch at the start tile, three moved touches at the target,
            // then a release: five inputs in all. PlayerLoop.Run(6) then steps frames so the game
            // consumes them before the caller asserts on the new position.
            PlayerLoop.QueueInput(null, tFrom, true);
            for (int i = 0; i < 3; i++)
            {
                PlayerLoop.QueueInput(null, tTo, true);
            }
            PlayerLoop.QueueInput(null, tTo, false);
            PlayerLoop.Run(6);
        }

        /// <summary>The animation of a map effect ends (its LWF's "Done").</summary>
        private static void effectEnds(PresentationMapEffectModule.EffectType pEffect)
        {
            // The lookup is a lambda so it can be evaluated again on every check. It finds the
            // effect model whose LwfName equals the enum's name, then the scene object named
            // "Effect_<LwfName>_<Id>". It returns null if the model, the object or its LwfBase is
            // not there yet.
            Func<LwfBase> tLwf = () =>
            {
                PresentationMapEffectModel tModel = PresentationMapEffectModel.Find().FirstOrDefault(m => m.LwfName == pEffect.ToString());
                GameObject tObject = tModel == null ? null : GameObject.Find("Effect_" + tModel.LwfName + "_" + tModel.Id);
                return tObject == null ? null : tObject.GetComponent<LwfBase>();
            };
            // The wait needs both the component and its loaded lwf, since DispatchEvent is called
            // on lwf. If the effect never appears, the assert message names it.
            Assert.True(runUntil(() => tLwf() != null && tLwf().lwf != null), pEffect + " is not shown");
            // Sending "Done" ends the animation by hand, so the flow that waits on it can go on;
            // MagicberriesMakeAGrowingPlantBlossom only sees step 1 after this.
            tLwf().lwf.DispatchEvent("Done");
        }

        [Fact]
        public void MainMenuOpensAndGoesBack()
        {
            start();

            press("Menu.Main.Top", "MenuPress");
            Assert.True(shows("Menu.Main.Menu"));
            // The left pane of the menu is waited for on its own before Escape is pressed, so the
            // press reaches a menu whose parts are all prepared.
            Assert.True(runUntil(() => ViewEngine.GetInstance().IsPrepared("Menu.Main.Menu.Left")));
            press("Menu.Main.Menu", "EscapePress");
            Assert.True(shows("Menu.Main.Top"));
        }

        [Fact]
        public void TapOnAVacantTileOpensThePlantShopForIt()
        {
            start();

            // Tile 2,6 is outside the fountain (2,2 to 3,3) and away from the plants at 5,5, 5,7
            // and 7,5, so the tap meets a vacant tile.
            tap(2, 6);

            Assert.True(shows("Menu.Main.Shop.Plant"));
            // The active map element records what was tapped: its type is VACANT and its grid
            // position is the tapped tile.
            PresentationActiveMapElementModel tActive = PresentationActiveMapElementModel.Get(false);
            Assert.Equal((int)MasterObjectTypeModel.ObjectType.VACANT, tActive.Type);
            Assert.Equal(2, tActive.GridX);
            Assert.Equal(6, tActive.GridY);
        }

        [Fact]
        public void PlacedObjectsShowTheirArtAndAPlantTapShowsItsMenu()
        {
            start();
            // the map's objects are named <Kind>_<master>_<instance>: the blossomed plants, the growing one, the animal, the decoration
            string[] tObjects = { "Plant_1_1", "Plant_1_2", "Plant_2_3", "Animal_1_1", "Decoration_2_1" };
            // The wait needs each object to exist and its LwfBase to have a loaded lwf, so it also
            // covers art that loads after the object is created.
            Assert.True(runUntil(() => tObjects.All(n => GameObject.Find(n) != null && GameObject.Find(n).GetComponent<LwfBase>().lwf != null)));

            tap(5, 7);

            Assert.True(shows("Menu.Main.Plant"));
            Assert.True(runUntil(() => ViewEngine.GetInstance().IsPrepared("Info.Plant")));
            // Tapping 5,7 selects the constructor's plant 2. The expected value is written as 2L
            // to match InstanceId's long type.
            Assert.Equal(2L, PresentationActiveMapElementModel.Get(false).InstanceId);
        }

        [Fact]
        public void PlantBoughtFromTheShopIsPlacedAndPaidWithCoins()
        {
            start();
            // Row "1" of master_shop gives the price and master id that the asserts compare. The
            // later request's master_id "1" ties the chosen shop entry to this row.
            JObject tShop = (JObject)mServer.Masters.Table("master_shop")["1"];
            // Both values are read after start(), so they already include the loaded coins and the
            // three plants on the island.
            int tPoint = UserStatusModel.Get().Point, tPlants = UserPlantModel.Find().Count();

            press("Menu.Main.Top", "MenuPress");
            press("Menu.Main.Menu", "ShopPress");
            // HitEvent on the plant shop picks an entry; the last argument, 0, is passed with the
            // event.
            press("Menu.Main.Shop.Plant", "HitEvent", null, 0);
            press("Map.Confirm.Normal", "OkPress");

            // The wait needs both exactly one put request and an idle CommunicationEngine, so the
            // response has been applied before the client models are checked.
            Assert.True(runUntil(() => mServer.RequestsOf("api_plant_put").Count == 1 && !CommunicationEngine.GetInstance().IsBusy()));
            ServerRequest tPut = mServer.RequestsOf("api_plant_put")[0];
            // The type field is "1" for a shop purchase.
            // PlantFromTheItemBoxIsPlacedAndLeavesTheBox expects "2" for the same request.
            Assert.Equal("1", tPut["type"]);
            Assert.Equal("1", tPut["master_id"]);
            // Last is the plant the server appended to the island's list when it handled this put.
            JToken tPlaced = mServer.Player.State["user_island"][0]["object_list"]["plant"].Last;
            // Client and server must agree: both UserStatusModel's Point and the server's
            // local_point drop by purchase_price.
            Assert.Equal(tPoint - tShop.Value<int>("purchase_price"), UserStatusModel.Get().Point);
            Assert.Equal(tPoint - tShop.Value<int>("purchase_price"), mServer.Player.State.Value<int>("local_point"));
            Assert.Equal(tPlants + 1, UserPlantModel.Find().Count());
            UserPlantModel tPlant = UserPlantModel.Get(tPlaced.Value<long>("id"), false);
            Assert.Equal(tShop.Value<int>("master_id"), tPlant.PlantMasterId);
            Assert.Equal(tPlaced.Value<int>("x"), tPlant.X);
        }

        [Fact]
        public void ShopPlantDraggedOntoTheFountainCannotBeConfirmedAndOntoAFreeTileIsPutThere()
        {
            start();

            press("Menu.Main.Top", "MenuPress");
            press("Menu.Main.Menu", "ShopPress");
            press("Menu.Main.Shop.Plant", "HitEvent", null, 0);
            Assert.True(runUntil(() => ViewEngine.GetInstance().IsPrepared("Map.Confirm.Normal")));
            // The new plant starts at whatever tile the game chose, so the drag starts from the
            // active element's own grid position.
            PresentationActiveMapElementModel tActive = PresentationActiveMapElementModel.Get(false);
            // Tile 3,3 is a corner of the fountain. Dropping there turns the cursor red and
            // disables Ok.
            drag(tActive.GridX, tActive.GridY, 3, 3);

            Assert.Equal((int)MapCursor.Color.RED, PresentationActiveMapElementModel.Get(false).Color);
            Assert.Equal("DISABLED", PresentationMapConfirmNormalModel.Get(true).OkButton);
            // Moving the plant on to the vacant tile 2,6 enables Ok again.
            drag(3, 3, 2, 6);
            Assert.Equal("ENABLED", PresentationMapConfirmNormalModel.Get(true).OkButton);
            // Dragging alone sends nothing. The put request is only expected after OkPress.
            Assert.Empty(mServer.RequestsOf("api_plant_put"));
            press("Map.Confirm.Normal", "OkPress");

            Assert.True(answered("api_plant_put"));
            ServerRequest tPut = mServer.RequestsOf("api_plant_put")[0];
            // Single() requires x_list and y_list to hold exactly one entry each: the tile the
            // plant was dragged to.
            Assert.Equal(new[] { "2", "6" }, new[] { tPut.List("x_list").Single(), tPut.List("y_list").Single() });
            JToken tPlaced = mServer.Player.State["user_island"][0]["object_list"]["plant"].Last;
            Assert.Equal(new[] { 2, 6 }, new[] { tPlaced.Value<int>("x"), tPlaced.Value<int>("y") });
            // The placed plant's object is named with master 1 and the id the server gave it.
            Assert.True(runUntil(() => GameObject.Find("Plant_1_" + tPlaced.Value<long>("id")) != null));
            Assert.Null(GameObject.Find("Plant_0_-100000"));
        }

        [Fact]
        public void PlantBoughtShortOfCoinsIsPaidWithMagicberriesForTheShortage()
        {
            // plant 1 costs 10 coins: 6 short, 1 magicberry at the balance's 10 coins a magicberry
            mServer.Player.State["local_point"] = 4;
            // start() comes after the change to local_point, so the game loads only 4 coins.
            start();
            int tGem = UserStatusModel.Get().Gem;

            press("Menu.Main.Top", "MenuPress");
            press("Menu.Main.Menu", "ShopPress");
            press("Menu.Main.Shop.Plant", "HitEvent", null, 0);
            press("Map.Confirm.Normal", "OkPress");
            // A second confirmation, given through answer, comes before the gem purchase request
            // that the next line waits for.
            answer("OkPress");
            Assert.True(runUntil(() => mServer.RequestsOf("api_gem_purchase_plant").Count == 1));
            // The magicberry effect popup must get its Done before the purchase finishes and the
            // new plant is counted.
            press("Popup.Effect.Magicberry", "Done");

            // The count of 4 is the three plants already on the island plus the one just bought.
            Assert.True(runUntil(() => UserPlantModel.Find().Count() == 4));
            Assert.Equal("1", mServer.RequestsOf("api_gem_purchase_plant")[0]["shop_master_id"]);
            // The 4 coins are all spent and the shortfall is covered by magicberries, so Point
            // ends at 0 and Gem at one less.
            Assert.Equal(0, UserStatusModel.Get().Point);
            Assert.Equal(tGem - 1, UserStatusModel.Get().Gem);
            Assert.Equal(new[] { 0, tGem - 1 }, new[] { mServer.Player.State.Value<int>("local_point"), mServer.Player.State.Value<int>("gem") });
        }

        [Fact]
        public void DecorationBoughtFromTheShopIsTurnedPlacedAndPaidWithCoins()
        {
            start();
            // Shop row "4" is a decoration. The request's master_id "4" and the placed
            // decoration's master id are both checked against it.
            JObject tShop = (JObject)mServer.Masters.Table("master_shop")["4"];
            int tPoint = UserStatusModel.Get().Point;

            press("Menu.Main.Top", "MenuPress");
            press("Menu.Main.Menu", "ShopPress");
            press("Menu.Main.Shop.Plant", "DecorationTabPress");
            press("Menu.Main.Shop.Decoration", "HitEvent", null, 0);
            // TurnPress before OkPress turns the decoration, so the put request carries a
            // direction other than "0".
            press("Map.Confirm.Normal", "TurnPress");
            press("Map.Confirm.Normal", "OkPress");

            Assert.True(runUntil(() => mServer.RequestsOf("api_decoration_put").Count == 1 && !CommunicationEngine.GetInstance().IsBusy()));
            ServerRequest tPut = mServer.RequestsOf("api_decoration_put")[0];
            Assert.Equal("4", tPut["master_id"]);
            Assert.NotEqual("0", tPut["direction"]);
            JToken tPlaced = mServer.Player.State["user_island"][0]["object_list"]["decoration"].Last;
            UserDecorationModel tDecoration = UserDecorationModel.Get(tPlaced.Value<long>("id"), false);
            Assert.Equal(tShop.Value<int>("master_id"), tDecoration.DecorationMasterId);
            Assert.Equal(tPlaced.Value<int>("direction"), tDecoration.Direction);
            Assert.Equal(tPoint - tShop.Value<int>("purchase_price"), UserStatusModel.Get().Point);
        }

        [Fact]
        public void PlantFromTheItemBoxIsPlacedAndLeavesTheBox()
        {
            start();
            // PlantItemBoxModel.Get(1, false) is the stored entry for plant master 1. Placing from
            // the box costs no coins, so the point value is kept for the final assert.
            int tRemains = PlantItemBoxModel.Get(1, false).Remains, tPoint = UserStatusModel.Get().Point;

            press("Menu.Main.Top", "MenuPress");
            press("Menu.Main.Menu", "ItemboxPress");
            // The chosen box entry is tied to master 1 by the request's master_id "1".
            press("Menu.Main.Itembox.Plant", "HitEvent", null, 0);
            press("Map.Confirm.Normal", "OkPress");

            Assert.True(runUntil(() => mServer.RequestsOf("api_plant_put").Count == 1 && !CommunicationEngine.GetInstance().IsBusy()));
            ServerRequest tPut = mServer.RequestsOf("api_plant_put")[0];
            Assert.Equal("2", tPut["type"]);
            Assert.Equal("1", tPut["master_id"]);
            Assert.Equal(tRemains - 1, PlantItemBoxModel.Get(1, false).Remains);
            // The server's first user_plant_stored entry is the same box entry, and its remains
            // fall by one too.
            Assert.Equal(tRemains - 1, mServer.Player.State["user_plant_stored"][0].Value<int>("remains"));
            JToken tPlaced = mServer.Player.State["user_island"][0]["object_list"]["plant"].Last;
            Assert.Equal(1, UserPlantModel.Get(tPlaced.Value<long>("id"), false).PlantMasterId);
            Assert.Equal(tPoint, UserStatusModel.Get().Point);
        }

        [Fact]
        public void StoredPlantsChosenForSaleAreSoldForTheirPrice()
        {
            start();
            int tPoint = UserStatusModel.Get().Point, tRemains = PlantItemBoxModel.Get(1, false).Remains;

            press("Menu.Main.Top", "MenuPress");
            press("Menu.Main.Menu", "ItemboxPress");
            // ChangeAnimationPress switches the box to choosing items to sell, as the later
            // OkPress sells them. Two frames are run so the switch takes effect before an entry is
            // chosen.
            press("Menu.Main.Itembox.Plant", "ChangeAnimationPress");
            PlayerLoop.Run(2);
            press("Menu.Main.Itembox.Plant", "HitEvent", null, 0);
            press("Menu.Main.Itembox.Plant", "OkPress");
            answer("OkPress");

            // The whole entry is sold, so the box model for master 1 disappears rather than
            // dropping by one.
            Assert.True(runUntil(() => PlantItemBoxModel.Get(1, false) == null));
            Assert.Equal("1", mServer.RequestsOf("api_plant_stored_sell").Single()["plant_master_ids[0]"]);
            Assert.Empty(mServer.Player.State["user_plant_stored"]);
            // Stored plants earn a flat price from the balance: remains × plant_stored_sale_price.
            // For example, 3 stored at a price of 5 add 15 coins.
            int tEarned = tRemains * mServer.Player.State["balance"].Value<int>("plant_stored_sale_price");
            Assert.Equal(tPoint + tEarned, UserStatusModel.Get().Point);
            Assert.Equal(tPoint + tEarned, mServer.Player.State.Value<int>("local_point"));
        }

        [Fact]
        public void StoredDecorationsChosenForSaleAreSoldForTheirSalePrice()
        {
            start();
            int tPoint = UserStatusModel.Get().Point, tRemains = DecorationItemBoxModel.Get(1, false).Remains;

            press("Menu.Main.Top", "MenuPress");
            press("Menu.Main.Menu", "ItemboxPress");
            press("Menu.Main.Itembox.Plant", "DecorationTabPress");
            // The decoration tab gives a separate view with its own names, so every later press
            // goes to Menu.Main.Itembox.Decoration.
            press("Menu.Main.Itembox.Decoration", "ChangeAnimationPress");
            PlayerLoop.Run(2);
            press("Menu.Main.Itembox.Decoration", "HitEvent", null, 0);
            press("Menu.Main.Itembox.Decoration", "OkPress");
            answer("OkPress");

            Assert.True(runUntil(() => DecorationItemBoxModel.Get(1, false) == null));
            Assert.Equal("1", mServer.RequestsOf("api_decoration_stored_sell").Single()["decoration_master_ids[0]"]);
            // Unlike plants, stored decorations are priced from their own master_decoration row's
            // sale_price, multiplied by the stored count.
            int tEarned = tRemains * mServer.Masters.Table("master_decoration")["1"].Value<int>("sale_price");
            Assert.Equal(tPoint + tEarned, UserStatusModel.Get().Point);
            Assert.Equal(tPoint + tEarned, mServer.Player.State.Value<int>("local_point"));
        }

        [Fact]
        public void SaleWithNothingChosenOnlySaysSo()
        {
            start();

            press("Menu.Main.Top", "MenuPress");
            press("Menu.Main.Menu", "ItemboxPress");
            press("Menu.Main.Itembox.Plant", "ChangeAnimationPress");
            PlayerLoop.Run(2);
            // OkPress comes without any HitEvent, so nothing has been chosen for sale.
            press("Menu.Main.Itembox.Plant", "OkPress");

            // The only result is a popup. No sell request goes out, and the master 1 entry stays
            // in the box.
            Assert.True(runUntil(() => ViewEngine.GetInstance().IsPrepared("Popup.Window")));
            Assert.Empty(mServer.RequestsOf("api_plant_stored_sell"));
            Assert.NotNull(PlantItemBoxModel.Get(1, false));
        }

        /// <summary>The player taps the plant whose animal has come and presses Harvest; the harvest is sent.</summary>
        private void harvest()
        {
            // Tile 5,7 holds plant 2. The wait asserts exactly one api_plant_remove and an idle
            // connection, so the helper fits only one harvest per test and callers see the applied
            // response.
            tap(5, 7);
            press("Menu.Main.Plant", "HarvestPress");
            Assert.True(runUntil(() => mServer.RequestsOf("api_plant_remove").Count == 1 && !CommunicationEngine.GetInstance().IsBusy()));
        }

        [Fact]
        public void HarvestPaysCoinsAndExperienceAndCountsThePlantCollection()
        {
            start();
            // Plant 2 has plant_master_id 1, so master_plant row "1" gives the aquire_lp and
            // aquire_exp the harvest should add.
            JToken tMaster = mServer.Masters.Table("master_plant")["1"];
            int tPoint = UserStatusModel.Get().Point, tExp = UserStatusModel.Get().ExpValue;

            harvest();

            // The removed instance travels as the first entry of an instance_ids list.
            Assert.Equal("2", mServer.RequestsOf("api_plant_remove")[0]["instance_ids[0]"]);
            Assert.Null(UserPlantModel.Get(2, false));
            Assert.DoesNotContain(mServer.Player.State["user_island"][0]["object_list"]["plant"], p => p.Value<long>("id") == 2);
            Assert.Equal(tPoint + tMaster.Value<int>("aquire_lp"), UserStatusModel.Get().Point);
            Assert.Equal(tPoint + tMaster.Value<int>("aquire_lp"), mServer.Player.State.Value<int>("local_point"));
            Assert.Equal(tExp + tMaster.Value<int>("aquire_exp"), UserStatusModel.Get().ExpValue);
            Assert.Equal(tExp + tMaster.Value<int>("aquire_exp"), mServer.Player.State["user_status"].Value<int>("exp"));
            // Collection counts start empty in this state, so one harvest of master 1 makes its
            // total_count 1. Single() also requires exactly one collection entry on the server.
            Assert.Equal(1, UserPlantCollectionModel.Get(1, false).TotalCount);
            Assert.Equal(1, mServer.Player.State["user_plant_collection"].Single().Value<int>("total_count"));
            // The experience from one harvest leaves the player at level 1 here.
            Assert.Equal(1, EdenUserModel.Get().Level);
        }

        [Fact]
        public void HarvestGoesOnToTheBlossomedPlantBeside()
        {
            // Plant 4 sits at 5,8, next to 5,7, with the same master and an old ptime. It is added
            // before start() so the game loads it.
            mServer.Player.State["user_island"][0]["object_list"]["plant"].Value<JArray>().Add(new JObject {
                { "id", 4 }, { "island_master_id", 1 }, { "x", 5 }, { "y", 8 }, { "plant_master_id", 1 }, { "bonus_exp", 0 }, { "bonus_lp", 0 },
                { "ptime", "2014/01/01 00:00:00" }, { "reduction", 0 }, { "step", 2 },
            });
            start();

            tap(5, 7);
            press("Menu.Main.Plant", "HarvestPress");
            // Once plant 2 is gone, the selection moves to plant 4 without another tap, so the
            // second HarvestPress acts on it.
            Assert.True(runUntil(() => UserPlantModel.Get(2, false) == null && PresentationActiveMapElementModel.Get(false).InstanceId == 4));
            press("Menu.Main.Plant", "HarvestPress");

            // This wait cannot use the harvest helper, since that helper asserts exactly one
            // remove request.
            Assert.True(runUntil(() => !mServer.Player.State["user_island"][0]["object_list"]["plant"].Any(p => p.Value<long>("id") == 4) && !CommunicationEngine.GetInstance().IsBusy()));
            // The two harvests are separate requests with one id each, sent in the order 2 then 4.
            Assert.Equal(new[] { "2", "4" }, mServer.RequestsOf("api_plant_remove").SelectMany(r => r.List("instance_ids")));
            Assert.Null(UserPlantModel.Get(4, false));
            // Both harvests are of master 1, so its single collection entry counts 2.
            Assert.Equal(2, mServer.Player.State["user_plant_collection"].Single().Value<int>("total_count"));
        }

        [Fact]
        public void HarvestMasteringThePlantAndReachingALevelShowsBothWithTheLevelsUnlocks()
        {
            // one harvest short of the collection's border (10) and of level 2 (30 exp), which unlocks decoration 2
            mServer.Player.State["user_status"]["exp"] = 28;
            ((JArray)mServer.Player.State["user_plant_collection"]).Add(new JObject {
                { "plant_master_id", 1 }, { "total_count", 9 }, { "gimmick_animal1", 0 }, { "gimmick_animal2", 0 }, { "gimmick_animal3", 0 },
            });
            // The starting experience and collection count are set before start() so the game
            // loads them.
            start();

            harvest();

            // The collection message comes first. Its FinishEvent leads on to the level-up window
            // that lists the unlocks.
            press("Window.Message.Plant.Maxexp", "FinishEvent");
            Assert.True(runUntil(() => ViewEngine.GetInstance().IsPrepared("Window.Message.User.Levelupunlock")));
            Assert.Equal(2, EdenUserModel.Get().Level);
            // The new level is kept on the server's user record as well as in EdenUserModel.
            Assert.Equal(2, mServer.Player.State["user"].Value<int>("level"));
        }

        [Fact]
        public void HarvestReachingALevelWithoutUnlocksShowsTheLevelUp()
        {
            // Level 3 with 98 experience: one harvest lifts the player to level 4, which has no
            // unlocks, so the plain Levelup window is expected.
            mServer.Player.State["user"]["level"] = 3;
            mServer.Player.State["user_status"]["exp"] = 98;
            start();

            harvest();

            Assert.True(runUntil(() => ViewEngine.GetInstance().IsPrepared("Window.Message.User.Levelup")));
            Assert.Equal(4, EdenUserModel.Get().Level);
        }

        [Fact]
        public void MagicberriesMakeAGrowingPlantBlossom()
        {
            start();
            int tGem = UserStatusModel.Get().Gem;

            // Tapping 7,5 selects the growing plant 3, whose panel offers the magicberry button.
            tap(7, 5);
            press("Menu.Sub.Info.Plant", "MagicberryPress");
            // The request goes out before the fertilizer effect ends. The step only changes after
            // effectEnds, so the wait is on step 1.
            Assert.True(runUntil(() => mServer.RequestsOf("api_gem_reduce_plantgrowth").Count == 1));
            effectEnds(PresentationMapEffectModule.EffectType.effect_plant_fertilizer);

            Assert.True(runUntil(() => UserPlantModel.Get(3, false).Step == 1));
            ServerRequest tRequest = mServer.RequestsOf("api_gem_reduce_plantgrowth")[0];
            Assert.Equal("3", tRequest["instance_id"]);
            Assert.Equal("7", tRequest["route_code"]);
            // One magicberry is taken, both in the client model and in the server's gem count.
            Assert.Equal(tGem - 1, UserStatusModel.Get().Gem);
            Assert.Equal(tGem - 1, mServer.Player.State.Value<int>("gem"));
            Assert.Equal(1, mServer.Player.State["user_island"][0]["object_list"]["plant"].Single(p => p.Value<long>("id") == 3).Value<int>("step"));
        }

        [Fact]
        public void SpeedingAPlantUpWithoutMagicberriesOpensTheMagicberryShop()
        {
            // With no magicberries, the Ok given through answer leads to the magicberry shop
            // instead of a speed-up request.
            mServer.Player.State["gem"] = 0;
            start();

            tap(7, 5);
            press("Menu.Sub.Info.Plant", "MagicberryPress");
            answer("OkPress");

            Assert.True(runUntil(() => ViewEngine.GetInstance().IsPrepared("Popupshop.Gem")));
            Assert.Empty(mServer.RequestsOf("api_gem_reduce_plantgrowth"));
            // Plant 3 stays at step 0 because nothing was sent.
            Assert.Equal(0, UserPlantModel.Get(3, false).Step);
        }

        [Fact]
        public void SpeedingAPlantUpRefusedByTheServerSaysWhyAndLeavesItGrowing()
        {
            start();
            int tGem = UserStatusModel.Get().Gem;
            // The error is set after start() so loading is not affected. Only the speed-up request
            // is then answered with CODE_GEM_INSUFFICIENT.
            mServer.SetError("api_gem_reduce_plantgrowth", GameServer.CODE_GEM_INSUFFICIENT);

            tap(7, 5);
            press("Menu.Sub.Info.Plant", "MagicberryPress");

            Assert.True(runUntil(() => ViewEngine.GetInstance().IsPrepared("Popup.Window")));
            // The popup shows MasterTextModel's message for that error code, and both step and Gem
            // stay as they were.
            Assert.Equal(MasterTextModel.GetErrorMessage(GameServer.CODE_GEM_INSUFFICIENT), PresentationPopupWindowModel.Get(true).MessageM);
            Assert.Equal(0, UserPlantModel.Get(3, false).Step);
            Assert.Equal(tGem, UserStatusModel.Get().Gem);
        }

        [Fact]
        public void DecorationDraggedTurnedAndPlacedMovesThere()
        {
            start();

            // The tap at 3,2 selects the fountain. The drag starts from 3,3, the tile the cancel
            // test expects the decoration to return to.
            tap(3, 2);
            Assert.True(shows("Menu.Main.Decoration"));
            drag(3, 3, 3, 9);
            press("Map.Confirm.Normal", "TurnPress");
            press("Map.Confirm.Normal", "OkPress");

            Assert.True(runUntil(() => UserDecorationModel.Get(1, false).Y == 9));
            ServerRequest tMove = mServer.RequestsOf("api_decoration_move").Single();
            // After one TurnPress the request carries direction "1", with the new tile 3,9 and
            // instance 1.
            Assert.Equal(new[] { "1", "3", "9", "1" }, new[] { tMove["instance_id"], tMove["x"], tMove["y"], tMove["direction"] });
            UserDecorationModel tDecoration = UserDecorationModel.Get(1, false);
            Assert.Equal(new[] { 3, 9, 1 }, new[] { tDecoration.X, tDecoration.Y, tDecoration.Direction });
            // The fountain is the island's only decoration, so index 0 is the one that moved.
            JToken tPlaced = mServer.Player.State["user_island"][0]["object_list"]["decoration"][0];
            Assert.Equal(new[] { 3, 9, 1 }, new[] { tPlaced.Value<int>("x"), tPlaced.Value<int>("y"), tPlaced.Value<int>("direction") });
        }

        [Fact]
        public void CancelledMovePutsTheDecorationBack()
        {
            start();

            tap(3, 2);
            Assert.True(shows("Menu.Main.Decoration"));
            drag(3, 3, 3, 9);
            // Cancel comes after the drag, so a move was pending and has to be undone.
            press("Map.Confirm.Normal", "CancelPress");

            // Cancelling puts back both the active element's tile and the presentation's position
            // at 3,3, leaves the model's Y at 3 and sends no move request.
            Assert.True(runUntil(() => PresentationActiveMapElementModel.Get(false).GridY == 3));
            Assert.Equal(new GridPosition(3, 3).ToPosition(), PresentationDecorationModel.Get(1, false).Position);
            Assert.Equal(3, UserDecorationModel.Get(1, false).Y);
            Assert.Empty(mServer.RequestsOf("api_decoration_move"));
        }

        /// <summary>The island holds an egg in a breeding box at 12,4.</summary>
        private void addBreedingBox()
        {
            // The island's breeding list is replaced by a single box with id 1, so callers must
            // run this before start().
            mServer.Player.State["user_island"][0]["object_list"]["breeding"] = new JArray(new JObject {
                { "id", 1 }, { "island_master_id", 1 }, { "x", 12 }, { "y", 4 }, { "breeding_master_id", 1 },
                { "ptime", DateTime.Now.ToString(GameServer.TIME_FORMAT) }, { "reduction", 0 }, { "step", 1 },
            });
        }

        [Fact]
        public void BreedingBoxDraggedAndPlacedMovesThere()
        {
            addBreedingBox();
            start();

            tap(12, 4);
            // Tapping the box opens the evolution info menu; the same tap is used before
            // ExpandPress in the breeding capacity test.
            Assert.True(shows("Menu.Sub.Info.Evolution"));
            drag(12, 4, 12, 10);
            press("Map.Confirm.Normal", "OkPress");

            Assert.True(runUntil(() => UserBreedingModel.Get(1).Y == 10));
            ServerRequest tMove = mServer.RequestsOf("api_animal_breeding_move").Single();
            Assert.Equal(new[] { "1", "12", "10" }, new[] { tMove["instance_id"], tMove["x"], tMove["y"] });
            Assert.Equal(10, mServer.Player.State["user_island"][0]["object_list"]["breeding"][0].Value<int>("y"));
        }

        [Fact]
        public void AnimalDraggedAndPlacedMovesThere()
        {
            start();
            // Animals move around, so the test waits for instance 2's move model before reading
            // the tile it stands on.
            Assert.True(runUntil(() => AnimalMoveModel.Get(2, false) != null));
            var tFrom = AnimalMoveModel.Get(2, false).From; // animals wander: it is tapped where it stands

            tap(tFrom.x, tFrom.y);
            Assert.True(shows("Menu.Main.Animal"));
            // The drag starts from that same From tile and ends at 12,10.
            drag(tFrom.x, tFrom.y, 12, 10);
            press("Map.Confirm.Normal", "OkPress");

            Assert.True(runUntil(() => UserAnimalModel.Get(2, false).X == 12 && UserAnimalModel.Get(2, false).Y == 10));
            ServerRequest tMove = mServer.RequestsOf("api_animal_move").Single();
            // The move request carries the island (1) and instance 2 along with the target tile.
            Assert.Equal(new[] { "1", "2", "12", "10" }, new[] { tMove["island_master_id"], tMove["instance_id"], tMove["x"], tMove["y"] });
            JToken tPlaced = mServer.Player.State["user_island"][0]["object_list"]["animal"].Single(a => a.Value<int>("id") == 2);
            Assert.Equal(new[] { 12, 10 }, new[] { tPlaced.Value<int>("x"), tPlaced.Value<int>("y") });
        }

        [Fact]
        public void DecorationSoldForItsPriceAfterThePopupIsConfirmed()
        {
            start();
            int tPoint = UserStatusModel.Get().Point;

            tap(3, 2);
            // SellPress opens a confirmation, and the OkPress given through answer sends the sale.
            press("Menu.Main.Decoration", "SellPress");
            answer("OkPress");

            Assert.True(runUntil(() => UserDecorationModel.Get(1, false) == null));
            Assert.Equal("1", mServer.RequestsOf("api_decoration_sell").Single()["instance_ids[0]"]);
            // The fountain was the island's only decoration, so the list is empty after the sale.
            Assert.Empty(mServer.Player.State["user_island"][0]["object_list"]["decoration"]);
            // The fountain's object is Decoration_2_1, so its price comes from master_decoration
            // row "2".
            int tPrice = mServer.Masters.Table("master_decoration")["2"].Value<int>("sale_price");
            Assert.Equal(tPoint + tPrice, UserStatusModel.Get().Point);
            Assert.Equal(tPoint + tPrice, mServer.Player.State.Value<int>("local_point"));
        }

        [Fact]
        public void DecorationPutAwayGoesIntoTheItemBox()
        {
            start();
            // The box may hold no entry for master 2. A missing entry counts as 0, and after
            // putting away the entry must exist with one more.
            int tRemains = DecorationItemBoxModel.Get(2, false) == null ? 0 : DecorationItemBoxModel.Get(2, false).Remains;

            tap(3, 2);
            press("Menu.Main.Decoration", "PutawayPress");

            Assert.True(runUntil(() => UserDecorationModel.Get(1, false) == null));
            Assert.Equal("1", mServer.RequestsOf("api_decoration_stored").Single()["instance_id"]);
            Assert.Equal(tRemains + 1, DecorationItemBoxModel.Get(2, false).Remains);
            // The server's stored list is searched by decoration_master_id, and Single() requires
            // exactly one entry for master 2.
            Assert.Equal(tRemains + 1, mServer.Player.State["user_decoration_stored"].Single(d => d.Value<int>("decoration_master_id") == 2).Value<int>("remains"));
            Assert.Empty(mServer.Player.State["user_island"][0]["object_list"]["decoration"]);
        }

        [Fact]
        public void PuttingAwayIntoAFullItemBoxOffersToExpandItWithMagicberries()
        {
            // the item box holds 3 plants and 1 decoration: full at 4
            mServer.Player.State["user"]["stored_max"] = 4;
            start();
            int tGem = UserStatusModel.Get().Gem, tCost = mServer.Player.State["balance"].Value<int>("gem_to_expand_stored_max");
            int tNext = mServer.Player.State["balance"].Value<int>("next_stored_max");

            tap(3, 2);
            press("Menu.Main.Decoration", "PutawayPress");
            // Putting away into a full box brings an offer to expand it. This Ok accepts it, and
            // the second Ok after the effect's Done closes the result.
            answer("OkPress");
            Assert.True(runUntil(() => mServer.RequestsOf("api_gem_expand_storedmax").Count == 1));
            press("Popup.Effect.Magicberry", "Done");
            answer("OkPress");

            // The box limit becomes the balance's next_stored_max, and Gem falls by
            // gem_to_expand_stored_max.
            Assert.True(runUntil(() => EdenUserModel.Get().StoredMax == tNext));
            Assert.Equal(tNext, mServer.Player.State["user"].Value<int>("stored_max"));
            Assert.Equal(tGem - tCost, UserStatusModel.Get().Gem);
            // The expansion does not go on to put the fountain away: no stored request is sent,
            // and the decoration stays on the map.
            Assert.Empty(mServer.RequestsOf("api_decoration_stored"));
            Assert.NotNull(UserDecorationModel.Get(1, false));
        }

        /// <summary>The player taps the growing plant and presses its panel's expand button.</summary>
        private void expandPlantCapacity()
        {
            // Plant 3's panel, Info.Plant, holds the capacity expand button, so the helper taps
            // 7,5 first.
            tap(7, 5);
            press("Info.Plant", "ExpandPress");
        }

        [Fact]
        public void PlantCapacityExpandedWithMagicberries()
        {
            start();
            // Both costs are read from the balance after start(), so they are the values the game
            // itself uses.
            int tGem = UserStatusModel.Get().Gem, tCost = mServer.Player.State["balance"].Value<int>("gem_to_expand_plant_max");
            int tNext = mServer.Player.State["balance"].Value<int>("next_plant_max");

            expandPlantCapacity();
            answer("OkPress");
            Assert.True(runUntil(() => mServer.RequestsOf("api_gem_expand_plantmax").Count == 1));
            press("Popup.Effect.Magicberry", "Done");
            answer("OkPress");

            Assert.True(shows("Menu.Main.Plant"));
            // Without a sale, the expand request says is_discount "0".
            Assert.Equal("0", mServer.RequestsOf("api_gem_expand_plantmax")[0]["is_discount"]);
            Assert.Equal(tNext, UserIslandModel.Get(1, false).PlantMax);
            Assert.Equal(tNext, mServer.Player.State["user_island"][0].Value<int>("plant_max"));
            Assert.Equal(tGem - tCost, UserStatusModel.Get().Gem);
            Assert.Equal(tGem - tCost, mServer.Player.State.Value<int>("gem"));
            // The new NextPlantMax is compared with the server's balance as read now, not with
            // tNext, since the response carries the balance onward.
            Assert.Equal(mServer.Player.State["balance"].Value<int>("next_plant_max"), UserBalanceModel.Get().NextPlantMax);
        }

        [Fact]
        public void PlantCapacityOnSaleIsExpandedForTheDiscountPrice()
        {
            // The sale and its price are set before start(), so the offer shows the discounted
            // price of 6.
            mServer.Player.State["balance"]["is_discount_plant_max"] = true;
            mServer.Player.State["balance"]["discount_gem_to_expand_plant_max"] = 6;
            start();
            int tGem = UserStatusModel.Get().Gem;

            expandPlantCapacity();
            answer("OkPress");
            Assert.True(runUntil(() => mServer.RequestsOf("api_gem_expand_plantmax").Count == 1));
            press("Popup.Effect.Magicberry", "Done");
            answer("OkPress");

            Assert.True(shows("Menu.Main.Plant"));
            // The request marks the discount with is_discount "1", and Gem drops by 6 rather than
            // by the normal cost.
            Assert.Equal("1", mServer.RequestsOf("api_gem_expand_plantmax")[0]["is_discount"]);
            Assert.Equal(tGem - 6, UserStatusModel.Get().Gem);
            Assert.Equal(tGem - 6, mServer.Player.State.Value<int>("gem"));
            // Using the discount ends the sale in the client balance.
            Assert.False(UserBalanceModel.Get().IsDiscountPlantMax);
        }

        [Fact]
        public void PlantCapacitySaleDeclinedAndClosedEndsTheSale()
        {
            mServer.Player.State["balance"]["is_discount_plant_max"] = true;
            start();

            expandPlantCapacity();
            // Cancel declines the discounted offer, and the following Ok closes what comes next.
            // The sale then ends through api_gem_saleend and not through an expansion.
            answer("CancelPress");
            answer("OkPress");

            Assert.True(runUntil(() => !UserBalanceModel.Get().IsDiscountPlantMax));
            Assert.Equal("15", mServer.RequestsOf("api_gem_saleend").Single()["route_code"]);
            Assert.False(mServer.Player.State["balance"].Value<bool>("is_discount_plant_max"));
            Assert.Empty(mServer.RequestsOf("api_gem_expand_plantmax"));
        }

        [Fact]
        public void PlantCapacityWithoutEnoughMagicberriesOpensTheMagicberryShop()
        {
            // With 9 magicberries the expansion cannot be paid, so the second Ok leads to the
            // magicberry shop.
            mServer.Player.State["gem"] = 9;
            start();

            expandPlantCapacity();
            answer("OkPress");
            answer("OkPress");

            Assert.True(runUntil(() => ViewEngine.GetInstance().IsPrepared("Popupshop.Gem")));
            Assert.Empty(mServer.RequestsOf("api_gem_expand_plantmax"));
            // Plant capacity stays at the starting 10.
            Assert.Equal(10, UserIslandModel.Get(1, false).PlantMax);
        }

        [Fact]
        public void PlantCapacityAtItsLimitIsNotOffered()
        {
            // With next_plant_max set to 35, the asserts expect no expansion to be offered.
            mServer.Player.State["balance"]["next_plant_max"] = 35;
            start();

            expandPlantCapacity();
            answer("OkPress");

            Assert.True(shows("Menu.Main.Plant"));
            // Thirty frames are run so any late request or popup would have time to show up before
            // the test asserts that there is none.
            PlayerLoop.Run(30);
            Assert.Empty(mServer.RequestsOf("api_gem_expand_plantmax"));
            Assert.False(ViewEngine.GetInstance().IsPrepared("Popup.Window"));
        }

        [Fact]
        public void AnimalCapacityExpandedWithMagicberriesFromTheTopPanel()
        {
            start();
            int tNext = mServer.Player.State["balance"].Value<int>("next_animal_max");

            // This expansion starts from the top info panel's button rather than from a map
            // object.
            press("Info.Main", "BuyAnimalCapacityPress");
            answer("OkPress");
            Assert.True(runUntil(() => mServer.RequestsOf("api_gem_expand_animalmax").Count == 1));
            press("Popup.Effect.Magicberry", "Done");
            answer("OkPress");

            Assert.True(runUntil(() => UserIslandModel.Get(1, false).AnimalMax == tNext));
            Assert.Equal(tNext, mServer.Player.State["user_island"][0].Value<int>("animal_max"));
            // After the final Ok, the popup window closes.
            Assert.True(runUntil(() => !ViewEngine.GetInstance().IsPrepared("Popup.Window")));
        }

        [Fact]
        public void BreedingCapacityExpandedWithMagicberriesFromTheBox()
        {
            addBreedingBox();
            start();
            int tNext = mServer.Player.State["balance"].Value<int>("next_breeding_max");

            tap(12, 4);
            press("Info.Evolution", "ExpandPress");
            answer("OkPress");
            Assert.True(runUntil(() => mServer.RequestsOf("api_gem_expand_breedingmax").Count == 1));
            press("Popup.Effect.Magicberry", "Done");
            answer("OkPress");

            Assert.True(runUntil(() => UserIslandModel.Get(1, false).BreedingMax == tNext));
            Assert.Equal(tNext, mServer.Player.State["user_island"][0].Value<int>("breeding_max"));
            // After the expansion, the evolution info menu is shown again.
            Assert.True(shows("Menu.Sub.Info.Evolution"));
        }

        [Fact]
        public void AnimalHouseCapacityExpandedWithMagicberriesFromTheHouse()
        {
            // the house opens once the minigame stage that unlocks it is cleared
            mServer.Player.State["user_minigame"] = JArray.Parse("[{\"minigame_master_id\": 16, \"play_count\": 1, \"clear_count\": 1, \"max_score\": 100}]");
            start();
            int tGem = UserStatusModel.Get().Gem, tCost = mServer.Player.State["balance"].Value<int>("gem_to_expand_animal_stored_max");
            int tNext = mServer.Player.State["balance"].Value<int>("next_animal_stored_max");

            press("Menu.Main.Top", "MenuPress");
            // The house button sits in the main menu's left pane.
            press("Menu.Main.Menu.Left", "HousePress");
            press("Menu.Main.Animal.House", "ExpandPress");
            answer("OkPress");
            Assert.True(runUntil(() => mServer.RequestsOf("api_gem_expand_animalstoredmax").Count == 1));
            press("Popup.Effect.Magicberry", "Done");
            answer("OkPress");

            // The animal house capacity lives in EdenUserModel and in the server's user record,
            // not on the island.
            Assert.True(runUntil(() => EdenUserModel.Get().AnimalStoredMax == tNext));
            Assert.Equal("27", mServer.RequestsOf("api_gem_expand_animalstoredmax")[0]["route_code"]);
            Assert.Equal(tNext, mServer.Player.State["user"].Value<int>("animal_stored_max"));
            Assert.Equal(tGem - tCost, UserStatusModel.Get().Gem);
            Assert.Equal(tGem - tCost, mServer.Player.State.Value<int>("gem"));
            // When the flow ends, the house view is shown again.
            Assert.True(shows("Menu.Main.Animal.House"));
        }
    }
}
