// Tests of the garden's jobs with plants and decorations: the scene the example builds, started into the garden
// against the server stand-in; the player presses the live views' buttons (FireEvent) and taps the map (Interaction).
using System;
using System.IO;
using System.Linq;
using System.Threading;
using EdenServer;
using Jalsato.Service.Eden;
using Jalsato.Ville;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class PlantsTests : IDisposable
    {
        private const int TIMEOUT_SECONDS = 60;

        private readonly GameServer mServer = new GameServer();

        /// <summary>The player starts the game, closes the news the garden opens with and is at the garden's top menu.</summary>
        public PlantsTests()
        {
            // beside the starting player's plant (blossomed, its animal to come) one whose animal has come, to harvest
            mServer.Player.State["user_island"][0]["object_list"]["plant"].Value<JArray>().Add(new JObject {
                { "id", 2 }, { "island_master_id", 1 }, { "x", 5 }, { "y", 7 }, { "plant_master_id", 1 }, { "bonus_exp", 0 }, { "bonus_lp", 0 },
                { "ptime", "2014/01/01 00:00:00" }, { "reduction", 0 }, { "step", 2 },
            });
            mServer.Start(0);
            PlayerLoop.Reset();
            PlayerLoop.DataPath = Path.Combine(Path.GetTempPath(), "plants-tests-" + Guid.NewGuid().ToString("N"));
            Example.Scene.ServerURL = mServer.BaseUrl;
            Example.Scene.Load(0);
            press("Common.Download", "GameStart", () => PresentationCommonDownloadModel.Get().Login);
            press("Common.Announce", "ClosePress");
            Assert.True(runUntil(() => !ViewEngine.GetInstance().IsPrepared("Common.Announce")));
            PlayerLoop.Run(30);
        }

        public void Dispose()
        {
            PlayerLoop.LoadScene = null;
            if (AnimalMain.Instance != null)
            {
                AnimalMain.Instance.Restart();
                runUntil(() => AnimalMain.Instance == null);
            }
            PlayerLoop.Reset();
            mServer.Stop();
        }

        private static bool runUntil(Func<bool> pCondition)
        {
            DateTime tEnd = DateTime.Now.AddSeconds(TIMEOUT_SECONDS);
            while (!pCondition())
            {
                if (DateTime.Now > tEnd)
                {
                    return false;
                }
                PlayerLoop.Frame();
                Thread.Sleep(1);
            }
            return true;
        }

        /// <summary>The player presses a button of a view once the view shows (and the condition holds).</summary>
        private static void press(string pView, string pEvent, Func<bool> pReady = null, object pData = null)
        {
            Assert.True(runUntil(() => ViewEngine.GetInstance().IsPrepared(pView) && (pReady == null || pReady())), pView + " is not shown");
            ViewEngine.GetInstance().FindPreparedView(pView).FireEvent(pEvent, pData);
        }

        /// <summary>The player presses a button of the popup; its closing animation ends (the LWF's "Done").</summary>
        private static void answer(string pButton)
        {
            press("Popup.Window", pButton);
            ViewEngine.GetInstance().FindPreparedView("Popup.Window").FireEvent("Done", null);
        }

        private static bool shows(string pMainView)
        {
            return runUntil(() => ViewEngine.GetInstance().CurrentMainView == pMainView);
        }

        /// <summary>The player taps the map at a tile: a touch down and up on the point the main camera shows its centre at.</summary>
        private static void tap(int pX, int pY)
        {
            Vector3 tScreen = Camera.main.WorldToScreenPoint(new GridPosition(pX, pY).ToCenterPosition());
            PlayerLoop.QueueInput(null, tScreen, true);
            PlayerLoop.QueueInput(null, tScreen, false);
            PlayerLoop.Run(2);
        }

        [Fact]
        public void TapOnAVacantTileOpensThePlantShopForIt()
        {
            tap(2, 6);

            Assert.True(shows("Menu.Main.Shop.Plant"));
            PresentationActiveMapElementModel tActive = PresentationActiveMapElementModel.Get(false);
            Assert.Equal((int)MasterObjectTypeModel.ObjectType.VACANT, tActive.Type);
            Assert.Equal(2, tActive.GridX);
            Assert.Equal(6, tActive.GridY);
        }

        [Fact]
        public void PlacedObjectsShowTheirArtAndAPlantTapShowsItsMenu()
        {
            Func<string, bool> tLoaded = n => GameObject.Find(n) != null && GameObject.Find(n).GetComponent<LwfBase>().lwf != null;
            Assert.True(runUntil(() => tLoaded("Plant_1_1") && tLoaded("Plant_1_2") && tLoaded("Animal_1_1") && tLoaded("Decoration_2_1")),
                string.Join(",", new[] { "Plant_1_1", "Plant_1_2", "Animal_1_1", "Decoration_2_1" }.Select(n => n + ":" + (GameObject.Find(n) != null) + "/" + tLoaded(n))));

            tap(5, 7);

            Assert.True(shows("Menu.Main.Plant"));
            Assert.True(runUntil(() => ViewEngine.GetInstance().IsPrepared("Info.Plant")));
            Assert.Equal(2L, PresentationActiveMapElementModel.Get(false).InstanceId);
        }

        [Fact]
        public void DecorationSoldForItsPriceAfterThePopupIsConfirmed()
        {
            int tPoint = UserStatusModel.Get().Point;

            tap(3, 3);
            press("Menu.Main.Decoration", "SellPress");
            answer("OkPress");

            Assert.True(runUntil(() => UserDecorationModel.Get(1, false) == null));
            Assert.Equal("1", mServer.RequestsOf("api_decoration_sell").Single()["instance_ids[0]"]);
            Assert.Empty(mServer.Player.State["user_island"][0]["object_list"]["decoration"]);
            int tPrice = mServer.Masters.Table("master_decoration")["2"].Value<int>("sale_price");
            Assert.Equal(tPoint + tPrice, UserStatusModel.Get().Point);
            Assert.Equal(tPoint + tPrice, mServer.Player.State.Value<int>("local_point"));
        }

        [Fact]
        public void PlantBoughtFromTheShopIsPlacedAndPaidWithCoins()
        {
            JObject tShop = (JObject)mServer.Masters.Table("master_shop")["1"];
            int tPoint = UserStatusModel.Get().Point, tPlants = UserPlantModel.Find().Count();

            press("Menu.Main.Top", "MenuPress");
            press("Menu.Main.Menu", "ShopPress");
            press("Menu.Main.Shop.Plant", "HitEvent", null, 0);
            press("Map.Confirm.Normal", "OkPress");

            Assert.True(runUntil(() => mServer.RequestsOf("api_plant_put").Count == 1 && !CommunicationEngine.GetInstance().IsBusy()));
            ServerRequest tPut = mServer.RequestsOf("api_plant_put")[0];
            Assert.Equal("1", tPut["type"]);
            Assert.Equal("1", tPut["master_id"]);
            JToken tPlaced = mServer.Player.State["user_island"][0]["object_list"]["plant"].Last;
            Assert.Equal(tPoint - tShop.Value<int>("purchase_price"), UserStatusModel.Get().Point);
            Assert.Equal(tPoint - tShop.Value<int>("purchase_price"), mServer.Player.State.Value<int>("local_point"));
            Assert.Equal(tPlants + 1, UserPlantModel.Find().Count());
            UserPlantModel tPlant = UserPlantModel.Get(tPlaced.Value<long>("id"), false);
            Assert.Equal(tShop.Value<int>("master_id"), tPlant.PlantMasterId);
            Assert.Equal(tPlaced.Value<int>("x"), tPlant.X);
        }

        [Fact]
        public void DecorationBoughtFromTheShopIsTurnedPlacedAndPaidWithCoins()
        {
            JObject tShop = (JObject)mServer.Masters.Table("master_shop")["4"];
            int tPoint = UserStatusModel.Get().Point;

            press("Menu.Main.Top", "MenuPress");
            press("Menu.Main.Menu", "ShopPress");
            press("Menu.Main.Shop.Plant", "DecorationTabPress");
            press("Menu.Main.Shop.Decoration", "HitEvent", null, 0);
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
            int tRemains = PlantItemBoxModel.Get(1, false).Remains, tPoint = UserStatusModel.Get().Point;

            press("Menu.Main.Top", "MenuPress");
            press("Menu.Main.Menu", "ItemboxPress");
            press("Menu.Main.Itembox.Plant", "HitEvent", null, 0);
            press("Map.Confirm.Normal", "OkPress");

            Assert.True(runUntil(() => mServer.RequestsOf("api_plant_put").Count == 1 && !CommunicationEngine.GetInstance().IsBusy()));
            ServerRequest tPut = mServer.RequestsOf("api_plant_put")[0];
            Assert.Equal("2", tPut["type"]);
            Assert.Equal("1", tPut["master_id"]);
            Assert.Equal(tRemains - 1, PlantItemBoxModel.Get(1, false).Remains);
            Assert.Equal(tRemains - 1, mServer.Player.State["user_plant_stored"][0].Value<int>("remains"));
            JToken tPlaced = mServer.Player.State["user_island"][0]["object_list"]["plant"].Last;
            Assert.Equal(1, UserPlantModel.Get(tPlaced.Value<long>("id"), false).PlantMasterId);
            Assert.Equal(tPoint, UserStatusModel.Get().Point);
        }

        [Fact]
        public void MainMenuOpensAndGoesBack()
        {
            press("Menu.Main.Top", "MenuPress");
            Assert.True(shows("Menu.Main.Menu"));
            Assert.True(runUntil(() => ViewEngine.GetInstance().IsPrepared("Menu.Main.Menu.Left")));
            press("Menu.Main.Menu", "EscapePress");
            Assert.True(shows("Menu.Main.Top"));
        }
    }
}
