// Tests of the rewards and profile jobs: each job runs from the player's press (a live view's event, a web page's
// command) through the game's code to the server stand-in, and its result shows in the models.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using EdenServer;
using Jalsato.Service.Eden;
using Jalsato.Ville;
using Jalsato.Ville.LitJson;
using UnityEngine;
using Xunit;

namespace Tests
{
    [Collection("PlayerLoop")]
    public class RewardsTests : IDisposable
    {
        private readonly GameServer mServer;

        // the database, the texts and the views as main.cs leaves them; the client logged in to the server stand-in
        public RewardsTests()
        {
            PlayerLoop.Reset();
            PlayerLoop.DataPath = Path.Combine(Path.GetTempPath(), "rewards-tests-" + Guid.NewGuid().ToString("N"));
            mServer = new GameServer(Path.Combine(PlayerLoop.AssetsRoot, "stubs/GameServer/Data"));
            mServer.Start();

            AnimalDatabaseConnector.DestroyAll();
            var tConnector = AnimalDatabaseConnector.GetInstance("Dictionary");
            ModelInitializer.Initialize(tConnector);
            MastermodelInitializer.Initialize(tConnector);
            CommonPresentationmodelInitializer.Initialize(tConnector);
            PresentationmodelInitializer.Initialize(tConnector);
            string tMasters = Path.Combine(PlayerLoop.AssetsRoot, "stubs/GameServer/Data/master");
            new MasterDataModule().Save("Text", File.ReadAllBytes(Path.Combine(tMasters, "Text.json")));
            new MasterDataModule().Save("Plant", File.ReadAllBytes(Path.Combine(tMasters, "Plant.json")));
            new MasterDataModule().Save("Quest", File.ReadAllBytes(Path.Combine(tMasters, "Quest.json")));
            TextMasterLoader.Instance.Load();
            PlantMasterLoader.Instance.Load();
            QuestMasterLoader.Instance.Load();

            var tCamera = new GameObject("LWFCamera");
            tCamera.AddComponent<Camera>();
            tCamera.AddComponent<LWFCamera>();
            CommandEngine.GetInstance().Initialize();
            LwfHandler.GetInstance().SetCommandEngine(CommandEngine.GetInstance());
            ViewEngine.GetInstance().SetPresentationDB(tConnector.GetDatabase());
            foreach (string tPath in new[] { "Common/Information/CommonInformation", "Common/Loading/CommonLoading", "Popup/Window/PopupWindow", "Menu/Sub/Presentbox/Top/MenuSubPresentboxTop", "Window/Menu/Presentbox/WindowMenuPresentbox", "Window/Menu/Quest/WindowMenuQuest",
                "Window/Menu/Others/WindowMenuOthers", "Window/Config/WindowConfig", "Window/User/WindowUser",
                "Common/Announce/CommonAnnounce", "Window/Book/Plant/WindowBookPlant" }) {
                installArchive("Eden/Lwf/" + tPath);
            }

            var tMain = new GameObject("AnimalMain");
            tMain.SetActive(false);
            AnimalMain.Instance = tMain.AddComponent<AnimalMain>();
            // the game's main state machine, not started: the garden's jobs run on their own here
            typeof(AnimalMain).GetField("mMain", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(AnimalMain.Instance, new Main());
            AnimalMain.Instance.ServerURL = mServer.BaseUrl;
            bool tLoggedIn = false;
            new CommunicationModule().ApplicationLogin(r => tLoggedIn = r.IsStatusOK);
            Assert.True(runUntil(() => tLoggedIn, null));
        }

        public void Dispose()
        {
            ViewEngine.GetInstance().ClearView();
            ViewEngine.GetInstance().HidePopup();
            CommunicationEngine.DestroyInstance();
            SoundEngine.DestroyInstance();
            AnimalMain.Instance = null;
            PlayerLoop.Reset();
            mServer.Stop();
        }

        /// <summary>Installs an archive holding the view's .lwf, as the asset download does.</summary>
        private static void installArchive(string pPath)
        {
            string tFile = Path.Combine(Application.persistentDataPath, pPath + ".arc");
            Directory.CreateDirectory(Path.GetDirectoryName(tFile));
            using (BinaryWriter tWriter = new BinaryWriter(File.Create(tFile))) {
                tWriter.Write(1);
                tWriter.Write(Path.GetFileName(pPath) + ".lwf");
                tWriter.Write(3);
                tWriter.Write(new byte[] { (byte)'L', (byte)'W', (byte)'F' });
            }
        }

        /// <summary>Frames as the garden runs them: the replies are handled, then the job steps.</summary>
        private static bool runUntil(Func<bool> pCondition, Action pJob)
        {
            DateTime tEnd = DateTime.Now.AddSeconds(60);
            while (!pCondition() && DateTime.Now < tEnd) {
                PlayerLoop.Frame();
                CommunicationEngine.GetInstance().Process();
                if (pJob != null) {
                    pJob();
                }
                if (!pCondition()) {
                    System.Threading.Thread.Sleep(5);
                }
            }
            return pCondition();
        }

        /// <summary>A command of the page shown in the web view.</summary>
        private static void pageSends(string pCommand, string pParams)
        {
            WebView.SharedInstance().CallFromJS("{\"command\":\"" + pCommand + "\",\"params\":" + pParams + "}");
        }

        private static string popupMessage()
        {
            return PresentationPopupWindowModel.Get(true).MessageM;
        }

        [Fact]
        public void QuestsAreReadAndTheirNewMarksReset()
        {
            // quest 1 under way and newly arrived, as api_boot and a reply's notification leave it
            UserQuestModel tQuest = UserQuestModel.Get(1, true);
            tQuest.QuestMasterId = 1;
            tQuest.Progress = 1;
            tQuest.Ctime = "2015/01/01 10:00:00";
            tQuest.Save(false);
            new EdenNotificationModule().Set(JsonMapper.ToObject("{\"quest\":{\"target_ids\":[1],\"last_update\":\"2015/01/01 10:00:00\"}}"));

            var tJob = new Quest(0);
            Assert.True(runUntil(() => ViewEngine.GetInstance().IsPrepared("Window.Menu.Quest"), tJob.Update));
            PresentationWindowMenuQuestListModel tRow = PresentationWindowMenuQuestListModel.Find().Single();
            Assert.True(tRow.NewIcon);
            Assert.Equal(1, PresentationWindowMenuQuestModel.Get().CountPlantNumber);
            Assert.True(runUntil(() => mServer.RequestsOf("api_check").Count == 1, tJob.Update));
            ServerRequest tCheck = mServer.RequestsOf("api_check").Single();
            Assert.Equal("quest", tCheck["reset_notification"]);
            Assert.Equal(new[] { "1" }, tCheck.List("target_ids"));
            Assert.Null(NotificationQuestModel.Get(1, false));

            ViewEngine.GetInstance().FindPreparedView("Window.Menu.Quest").FireEvent("BackPress", null);
            Assert.True(runUntil(() => tJob.IsDone, tJob.Update));
            Assert.False(ErrorEngine.IsBusy);
        }

        [Fact]
        public void FirstLoginBonusShowsItsPageUntilClosed()
        {
            NewUserLoginBonusModel tBonus = NewUserLoginBonusModel.Get(true);
            tBonus.IsOpen = true;
            tBonus.Save(false);

            var tJob = new NewUserLoginBonus();
            Assert.True(runUntil(() => ViewEngine.GetInstance().IsPrepared(EdenConstants.COMMON_INFORMATION), tJob.Update));
            Assert.True(runUntil(() => mServer.RequestsOf("user_newuser").Count == 1, tJob.Update));

            ViewEngine.GetInstance().FindPreparedView(EdenConstants.COMMON_INFORMATION).FireEvent("ClosePress", null);
            Assert.True(runUntil(() => tJob.IsDone, tJob.Update));
            Assert.False(NewUserLoginBonusModel.Get(false).IsOpen);
            Assert.False(ViewEngine.GetInstance().IsPrepared(EdenConstants.COMMON_INFORMATION));
        }

        [Fact]
        public void NoticesPageActionsLeadToTheQuestsOrEndForTheGarden()
        {
            var tJob = new EventView(EventView.TYPE.Information);
            Assert.True(runUntil(() => ViewEngine.GetInstance().IsPrepared("Common.Announce"), tJob.Update));
            Assert.Single(mServer.RequestsOf("announce"));

            // quest: the quest window opens over the notices
            pageSends("system.ChangeState", "{\"type\":\"quest\",\"id\":1}");
            Assert.True(runUntil(() => ViewEngine.GetInstance().IsPrepared("Window.Menu.Quest"), tJob.Update));
            Assert.Equal(EventView.WEBVIEW_ACTION_TYPE.Quest, tJob.WebViewActionType);

            // serialcode: the notices end and the garden takes the action over
            tJob = new EventView(EventView.TYPE.Information);
            Assert.True(runUntil(() => mServer.RequestsOf("announce").Count == 2, tJob.Update));
            pageSends("system.ChangeState", "{\"type\":\"serialcode\",\"id\":0}");
            Assert.True(runUntil(() => tJob.IsDone, tJob.Update));
            Assert.Equal(EventView.WEBVIEW_ACTION_TYPE.Serialcode, tJob.WebViewActionType);
            Assert.False(ErrorEngine.IsBusy);
        }

        [Fact]
        public void SerialcodeFromThePageGivesItsPresent()
        {
            var tJob = new Serialcode();
            Assert.True(runUntil(() => ViewEngine.GetInstance().IsPrepared(EdenConstants.COMMON_INFORMATION), tJob.Update));

            pageSends("system.SendSerialcode", "{\"serialcode\":\"EDEN-SPRING\"}");
            Assert.True(runUntil(() => UserPresentModel.Count > 0, tJob.Update));
            Assert.Equal("EDEN-SPRING", mServer.RequestsOf("api_serialcode_commit").Single()["code"]);
            UserPresentModel tPresent = UserPresentModel.Find().Single();
            Assert.Equal(300, tPresent.Quantity);
            Assert.Equal(MasterTextModel.GetMessage("PopupWindow_SerialcodeCommited"), popupMessage());
            Assert.Empty(PlayerLoop.Errors);
        }

        [Fact]
        public void SerialcodeUnknownOrUsedIsRefusedWithTheServersMessage()
        {
            var tJob = new Serialcode();
            Assert.True(runUntil(() => ViewEngine.GetInstance().IsPrepared(EdenConstants.COMMON_INFORMATION), tJob.Update));

            pageSends("system.SendSerialcode", "{\"serialcode\":\"NO-SUCH-CODE\"}");
            Assert.True(runUntil(() => !string.IsNullOrEmpty(popupMessage()), tJob.Update));
            Assert.Equal(MasterTextModel.GetErrorMessage(GameServer.CODE_SERIALCODE_NOT_EXIST), popupMessage());
            Assert.Equal(0, UserPresentModel.Count);
            Assert.Empty(mServer.RequestsOf("api_present_load"));
            Assert.False(ErrorEngine.IsBusy);
        }

        [Fact]
        public void NicknameFromThePageIsSetAndShown()
        {
            var tJob = new Nickname();
            Assert.True(runUntil(() => ViewEngine.GetInstance().IsPrepared(EdenConstants.COMMON_INFORMATION), tJob.Update));
            Assert.True(runUntil(() => mServer.RequestsOf("user_nickname_input").Count == 1, tJob.Update));

            pageSends("system.SendNickname", "{\"nickname\":\"Hana\"}");
            Assert.True(runUntil(() => ViewEngine.GetInstance().IsPrepared("Popup.Window"), tJob.Update));
            Assert.Equal("Hana", mServer.RequestsOf("api_user_nickname_put").Single()["nickname"]);
            Assert.Equal("Hana", (string)mServer.Player.State["user"]["nickname"]);
            Assert.Equal(MasterTextModel.GetMessage("PopupWindow_NicknamePut") + "\n" + "Hana", popupMessage());
            Assert.True(tJob.IsDone);

            // the player closes the popup
            LwfIntegration tPopup = ViewEngine.GetInstance().FindPreparedView("Popup.Window");
            tPopup.FireEvent("OkPress", null);
            tPopup.FireEvent("Done", null);
            Assert.True(tJob.IsPopupClosed);
        }

        [Fact]
        public void NicknameEmptyIsRefusedAndKept()
        {
            var tJob = new Nickname(true);
            Assert.True(runUntil(() => ViewEngine.GetInstance().IsPrepared(EdenConstants.COMMON_INFORMATION), tJob.Update));
            Assert.True(runUntil(() => mServer.RequestsOf("user_nickname_input").Count == 1, tJob.Update));
            Assert.Equal("1", mServer.RequestsOf("user_nickname_input").Single()["from_tutorial"]);

            pageSends("system.SendNickname", "{\"nickname\":\"\"}");
            Assert.True(runUntil(() => !string.IsNullOrEmpty(popupMessage()), tJob.Update));
            Assert.Equal(MasterTextModel.GetErrorMessage(GameServer.CODE_NICKNAME_TOO_SHORT), popupMessage());
            Assert.Equal("Player", (string)mServer.Player.State["user"]["nickname"]);
            Assert.False(ErrorEngine.IsBusy);
        }

        /// <summary>Puts a present into the player's box on the server, as a reward does.</summary>
        private void givePresent(int pId, int pType, int pValue, int pQuantity)
        {
            ((Newtonsoft.Json.Linq.JArray)mServer.Player.State["user_present"]).Add(Newtonsoft.Json.Linq.JObject.FromObject(new {
                id = pId, item_type = pType, item_value = pValue, quantity = pQuantity, text_master_name = "Present_Quest", ctime = "2015/01/01 10:00:00" }));
        }

        /// <summary>The present box of the garden's menu: its list loaded from the server, its live view opened.</summary>
        private PresentBox openPresentBox()
        {
            UserPresentModel.IsUpdated = true;
            var tJob = new PresentBox();
            Assert.True(runUntil(() => ViewEngine.GetInstance().IsPrepared("Window.Menu.Presentbox"), tJob.Update));
            return tJob;
        }

        [Fact]
        public void PresentsAreReceivedOneThenAll()
        {
            givePresent(1, GameServer.PRESENT_LOCAL_POINT, 100, 3);
            givePresent(2, GameServer.PRESENT_GEM, 5, 1);
            PresentBox tJob = openPresentBox();
            Assert.Equal(2, UserPresentModel.Count);
            LwfIntegration tView = ViewEngine.GetInstance().FindPreparedView("Window.Menu.Presentbox");

            // the row the player taps: the newest present (the gems) comes first
            Assert.Equal(2, PresentationWindowMenuPresentboxListModel.Get(0, false).PresentId);
            tView.FireEvent("HitEvent", 0);
            Assert.True(runUntil(() => UserStatusModel.Get(true).Gem == 5, tJob.Update));
            Assert.Equal(new[] { "2" }, mServer.RequestsOf("api_present_get").Single().List("p"));
            Assert.Equal(15, mServer.Player.State.Value<int>("gem"));
            Assert.Equal("SHOW", PresentationWindowMenuPresentboxListModel.Get(0, false).Gotten);

            tView.FireEvent("GetPress", null);
            Assert.True(runUntil(() => UserStatusModel.Get(true).Point == 300, tJob.Update));
            Assert.Equal(new[] { "1" }, mServer.RequestsOf("api_present_get").Last().List("p"));
            Assert.Equal(800, mServer.Player.State.Value<int>("local_point"));
            Assert.Empty(mServer.Player.State["user_present"]);
            Assert.True(UserPresentModel.Find().All(p => p.IsGotten));

            tView.FireEvent("BackPress", null);
            Assert.True(runUntil(() => tJob.IsDone, tJob.Update));
            Assert.False(ErrorEngine.IsBusy);
        }

        [Fact]
        public void PresentsBeyondTheItemBoxLeadToTheCapacityOffer()
        {
            givePresent(1, GameServer.PRESENT_PLANT, 1, 100);
            var tBalance = UserBalanceModel.Get(true);
            tBalance.NextStoredMax = 60;
            tBalance.LimitForStoredMax = 100;
            tBalance.GemToExpandStoredMax = 5;
            tBalance.Save(false);
            new GameObject("Main Camera").AddComponent<Interaction>();
            PresentBox tJob = openPresentBox();

            ViewEngine.GetInstance().FindPreparedView("Window.Menu.Presentbox").FireEvent("GetPress", null);
            Assert.True(runUntil(() => ViewEngine.GetInstance().IsPrepared("Popup.Window"), tJob.Update));
            Assert.Equal(GameServer.PRESENT_ITEM_OVER_LIMIT, UserPresentModel.Get(1, false).ReceivedStatus);
            Assert.Single(mServer.Player.State["user_present"]);
            Assert.Equal(3, mServer.Player.State["user_plant_stored"].Single().Value<int>("remains"));
            Assert.Equal(LwfPopupWindow.Label.SHOW_OK_CANCEL.ToString(), PresentationPopupWindowModel.Get(true).Window);
            Assert.False(ErrorEngine.IsBusy);
        }

        [Fact]
        public void GrowingPlantsAreNotifiedWhileThePauseLasts()
        {
            // one plant growing on the garden (60 s to blossom), notifications on in the settings
            new Game();
            UserPlantModel tPlant = UserPlantModel.Get(7, true);
            tPlant.Id = 7;
            tPlant.PlantMasterId = 1;
            tPlant.Step = (int)EdenConstants.StepType.TILE_PLANT;
            tPlant.Ptime = new TimeModule().GetCurrentTime().ToString(GameServer.TIME_FORMAT);
            tPlant.Save(false);
            PlayerPrefs.SetInt("ConfigLocalNotification", 1);
            typeof(Main).GetField("isInitialized", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(
                typeof(AnimalMain).GetField("mMain", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(AnimalMain.Instance), true);
            AnimalMain.Instance.gameObject.SetActive(true);

            PlayerLoop.Pause(true);
            LocalPush.Notification tNotification = LocalPush.Pending[1];
            Assert.InRange(tNotification.DelaySeconds, 55, 60);

            PlayerLoop.Pause(false);
            Assert.Empty(LocalPush.Pending);
        }

        /// <summary>A press on the live view, then frames until the job shows the next one.</summary>
        private static void press(Others pJob, string pView, string pEvent, string pNextView)
        {
            ViewEngine.GetInstance().FindPreparedView(pView).FireEvent(pEvent, null);
            Assert.True(runUntil(() => ViewEngine.GetInstance().IsPrepared(pNextView), pJob.Update));
        }

        [Fact]
        public void OthersMenuKeepsTheSettingsAndChangesTheNicknameFromTheUserPage()
        {
            foreach (string tKey in new[] { "ConfigBGM", "ConfigSe", "ConfigLocalNotification" }) {
                PlayerPrefs.SetInt(tKey, 1);
            }
            LocalPush.ScheduleLocalNotification("Sunflower", "Sunflower", "in bloom", 60, 1);
            // the scene's audio sources under the main camera, taken by the sound engine as the game starts it
            var tCamera = new GameObject("Main Camera");
            tCamera.AddComponent<Camera>();
            var tBgm = new GameObject("BGM").AddComponent<AudioSource>();
            var tSe = new GameObject("SE1").AddComponent<AudioSource>();
            tBgm.transform.parent = tSe.transform.parent = tCamera.transform;
            SoundModule.Init();
            var tJob = new Others();
            Assert.True(runUntil(() => ViewEngine.GetInstance().IsPrepared("Window.Menu.Others"), tJob.Update));

            // settings: music, sound effects and notifications off
            press(tJob, "Window.Menu.Others", "ConfigPress", "Window.Config");
            LwfIntegration tConfig = ViewEngine.GetInstance().FindPreparedView("Window.Config");
            foreach (string tEvent in new[] { "OnBgmPress", "OnSePress", "OnNotificationPress" }) {
                tConfig.FireEvent(tEvent, null);
            }
            PlayerLoop.Frame();
            tJob.Update();
            Assert.Equal(0, PlayerPrefs.GetInt("ConfigBGM"));
            Assert.Equal(0, PlayerPrefs.GetInt("ConfigSe"));
            Assert.Equal(0, PlayerPrefs.GetInt("ConfigLocalNotification"));
            Assert.Empty(LocalPush.Pending);
            Assert.True(tBgm.mute);
            Assert.True(tSe.mute);
            tConfig.FireEvent("OffBgmPress", null);
            PlayerLoop.Frame();
            tJob.Update();
            Assert.Equal(1, PlayerPrefs.GetInt("ConfigBGM"));
            Assert.False(tBgm.mute);

            // the user page opens the nickname page
            press(tJob, "Window.Config", "BackPress", "Window.Menu.Others");
            press(tJob, "Window.Menu.Others", "UserPress", "Window.User");
            press(tJob, "Window.User", "ChangeNicknamePress", EdenConstants.COMMON_INFORMATION);
            pageSends("system.SendNickname", "{\"nickname\":\"Mika\"}");
            Assert.True(runUntil(() => ViewEngine.GetInstance().IsPrepared("Popup.Window"), tJob.Update));
            Assert.Equal("Mika", mServer.Player.State["user"].Value<string>("nickname"));
        }

        [Fact]
        public void OthersMenuShowsHelpAndThePlantBookAndOpensTheInquiry()
        {
            var tJob = new Others();
            Assert.True(runUntil(() => ViewEngine.GetInstance().IsPrepared("Window.Menu.Others"), tJob.Update));

            press(tJob, "Window.Menu.Others", "HelpPress", EdenConstants.COMMON_INFORMATION);
            Assert.True(runUntil(() => mServer.RequestsOf("help_categories").Count == 1, tJob.Update));
            ViewEngine.GetInstance().FindPreparedView(EdenConstants.COMMON_INFORMATION).FireEvent("ClosePress", null);
            Assert.True(runUntil(() => !ViewEngine.GetInstance().IsPrepared(EdenConstants.COMMON_INFORMATION), tJob.Update));

            // the plant book, with one island and no limited plants, opens at once and Back returns to the menu
            press(tJob, "Window.Menu.Others", "ReferencePress", "Window.Book.Plant");
            press(tJob, "Window.Book.Plant", "BackPress", "Window.Menu.Others");

            ViewEngine.GetInstance().FindPreparedView("Window.Menu.Others").FireEvent("InquiryPress", null);
            Assert.True(runUntil(() => PlayerLoop.OpenedUrls.Contains(EdenConstants.INQUIRY_URL), tJob.Update));
            Assert.False(tJob.IsDone);
        }
    }
}
