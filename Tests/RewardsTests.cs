// Tests of the rewards and profile jobs: the scene the example builds, started against the server stand-in; each job
// runs from the player's press in the garden (a live view's event, a web page's command) through the hand-off from
// Garden/Game to the job, to the server, and its result shows in the models.
using System;
using System.Linq;
using EdenServer;
using Jalsato.Service.Eden;
using Jalsato.Ville;
using Jalsato.Ville.LitJson;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class RewardsTests : GameTest
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts from a scene loaded
        /// afresh in this constructor, and state one test changes on mServer or in the models does
        /// not carry into the next.
        /// </summary>
        public RewardsTests()
        {
            loadScene();
        }

        /// <summary>Runs frames until the view shows (a window or popup over the main view too).</summary>
        private static new bool shows(string pView)
        {
            // Hides the inherited shows with the new modifier and checks only IsPrepared, so a
            // view prepared over the main view also counts; the result is runUntil's, which every
            // caller asserts true.
            return runUntil(() => ViewEngine.GetInstance().IsPrepared(pView));
        }

        private static string popupMessage()
        {
            // Tests compare this message with master texts, and treat a null or empty message as
            // no popup having come up yet.
            return PresentationPopupWindowModel.Get(true).MessageM;
        }

        [Fact]
        public void QuestsAreReadAndTheirNewMarksReset()
        {
            // The garden is entered before the notification is set, so the quest window reads the
            // mark from the notification module rather than from a reply at boot.
            enterGarden();
            // the boot's quest 1 newly arrived, as a reply's notification leaves it
            new EdenNotificationModule().Set(JsonMapper.ToObject("{\"quest\":{\"target_ids\":[1],\"last_update\":\"2015/01/01 10:00:00\"}}"));

            // Opening the quest window is the step that both shows the new mark and asks the
            // server to clear it.
            press("Menu.Sub.Quest.Top", "QuestPress");
            Assert.True(shows("Window.Menu.Quest"));
            // The single row still carries its new icon: the mark is read into the list before the
            // reset reply removes it.
            Assert.True(PresentationWindowMenuQuestListModel.Find().Single().NewIcon);
            // The reset goes out as its own api_check request after the window opens, so the test
            // waits for it instead of looking at once.
            Assert.True(runUntil(() => mServer.RequestsOf("api_check").Any(r => r["reset_notification"] == "quest")));
            // Request parameters arrive as strings, so quest 1 is listed as "1"; a second target
            // id would make this list longer and fail the match.
            Assert.Equal(new[] { "1" }, mServer.RequestsOf("api_check").Single(r => r["reset_notification"] == "quest").List("target_ids"));
            // After the reset reply the notification model for quest 1 is gone; the false argument
            // is passed as the other lookups in this file pass it.
            Assert.Null(NotificationQuestModel.Get(1, false));

            // Backing out to the top menu and opening the main menu checks that the quest window
            // leaves the garden usable.
            press("Window.Menu.Quest", "BackPress");
            press("Menu.Main.Top", "MenuPress");
            Assert.True(shows("Menu.Main.Menu"));
        }

        /// <summary>The player taps the map at a tile, on the point the main camera shows its position (a corner, not the centre) at.</summary>
        private static new void tap(int pX, int pY)
        {
            // Grid tiles are turned into a world position before the inherited tap gets them.
            GameTest.tap(new GridPosition(pX, pY).ToPosition());
        }

        [Fact]
        public void AHarvestThatMeetsAQuestCompletesItAndGivesItsCoins()
        {
            // quest 3 (one sunflower harvested: 50 coins) open beside quest 1 (three); the boot sunflower blossomed, its animal come
            ((JArray)mServer.Player.State["user_quest"]).Add(new JObject { { "quest_master_id", 3 }, { "progress", 0 }, { "is_clear", 0 }, { "receive_incentive", 0 }, { "ctime", "2015/01/01 10:00:00" } });
            // Setting the boot plant to the blossomed, animal-come step is what makes the plant
            // menu offer a harvest.
            mServer.Player.State["user_island"][0]["object_list"]["plant"][0]["step"] = (int)UserPlantModel.StepType.BLLOSOM_COME_ANIMAL;
            // Expected coins are the current local_point plus plant 1's aquire_lp plus quest 3's
            // 50; with 500 and 10, say, tPoint is 560.
            int tPoint = mServer.Player.State.Value<int>("local_point") + mServer.Masters.Table("master_plant")["1"].Value<int>("aquire_lp") + 50;
            // The state is edited before entering the garden so the client loads the added quest
            // and the blossomed plant.
            enterGarden();
            // Tile (5, 5) is where the harvest is taken from; the plant menu pressed next acts on
            // what this tap selected.
            tap(5, 5);
            press("Menu.Main.Plant", "HarvestPress");

            // The completion window comes up from the harvest reply; its FinishEvent closes it,
            // which the next line waits for.
            press("Window.Message.Quest.Complete", "FinishEvent");
            Assert.True(runUntil(() => !ViewEngine.GetInstance().IsPrepared("Window.Message.Quest.Complete")));
            // Only quest 3 is cleared on the server; it needs one sunflower, and the harvest
            // supplies it.
            Assert.Equal(1, mServer.Player.State["user_quest"].Single(q => q.Value<int>("quest_master_id") == 3).Value<int>("is_clear"));
            Assert.Equal(tPoint, mServer.Player.State.Value<int>("local_point"));
            // Server state and the client's status model agree, so the reward was applied from the
            // reply and not counted twice.
            Assert.Equal(tPoint, UserStatusModel.Get().Point);
            // The same harvest advances quest 1, which needs three, by one without clearing it.
            Assert.Equal(1, UserQuestModel.Get(1, false).Progress);
        }

        [Fact]
        public void PresentsAreReceivedOneThenAll()
        {
            // Present 1 is 100 coins in a quantity of 3, 300 in all; present 2 is 5 gems once.
            givePresent(1, GameServer.PRESENT_LOCAL_POINT, 100, 3);
            givePresent(2, GameServer.PRESENT_GEM, 5, 1);
            enterGarden();

            press("Menu.Sub.Presentbox.Top", "PresentboxPress");
            // the row the player taps: the newest present (the gems) comes first
            press("Window.Menu.Presentbox", "HitEvent", () => PresentationWindowMenuPresentboxListModel.Find().Count() == 2, 0);
            // The gem count reaching 15 means the 5 gems were added to the 10 already held.
            Assert.True(runUntil(() => UserStatusModel.Get(true).Gem == 15));
            // Only present 2 went to the server, in the p list, so a single tap receives a single
            // present.
            Assert.Equal(new[] { "2" }, mServer.RequestsOf("api_present_get").Single().List("p"));

            // GetPress receives every present still waiting, here only the coins.
            press("Window.Menu.Presentbox", "GetPress");
            // 800 is the point total after the 300 coins of present 1 are added.
            Assert.True(runUntil(() => UserStatusModel.Get(true).Point == 800));
            // The server's box is emptied, while the client keeps its models and marks each as
            // gotten.
            Assert.Empty(mServer.Player.State["user_present"]);
            Assert.True(UserPresentModel.Find().All(p => p.IsGotten));
        }

        [Fact]
        public void PresentsBeyondTheItemBoxLeadToTheCapacityOffer()
        {
            // 100 seeds for an item box of 50 holding 3
            givePresent(1, GameServer.PRESENT_PLANT, 1, 100);
            enterGarden();

            press("Menu.Sub.Presentbox.Top", "PresentboxPress");
            press("Window.Menu.Presentbox", "GetPress");
            // The refusal text is the master message with #{NextMax} replaced by the
            // next_stored_max the server's balance holds.
            Assert.True(runUntil(() => popupMessage() == MasterTextModel.GetMessage("PopupWindow_ExpandStored_With_Error").Replace("#{NextMax}", mServer.Player.State["balance"].Value<string>("next_stored_max"))));
            // OK and Cancel both show, so the player can take up the offer to enlarge the box or
            // decline it.
            Assert.Equal(LwfPopupWindow.Label.SHOW_OK_CANCEL.ToString(), PresentationPopupWindowModel.Get(true).Window);
            // The present is kept with the over-limit status instead of being dropped.
            Assert.Equal(GameServer.PRESENT_ITEM_OVER_LIMIT, UserPresentModel.Get(1, false).ReceivedStatus);
            Assert.Single(mServer.Player.State["user_present"]);
            // Nothing was received: the stored seeds stay at the 3 the box held before.
            Assert.Equal(3, mServer.Player.State["user_plant_stored"].Single().Value<int>("remains"));
        }

        /// <summary>Puts a present into the player's box on the server, as a reward does.</summary>
        private void givePresent(int pId, int pType, int pValue, int pQuantity)
        {
            ((JArray)mServer.Player.State["user_present"]).Add(JObject.FromObject(new {
                id = pId, item_type = pType, item_value = pValue, quantity = pQuantity, text_master_name = "Present_Quest", ctime = "2015/01/01 10:00:00" }));
        }

        /// <summary>The player starts the game and the garden opens the news page with it.</summary>
        private void startToTheNews()
        {
            // GameStart is pressed once the download model reports a login, which starts the
            // garden and with it the news page.
            press("Common.Download", "GameStart", () => PresentationCommonDownloadModel.Get().Login);
            // Exactly one news request means the page was opened once, by the start alone.
            Assert.True(runUntil(() => ViewEngine.GetInstance().IsPrepared("Common.Announce") && mServer.RequestsOf("news").Count == 1));
        }

        [Fact]
        public void NewsPageQuestActionOpensTheQuestsAndClosingThemEndsTheNews()
        {
            startToTheNews();

            // The quest action with id 1 opens the quest window on top of the news page.
            pageSends("system.ChangeState", "{\"type\":\"quest\",\"id\":1}");
            press("Window.Menu.Quest", "BackPress");
            // Backing out of the quests ends the news page as well, not only the quest window.
            Assert.True(runUntil(() => !ViewEngine.GetInstance().IsPrepared("Common.Announce")));
            press("Menu.Main.Top", "MenuPress");
            Assert.True(shows("Menu.Main.Menu"));
        }

        [Fact]
        public void NewsPageRewardActionsOpenEachItsOwnOfferwall()
        {
            startToTheNews();
            // Counts the recorded calls of isInitializationFinished; only the metaps_reward
            // offerwall asks it.
            Func<int> tMetapsAsked = () => AndroidJavaObject.Calls.Count(c => c.Method == "isInitializationFinished");
            int tBefore = tMetapsAsked();

            pageSends("system.gree_reward", "{}");
            // The gree_reward action opens its own offerwall and leaves this count unchanged.
            Assert.Equal(tBefore, tMetapsAsked());
            pageSends("system.metaps_reward", "{}");
            // The metaps_reward action asks exactly once, so each action reaches its own offerwall
            // and not the other.
            Assert.Equal(tBefore + 1, tMetapsAsked());
        }

        /// <summary>The player opens the special offers from the garden's top menu.</summary>
        private void openSpecialOffers()
        {
            enterGarden();
            press("Menu.Sub.Tab.Special", "SpecialsalePress");
            // A count of 2 means the special tab made the second news request after the one that
            // entering the garden made.
            Assert.True(runUntil(() => ViewEngine.GetInstance().IsPrepared("Common.Announce") && mServer.RequestsOf("news").Count == 2));
        }

        [Theory]
        [InlineData("shop_plant", "Menu.Main.Shop.Plant")]
        [InlineData("shop_decoration", "Menu.Main.Shop.Decoration")]
        public void SpecialOffersShopActionsEndThePageAndTheGardenOpensTheShop(string pType, string pShop)
        {
            openSpecialOffers();

            // Shop actions carry id 0; the type alone picks the shop.
            pageSends("system.ChangeState", "{\"type\":\"" + pType + "\",\"id\":0}");
            Assert.True(shows(pShop));
            // The page is already gone once the shop shows, so the shop takes the page's place and
            // does not open over it.
            Assert.False(ViewEngine.GetInstance().IsPrepared("Common.Announce"));
        }

        [Fact]
        public void SpecialOffersGemActionOpensTheGemShop()
        {
            openSpecialOffers();

            pageSends("system.ChangeState", "{\"type\":\"shop_gem\",\"id\":0}");
            // The gem shop opens as a popup shop view, not as one of the Menu.Main shops.
            Assert.True(shows("Popupshop.Gem"));
            Assert.False(ViewEngine.GetInstance().IsPrepared("Common.Announce"));
        }

        [Fact]
        public void SpecialOffersFortuneActionOpensTheFortunePage()
        {
            openSpecialOffers();

            pageSends("system.ChangeState", "{\"type\":\"fortune\",\"id\":0}");
            // The fortune action asks for fortune_top once and keeps the announce view to show it,
            // unlike the shop actions.
            Assert.True(runUntil(() => mServer.RequestsOf("fortune_top").Count == 1));
            Assert.True(shows("Common.Announce"));
        }

        [Fact]
        public void SpecialOffersInviteActionEndsThePageAndTheGardenGoesOnAtItsTopMenu()
        {
            openSpecialOffers();

            // the platform's invite dialog closes with no one invited
            pageSends("system.ChangeState", "{\"type\":\"invite\",\"id\":0}");
            // With no one invited the page still ends; the garden then goes on at its top menu.
            Assert.True(runUntil(() => !ViewEngine.GetInstance().IsPrepared("Common.Announce")));
            press("Menu.Main.Top", "MenuPress");
            Assert.True(shows("Menu.Main.Menu"));
        }

        [Fact]
        public void EventsPageOpensForTheEventAndItsActionEndsIt()
        {
            enterGarden();
            press("Menu.Sub.Event.Top", "EventPress");
            // The events press asks the server for the event page once.
            Assert.True(runUntil(() => mServer.RequestsOf("minigame_event_top").Count == 1));
            // The page is asked for with the event the player's model holds, sent as a string.
            Assert.Equal(UserMinigameEventModel.Get().MinigameMasterId.ToString(), mServer.RequestsOf("minigame_event_top").Single()["event_master_id"]);

            // Sent from the events page, the minigame action is taken and ends the page.
            pageSends("system.ChangeState", "{\"type\":\"minigame_event\",\"id\":1}");
            Assert.True(runUntil(() => !ViewEngine.GetInstance().IsPrepared("Common.Announce")));
            press("Menu.Main.Top", "MenuPress");
            Assert.True(shows("Menu.Main.Menu"));
        }

        [Fact]
        public void SpecialOffersMinigameActionBelowLevelFiveIsRefused()
        {
            openSpecialOffers();

            // The same minigame action, sent from the special offers, is checked against the
            // player's level.
            pageSends("system.ChangeState", "{\"type\":\"minigame_event\",\"id\":1}");
            Assert.True(runUntil(() => !string.IsNullOrEmpty(popupMessage())));
            // The refusal is the master's NotMinLevel text, and the page is closed with it.
            Assert.Equal(MasterTextModel.GetMessage("WindowMenuMinigame_NotMinLevel"), popupMessage());
            Assert.False(ViewEngine.GetInstance().IsPrepared("Common.Announce"));
        }

        [Fact]
        public void SerialcodeFromTheNewsPageGivesItsPresent()
        {
            startToTheNews();

            // the news ends, the garden takes the action over and opens the serial code page
            pageSends("system.ChangeState", "{\"type\":\"serialcode\",\"id\":0}");
            // The serial code page is requested once after the news ends.
            Assert.True(runUntil(() => mServer.RequestsOf("serialcode_input").Count == 1));
            // The code goes in as the page's SendSerialcode command, not through a garden view.
            pageSends("system.SendSerialcode", "{\"serialcode\":\"EDEN-SPRING\"}");
            // Presents arriving in the client's models is what shows the commit went through.
            Assert.True(runUntil(() => UserPresentModel.Count > 0));
            Assert.Equal("EDEN-SPRING", mServer.RequestsOf("api_serialcode_commit").Single()["code"]);
            UserPresentModel tPresent = UserPresentModel.Find().Single();
            // coins as the present box credits them: value × quantity
            Assert.Equal(300, tPresent.ItemValue * tPresent.Quantity);
            // The success popup is shown only after the present has loaded.
            Assert.Equal(MasterTextModel.GetMessage("PopupWindow_SerialcodeCommited"), popupMessage());
        }

        [Fact]
        public void SerialcodeUsedIsRefusedWithTheServersMessage()
        {
            // The code is marked used on the server before the game starts, so the commit is
            // refused.
            mServer.Player.State["used_serialcode"] = new JArray("EDEN-SPRING");
            startToTheNews();

            pageSends("system.ChangeState", "{\"type\":\"serialcode\",\"id\":0}");
            Assert.True(runUntil(() => mServer.RequestsOf("serialcode_input").Count == 1));
            pageSends("system.SendSerialcode", "{\"serialcode\":\"EDEN-SPRING\"}");
            Assert.True(runUntil(() => !string.IsNullOrEmpty(popupMessage())));
            // The popup shows the error text for the server's already-used code.
            Assert.Equal(MasterTextModel.GetErrorMessage(GameServer.CODE_SERIALCODE_ALREADY_USED), popupMessage());
            // After a refused commit no present load is asked, so the client's box stays empty.
            Assert.Empty(mServer.RequestsOf("api_present_load"));
            Assert.Equal(0, UserPresentModel.Count);
        }

        [Fact]
        public void FirstLoginBonusShowsItsPageBeforeTheNews()
        {
            // An open first-login bonus with three entries, at index 0, is put into the state
            // before the game starts.
            mServer.Player.State["new_user_info"] = new JObject { { "is_open", true }, { "bonus_list", new JArray(1, 2, 3) }, { "new_index", 0 } };
            // The game is started directly here, since startToTheNews would wait for the news page
            // this test expects to come later.
            press("Common.Download", "GameStart", () => PresentationCommonDownloadModel.Get().Login);

            Assert.True(runUntil(() => mServer.RequestsOf("user_newuser").Count == 1));
            // While the bonus page is up no news request has gone out: the news waits for it.
            Assert.Empty(mServer.RequestsOf("news"));
            press(EdenConstants.COMMON_INFORMATION, "ClosePress");
            // Closing the bonus page sends the single news request.
            Assert.True(runUntil(() => mServer.RequestsOf("news").Count == 1));
            // After closing, the bonus model is no longer open, so it will not come up again at
            // the next start.
            Assert.False(NewUserLoginBonusModel.Get(false).IsOpen);
        }

        [Fact]
        public void GrowingPlantsAreNotifiedWhileThePauseLasts()
        {
            // the boot plant planted just now (60 s to blossom), notifications on in the settings
            mServer.Player.State["user_island"][0]["object_list"]["plant"][0]["ptime"] = DateTime.Now.ToString(GameServer.TIME_FORMAT);
            // Notifications are switched on in the settings; with 0 nothing would be scheduled.
            PlayerPrefs.SetInt("ConfigLocalNotification", 1);
            enterGarden();

            // Pausing the player loop is what schedules the notifications.
            PlayerLoop.Pause(true);
            // Entry 1 is due within 1 to 60 seconds, that is, within the growth time still left.
            Assert.InRange(LocalPush.Pending[1].DelaySeconds, 1, 60);
            PlayerLoop.Pause(false);
            // Resuming clears every pending notification, so none fires while the game is on
            // screen.
            Assert.Empty(LocalPush.Pending);
        }

        /// <summary>The labels the settings window shows its music, sound effects and notifications buttons at.</summary>
        private static string[] configButtons()
        {
            // Both checks are needed: the settings window must be the current main view and also
            // prepared before its art is read.
            Assert.True(runUntil(() => ViewEngine.GetInstance().CurrentMainView == "Window.Config" && ViewEngine.GetInstance().IsPrepared("Window.Config")));
            LWF.LWF tLwf = ViewEngine.GetInstance().FindPreparedView("Window.Config").lwf;
            // Returns the current labels in the order music, sound effects, notifications, each
            // read from the button's frame in the settings art.
            return new[] { "Bgm", "Se", "Notification" }.Select(b => tLwf["WindowConfig_" + b + "Button_Frame"].currentLabel).ToArray();
        }

        [Fact]
        public void OthersMenuKeepsTheSettingsAndOpensTheInquiry()
        {
            // All three settings are saved as on before the garden starts, so the window opens
            // showing them on.
            foreach (string tKey in new[] { "ConfigBGM", "ConfigSe", "ConfigLocalNotification" }) {
                PlayerPrefs.SetInt(tKey, 1);
            }
            enterGarden();
            press("Menu.Main.Top", "MenuPress");
            press("Menu.Main.Menu", "OthersPress");

            // settings: music, sound effects and notifications shown on as saved, turned off, shown off when opened again
            press("Window.Menu.Others", "ConfigPress");
            Assert.Equal(new[] { "ENABLED_ON", "ENABLED_ON", "ENABLED_ON" }, configButtons());
            // Each button is pressed once, turning its setting off.
            foreach (string tEvent in new[] { "OnBgmPress", "OnSePress", "OnNotificationPress" }) {
                press("Window.Config", tEvent);
            }
            // The notification setting is the last one pressed, so waiting for it to be saved as 0
            // also covers the two before it.
            Assert.True(runUntil(() => PlayerPrefs.GetInt("ConfigLocalNotification") == 0));
            Assert.Equal(0, PlayerPrefs.GetInt("ConfigBGM"));
            Assert.Equal(0, PlayerPrefs.GetInt("ConfigSe"));
            // Turning music off mutes the BGM object's audio source at once.
            Assert.True(GameObject.Find("BGM").GetComponent<AudioSource>().mute);
            press("Window.Config", "BackPress");
            press("Window.Menu.Others", "ConfigPress");
            // Reopening the window shows all three off, read back from the saved settings.
            Assert.Equal(new[] { "ENABLED_OFF", "ENABLED_OFF", "ENABLED_OFF" }, configButtons());

            press("Window.Config", "BackPress");
            press("Window.Menu.Others", "InquiryPress");
            // The inquiry opens the inquiry address outside the game instead of in a view.
            Assert.True(runUntil(() => PlayerLoop.OpenedUrls.Contains(EdenConstants.INQUIRY_URL)));
        }

        [Fact]
        public void OthersMenuShowsHelpAndThePlantBookOfTheOneIsland()
        {
            ((JArray)mServer.Player.State["user_plant_collection"]).Add(new JObject { { "plant_master_id", 1 }, { "total_count", 3 }, { "gimmick_animal1", 1 }, { "gimmick_animal2", 0 }, { "gimmick_animal3", 0 } });
            enterGarden();
            press("Menu.Main.Top", "MenuPress");
            press("Menu.Main.Menu", "OthersPress");

            press("Window.Menu.Others", "HelpPress");
            // Help asks the server for its categories once and shows them in the common
            // information view.
            Assert.True(runUntil(() => mServer.RequestsOf("help_categories").Count == 1));
            press(EdenConstants.COMMON_INFORMATION, "ClosePress");
            Assert.True(runUntil(() => !ViewEngine.GetInstance().IsPrepared(EdenConstants.COMMON_INFORMATION)));

            // one island and no limited plants: the plant book opens at once on the island's plants, the one harvested
            // found; its detail opens with its collection (3 of 10 harvests, its animal found); Back returns to the menu
            press("Window.Menu.Others", "ReferencePress");
            Assert.True(shows("Window.Book.Plant"));
            // The book lists the island's plants 1 to 3 in order.
            Assert.Equal(new[] { 1, 2, 3 }, PresentationWindowBookPlantListModel.Find().Select(m => m.PlantMasterId));
            // Only plant 1, the one harvested, is stamped NORMAL; the others stay locked.
            Assert.Equal(new[] { "NORMAL", "LOCKED", "LOCKED" }, PresentationWindowBookPlantListModel.Find().Select(m => m.Stamp));
            LwfIntegration tBook = ViewEngine.GetInstance().FindPreparedView("Window.Book.Plant");
            // The first row's first column shows plant 1's stamp in the art as well as in the
            // model.
            Assert.Equal("NORMAL", tBook.lwf["_root.Pane.List.Row0.Column0.WindowBookPlantList_Stamp_Frame"].currentLabel);
            Assert.Equal(MasterIslandModel.Get(1).Name, tBook.lwf.GetText("WindowBookPlant_IslandName_Text"));
            // Row 0 is tapped with no condition to wait for, since the list is already checked
            // above.
            press("Window.Book.Plant", "HitEvent", null, 0);
            Assert.True(runUntil(() => tBook.lwf.rootMovie.currentLabel == "OPEN"));
            Assert.Equal(MasterPlantModel.Get(1).Name, tBook.lwf.GetText("WindowBookPlant_Name2_Text"));
            // The first animal's mask is hidden because gimmick_animal1 is 1 in the collection.
            Assert.Equal("HIDE", tBook.lwf["WindowBookPlant_AnimalStampMask1_Frame"].currentLabel);
            // The progress shown is the 3 harvests of the collection entry.
            Assert.Equal(3, PresentationWindowBookPlantModel.Get().MasterProgress);
            tBook.FireEvent("OpenEnd", null); // the art's cue: the detail is open
            // ClosePress closes the detail; BackPress then leaves the book for the menu.
            press("Window.Book.Plant", "ClosePress");
            press("Window.Book.Plant", "BackPress");
            Assert.True(runUntil(() => ViewEngine.GetInstance().CurrentMainView == "Window.Menu.Others"));
        }

        [Fact]
        public void OthersMenuShowsTheAnimalBookOfTheIslandChosenInTheIslandBook()
        {
            // a second island: the books open on the island book
            JObject tIsland = (JObject)mServer.Player.State["user_island"][0].DeepClone();
            tIsland["island_master_id"] = 2;
            // Every object list of the copy is emptied, so the second island holds nothing.
            foreach (JProperty tObjects in ((JObject)tIsland["object_list"]).Properties()) {
                tObjects.Value = new JArray();
            }
            ((JArray)mServer.Player.State["user_island"]).Add(tIsland);
            enterGarden();
            press("Menu.Main.Top", "MenuPress");
            press("Menu.Main.Menu", "OthersPress");

            press("Window.Menu.Others", "AnimalBookPress");
            // Row 1, the second island, is tapped once both islands are listed.
            press("Window.Menu.Island.Book", "HitEvent", () => PresentationWindowMenuIslandBookListModel.Find().Count() == 2, 1);
            // The animal book opens for the island of the tapped row.
            Assert.True(runUntil(() => PresentationWindowBookAnimalModel.Get(true).IslandMasterId == PresentationWindowMenuIslandBookListModel.Get(1).IslandMasterId));
            Assert.Equal("Window.Book.Animal", ViewEngine.GetInstance().CurrentMainView);

            press("Window.Book.Animal", "BackPress");
            // Back returns to the island book, not to the others menu.
            Assert.True(runUntil(() => ViewEngine.GetInstance().CurrentMainView == "Window.Menu.Island.Book"));
        }

        [Fact]
        public void NicknameFromTheUserPageIsSetAndShown()
        {
            enterGarden();
            press("Menu.Main.Top", "MenuPress");
            press("Menu.Main.Menu", "OthersPress");
            press("Window.Menu.Others", "UserPress");
            press("Window.User", "ChangeNicknamePress");

            // The nickname page is requested once from the user window.
            Assert.True(runUntil(() => mServer.RequestsOf("user_nickname_input").Count == 1));
            // The page's SendNickname command carries the new nickname.
            pageSends("system.SendNickname", "{\"nickname\":\"Mika\"}");
            Assert.True(shows("Popup.Window"));
            Assert.Equal("Mika", mServer.RequestsOf("api_user_nickname_put").Single()["nickname"]);
            Assert.Equal("Mika", mServer.Player.State["user"].Value<string>("nickname"));
            // The popup is the master message with the new nickname after a line break.
            Assert.Equal(MasterTextModel.GetMessage("PopupWindow_NicknamePut") + "\n" + "Mika", popupMessage());
        }

        [Fact]
        public void NicknameEmptyIsRefusedAndTheOldOneKept()
        {
            enterGarden();
            press("Menu.Main.Top", "MenuPress");
            press("Menu.Main.Menu", "OthersPress");
            press("Window.Menu.Others", "UserPress");
            press("Window.User", "ChangeNicknamePress");

            Assert.True(runUntil(() => mServer.RequestsOf("user_nickname_input").Count == 1));
            // An empty nickname is sent on to the server, which refuses it.
            pageSends("system.SendNickname", "{\"nickname\":\"\"}");
            Assert.True(runUntil(() => !string.IsNullOrEmpty(popupMessage())));
            Assert.Equal(MasterTextModel.GetErrorMessage(GameServer.CODE_NICKNAME_TOO_SHORT), popupMessage());
            // The server keeps the nickname the player had before.
            Assert.Equal("Player", mServer.Player.State["user"].Value<string>("nickname"));
        }

        [Fact]
        public void NicknameIsAskedRightAfterTheTutorialThenTheNewsShow()
        {
            enterGarden();
            // the tutorial's last step leaves the flag in the shop; the player closes the shop
            AnimalMain.Instance.IsImmediatelyAfterTutorial = true;
            press("Menu.Main.Top", "MenuPress");
            press("Menu.Main.Menu", "ShopPress");
            press("Menu.Main.Shop.Plant", "ClosePress");

            // Closing the shop right after the tutorial opens the nickname page.
            Assert.True(runUntil(() => mServer.RequestsOf("user_nickname_input").Count == 1));
            // The page is asked for with from_tutorial set to 1.
            Assert.Equal("1", mServer.RequestsOf("user_nickname_input").Single()["from_tutorial"]);
            // The flag is cleared once it has been used, so the page is asked for only once.
            Assert.False(AnimalMain.Instance.IsImmediatelyAfterTutorial);
            pageSends("system.SendNickname", "{\"nickname\":\"Hana\"}");
            Assert.True(shows("Popup.Window"));
            Assert.Equal("Hana", mServer.Player.State["user"].Value<string>("nickname"));
            LwfIntegration tPopup = ViewEngine.GetInstance().FindPreparedView("Popup.Window");
            // OK and then Done are fired directly on the popup, in that order, to close it.
            tPopup.FireEvent("OkPress", null);
            tPopup.FireEvent("Done", null);
            // The news request that follows is the second, after the one made by entering the
            // garden.
            Assert.True(runUntil(() => mServer.RequestsOf("news").Count == 2));
        }
    }
}
