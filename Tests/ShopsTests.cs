// The shops' jobs as the player does them, against the game server stand-in: the views' presses through FireEvent,
// the requests the server received and the models the answers leave.
using System;
using System.IO;
using EdenServer;
using Jalsato.Service.Eden;
using Jalsato.Ville;
using UnityEngine;
using Xunit;

namespace Tests
{
    [Collection("PlayerLoop")]
    public class ShopsTests : IDisposable
    {
        private readonly GameServer mServer = new GameServer();
        private Action mJob;

        // the garden's state as start-up leaves it: database, shop and text masters, the views, a session with the server
        public ShopsTests()
        {
            PlayerLoop.Reset();
            PlayerLoop.DataPath = Path.Combine(Path.GetTempPath(), "shops-tests-" + Guid.NewGuid().ToString("N"));
            mServer.Start(0);
            var tMain = new GameObject("AnimalMain").AddComponent<AnimalMain>();
            tMain.enabled = false;
            tMain.ServerURL = mServer.BaseUrl;
            AnimalMain.Instance = tMain;
            // start-up's Main, which the replies tell of maintenance (its frames are the test's)
            typeof(AnimalMain).GetField("mMain", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(tMain, new Main());

            AnimalDatabaseConnector.DestroyAll();
            var tConnector = AnimalDatabaseConnector.GetInstance("Dictionary");
            ModelInitializer.Initialize(tConnector);
            MastermodelInitializer.Initialize(tConnector);
            var tPresentation = AnimalDatabaseConnector.GetInstance("Dictionary");
            CommonPresentationmodelInitializer.Initialize(tPresentation);
            PresentationmodelInitializer.Initialize(tPresentation);
            new ShopUpdater();
            EdenUserModel tUser = EdenUserModel.Get(true);
            tUser.ActiveIslandId = 1;
            tUser.Level = 1;
            tUser.Save(false);
            UserStatusModel tStatus = UserStatusModel.Get(true);
            tStatus.Point = mServer.Player.State.Value<int>("local_point");
            tStatus.Gem = mServer.Player.State.Value<int>("gem");
            tStatus.Save(false);
            string tMasters = Path.Combine(PlayerLoop.AssetsRoot, "stubs/GameServer/Data/master");
            new MasterDataModule().Save("Shop", File.ReadAllBytes(Path.Combine(tMasters, "Shop.json")));
            new MasterDataModule().Save("Text", File.ReadAllBytes(Path.Combine(tMasters, "Text.json")));
            TextMasterLoader.Instance.Load();
            ShopMasterLoader.Instance.Load();
            new MasterDataModule().Broadcast();

            GameObject tCamera = new GameObject("LWFCamera");
            tCamera.AddComponent<Camera>();
            tCamera.AddComponent<LWFCamera>();
            CommandEngine.GetInstance().Initialize();
            LwfHandler.GetInstance().SetCommandEngine(CommandEngine.GetInstance());
            ViewEngine.GetInstance().SetPresentationDB(tPresentation.GetDatabase());
            installArchive("Eden/Lwf/Popup/Window/PopupWindow");
            installArchive("Eden/Lwf/Popupshop/Lp/PopupshopLp");
            installArchive("Eden/Lwf/Common/Loading/CommonLoading");
            installArchive("Eden/Lwf/Popupshop/Gem/PopupshopGem");
            new GameObject("Main Camera").AddComponent<Interaction>();

            CommunicationModule.ClearSessionId();
            new CommunicationModule().ApplicationLogin(null);
            Assert.True(run(CommunicationModule.HasSessionId));
        }

        public void Dispose()
        {
            ViewEngine.GetInstance().HidePopup();
            ViewEngine.GetInstance().ClearView();
            CommunicationEngine.DestroyInstance();
            PlayerLoop.Reset();
            mServer.Stop();
        }

        /// <summary>Installs an archive holding the view's .lwf, as the asset download does.</summary>
        private static void installArchive(string pPath)
        {
            string tFile = Path.Combine(Application.persistentDataPath, pPath + ".arc");
            Directory.CreateDirectory(Path.GetDirectoryName(tFile));
            using (BinaryWriter tWriter = new BinaryWriter(File.Create(tFile)))
            {
                tWriter.Write(1);
                tWriter.Write(Path.GetFileName(pPath) + ".lwf");
                tWriter.Write(3);
                tWriter.Write(new byte[] { (byte)'L', (byte)'W', (byte)'F' });
            }
        }

        // frames as Main.StateWaitGame runs them: the job, then the replies; the server answers on its own thread
        private bool run(Func<bool> pUntil)
        {
            DateTime tLimit = DateTime.Now.AddSeconds(10);
            while (!pUntil())
            {
                if (DateTime.Now > tLimit) return false;
                PlayerLoop.Frame();
                if (mJob != null) mJob();
                CommunicationEngine.GetInstance().Process();
                System.Threading.Thread.Sleep(1);
            }
            return true;
        }

        private LwfIntegration view(string pName)
        {
            Assert.True(run(() => ViewEngine.GetInstance().IsPrepared(pName)));
            return ViewEngine.GetInstance().FindPreparedView(pName);
        }

        // the popup window's button, then the end of its closing animation
        private void press(string pButton)
        {
            LwfIntegration tPopup = view("Popup.Window");
            tPopup.FireEvent(pButton, null);
            tPopup.FireEvent("Done", null);
            PlayerLoop.Run(1);
        }

        // job 31: Info.Main:BuyLpPress opens PopupShopLp (the garden is not reached in tests yet); the first coin pack, confirmed
        private PopupShopLp buyFirstCoinPack()
        {
            var tShop = new PopupShopLp();
            mJob = tShop.Update;
            view("Popupshop.Lp").FireEvent("HitEvent", 0);
            press("OkPress");
            Assert.True(run(() => mServer.RequestsOf("api_gem_purchase_lp").Count == 1));
            Assert.True(run(() => ViewEngine.GetInstance().IsPrepared("Popup.Window")));
            Assert.False(ErrorEngine.IsBusy);
            return tShop;
        }

        [Fact]
        public void ExchangeMagicberriesForCoins()
        {
            buyFirstCoinPack();

            ServerRequest tRequest = mServer.RequestsOf("api_gem_purchase_lp")[0];
            int tShopId = LpShopModel.Get(0, false).ShopMasterId;
            Assert.Equal(tShopId.ToString(), tRequest["master_id"]);
            Assert.Equal("4", tRequest["route_code"]);
            MasterShopModel tPack = MasterShopModel.Get(tShopId);
            UserStatusModel tStatus = UserStatusModel.Get(true);
            Assert.Equal(10 - tPack.PurchasePrice, tStatus.Gem);
            Assert.Equal(500 + tPack.Quantity, tStatus.Point);
            Assert.Equal(tStatus.Gem, mServer.Player.State.Value<int>("gem"));
            Assert.Equal(tStatus.Point, mServer.Player.State.Value<int>("local_point"));
        }

        [Fact]
        public void ExchangeWithTooFewMagicberriesLeavesTheCoinsAndOffersTheMagicberryShop()
        {
            mServer.Player.State["gem"] = 0;
            UserStatusModel tStatus = UserStatusModel.Get(true);
            tStatus.Gem = 0;
            tStatus.Save(false);

            buyFirstCoinPack();

            Assert.Equal(0, UserStatusModel.Get(true).Gem);
            Assert.Equal(500, UserStatusModel.Get(true).Point);
            Assert.Equal(500, mServer.Player.State.Value<int>("local_point"));
            Assert.Equal(MasterTextModel.GetErrorMessage(30202), LwfPopupWindow.mData.Message);
            Assert.Equal(LwfPopupWindow.BackgroundType.MAGICBERRY.ToString(), LwfPopupWindow.mData.BackgroundType);
        }

        // job 30: Info.Main:BuyMagicberryPress opens PopupShopGem; a magicberry pack bought through the payment SDK, which pays nothing
        [Fact]
        public void BuyingMagicberriesThatAreNotPaidEndsAsCancelled()
        {
            var tShop = new PopupShopGem(false);
            mJob = tShop.Update;
            view("Popupshop.Gem").FireEvent("HitEvent", 0);
            press("OkPress");
            Assert.True(run(() => mServer.RequestsOf("api_coin_balance").Count == 2));
            Assert.True(run(() => ViewEngine.GetInstance().IsPrepared("Popup.Window")));

            Assert.Equal(MasterTextModel.GetMessage("PopupWindow_Purchase_Cancel"), LwfPopupWindow.mData.Message);
            Assert.Equal(10, UserStatusModel.Get(true).Gem);
            Assert.Equal(10, mServer.Player.State.Value<int>("gem"));
            Assert.False(ErrorEngine.IsBusy);
        }

        // the ad offers' buttons open the ad SDKs' offer walls, which offer nothing here
        [Fact]
        public void TheAdOffersAddNothing()
        {
            var tShop = new PopupShopGem(false);
            mJob = tShop.Update;
            LwfIntegration tList = view("Popupshop.Gem");
            int tRequests = mServer.Requests.Count;
            tList.FireEvent("Reward1Press", null);
            tList.FireEvent("Reward2Press", null);
            for (int i = 0; i < 30; i++)
            {
                PlayerLoop.Frame();
                tShop.Update();
            }
            Assert.Equal(tRequests, mServer.Requests.Count);
            Assert.Equal(10, UserStatusModel.Get(true).Gem);
            Assert.False(ErrorEngine.IsBusy);
        }
    }
}
