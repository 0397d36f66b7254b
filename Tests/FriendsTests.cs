// Tests of the friends' jobs: the scene the example builds, started into the garden against the server stand-in; the
// player presses the live views' buttons (FireEvent) and taps the map (Interaction): the follow window (its tabs,
// follow, unfollow, invite) and the visit of a neighbour's garden (the next neighbour, home, follow, the neighbour's box and
// magicberry).
using System;
using System.Collections.Generic;
using System.Linq;
using EdenServer;
using Jalsato.Service.Eden;
using Jalsato.Service.Eden.MiniGame.Harvest;
using Jalsato.Ville;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class FriendsTests : GameTest
    {
        /// <summary>Hana's animal visits the player's island; the player starts the game, closes the news the garden opens
        /// with and is at the garden's top menu.</summary>
        public FriendsTests()
        {
            // InviteDialog.Shown is reached through its type, so it is shared by every test; xUnit
            // builds a new FriendsTests for each test, and clearing here lets each invite test
            // expect exactly one shown dialog (Shown.Count == 1, Shown[0]).
            Jalsato.InviteDialog.Shown.Clear();
            // Replaces the first island's friend_animal list with one visiting animal of user 2001
            // at tile 6,8. Its id is FRIEND_MODEL_INSTANCEID, which is how the tap test finds it
            // among the AnimalMoveModels. Because garden() lists UserFriendAnimalModel user ids,
            // 2001 is part of every home snapshot.
            mServer.Player.State["user_island"][0]["object_list"]["friend_animal"] = new JArray(new JObject {
                { "id", EdenConstants.FRIEND_MODEL_INSTANCEID }, { "user_id", 2001 }, { "island_master_id", 1 }, { "x", 6 }, { "y", 8 },
                { "animal_master_id", 1 }, { "direction", 0 }, { "step", 1 }, { "charm_master_id", 0 }, { "state", 0 }, { "can_follow", false } });
        }

        /// <summary>The player starts the game from the example's scene; with the news, closes it and is at the garden's top menu.</summary>
        private void start(bool pNews = true)
        {
            // With pNews the base start is used, which closes the opening news. Without it, the
            // game is only logged in, and whatever it opens first (news, the invite, the share
            // window or a left-open minigame) is left for the test to handle.
            if (pNews)
            {
                base.start();
                return;
            }
            loadScene();
            // The third argument ties the press of GameStart to the download model's Login flag,
            // so the login has happened once this returns.
            press("Common.Download", "GameStart", () => PresentationCommonDownloadModel.Get().Login);
        }

        /// <summary>Beside the game's own restart, the apps installed and disabled on the device go.</summary>
        public override void Dispose()
        {
            // The base restart runs first. The app lists are static on NativeMisc and are filled
            // by the share tests, so they are cleared after every test to keep an installed or
            // disabled app from leaking into the next one.
            base.Dispose();
            NativeMisc.InstalledApps.Clear();
            NativeMisc.DisabledApps.Clear();
        }

        // ---- the follow window (job 37, 38) ----

        /// <summary>The main menu's friend button opens the follow window on its follow tab.</summary>
        private static LwfIntegration openFriend()
        {
            // The top menu's MenuPress has to open the main menu before its FriendPress exists to
            // be pressed.
            press("Menu.Main.Top", "MenuPress");
            press("Menu.Main.Menu", "FriendPress");
            // Waiting for rows as well as for the view means the first api_follow_load has been
            // answered. Without it, Find() in the caller could see an empty list and Single()
            // would throw.
            Assert.True(runUntil(() => ViewEngine.GetInstance().IsPrepared("Window.Menu.Friend.Follow") && PresentationWindowMenuFriendFollowListModel.Find().Any()));
            // The view is returned so that callers can fire row events on it, such as
            // FollowingEvent and VisitEvent.
            return ViewEngine.GetInstance().FindPreparedView("Window.Menu.Friend.Follow");
        }

        /// <summary>
        /// Opens the window on its follow tab and then switches tabs, so one api_follow_load has
        /// already been made when the recommended list is returned. It waits for rows in the same
        /// way openFriend does.
        /// </summary>
        private static LwfIntegration openRecommended()
        {
            openFriend();
            press("Window.Menu.Friend", "RecommendedTabPress");
            Assert.True(runUntil(() => ViewEngine.GetInstance().IsPrepared("Window.Menu.Friend.Recommended") && PresentationWindowMenuFriendRecommendedListModel.Find().Any()));
            return ViewEngine.GetInstance().FindPreparedView("Window.Menu.Friend.Recommended");
        }

        [Fact]
        public void FollowWindowListsFollowsUnfollowsAndFollowsARecommendedPlayer()
        {
            start();
            LwfIntegration tFollow = openFriend();
            // The load made when the window opens carries list_type "0"; the paging tests show "1"
            // for the follow tab's pages and "2" for the follower tab's.
            Assert.Equal("0", mServer.RequestsOf("api_follow_load").Single()["list_type"]);
            // The follows come from the player's state on mServer: users 2001 and 2002. The ids
            // are sorted because the models' order is not relied on.
            Assert.Equal(new long[] { 2001, 2002 }, FollowUserModel.Find().Select(m => m.UserId).OrderBy(i => i));
            Assert.Equal(2, FriendInfoModel.Get(true).FollowCount);
            Assert.Equal(2, FriendInfoModel.Get(true).FollowerCount);

            // unfollow Ken from his row
            int tRow = PresentationWindowMenuFriendFollowListModel.Find().Single(m => m.UserId == 2002).Id;
            tFollow.FireEvent("FollowingEvent", tRow);
            // Get(2002, false) still returns a model after the unfollow: the row stays with
            // IsFollow false. FollowCount drops from 2 to 1, as the next assertions check.
            Assert.True(runUntil(() => !FollowUserModel.Get(2002, false).IsFollow));
            Assert.Equal("2002", mServer.RequestsOf("api_follow_remove").Single()["follow_user_id"]);
            Assert.Equal(1, FriendInfoModel.Get(true).FollowCount);

            // the recommended tab: follow Ren
            press("Window.Menu.Friend", "RecommendedTabPress");
            // The window is already open, so openRecommended's wait is repeated inline instead of
            // calling it, which would press the friend button again.
            Assert.True(runUntil(() => ViewEngine.GetInstance().IsPrepared("Window.Menu.Friend.Recommended") && PresentationWindowMenuFriendRecommendedListModel.Find().Any()));
            tRow = PresentationWindowMenuFriendRecommendedListModel.Find().Single(m => m.UserId == 2005).Id;
            ViewEngine.GetInstance().FindPreparedView("Window.Menu.Friend.Recommended").FireEvent("FollowEvent", tRow);
            // A successful follow creates a FollowUserModel for 2005, marks the recommended row as
            // followed and brings FollowCount back from 1 to 2.
            Assert.True(runUntil(() => FollowUserModel.Get(2005, false) != null));
            Assert.True(RecommendedUserModel.Get(2005, false).IsFollow);
            Assert.Equal(2, FriendInfoModel.Get(true).FollowCount);
            Assert.Equal("2005", mServer.RequestsOf("api_follow_add").Single()["follow_user_id"]);

            // BackPress closes the whole friend window and returns to the main menu it was opened
            // from.
            press("Window.Menu.Friend", "BackPress");
            Assert.True(shows("Menu.Main.Menu"));
        }

        [Fact]
        public void FollowerTabFollowsBackAndPagesThroughTheServer()
        {
            start();
            openFriend();
            press("Window.Menu.Friend", "FollowerTabPress");
            Assert.True(runUntil(() => ViewEngine.GetInstance().IsPrepared("Window.Menu.Friend.Follower") && PresentationWindowMenuFriendFollowerListModel.Find().Any()));
            LwfIntegration tFollower = ViewEngine.GetInstance().FindPreparedView("Window.Menu.Friend.Follower");
            // User 2001 appears both as a follow and as a follower, while 2003 only follows the
            // player.
            Assert.Equal(new long[] { 2001, 2003 }, PresentationWindowMenuFriendFollowerListModel.Find().Select(m => m.UserId).OrderBy(i => i));

            // Mio follows the player: following her back makes them mutual
            int tRow = PresentationWindowMenuFriendFollowerListModel.Find().Single(m => m.UserId == 2003).Id;
            // The follower row's FollowEvent sends the follow. Both the follower model and the new
            // follow model then carry IsMutual 1.
            tFollower.FireEvent("FollowEvent", tRow);
            Assert.True(runUntil(() => FollowUserModel.Get(2003, false) != null));
            Assert.Equal(1, FollowerUserModel.Get(2003, false).IsMutual);
            Assert.Equal(1, FollowUserModel.Get(2003, false).IsMutual);

            // the next page asks the server for the followers from the 21st; there is one page, so the view stays on it
            tFollower.FireEvent("NextPagePress", null);
            Assert.True(runUntil(() => mServer.RequestsOf("api_follow_load").Count == 2 && ViewEngine.GetInstance().IsPrepared("Window.Menu.Friend.Follower")));
            ServerRequest tLoad = mServer.RequestsOf("api_follow_load")[1];
            // Offset "20" is the index of the 21st follower, since a page holds 20 rows. With
            // fewer followers than that, CurrentPage stays 1.
            Assert.Equal("2", tLoad["list_type"]);
            Assert.Equal("20", tLoad["offset"]);
            Assert.Equal(1, PresentationWindowMenuFriendFollowerModel.Get(true).CurrentPage.DisplayNumber);
        }

        [Fact]
        public void InviteFromTheWindowClosesWithNoOneInvitedAndTheListGoesOn()
        {
            start();
            LwfIntegration tFollow = openFriend();
            // The request count before the invite, so the requests sent from here on can be
            // checked in isolation.
            int tRequests = mServer.Requests.Count;
            press("Window.Menu.Friend", "InvitePress");
            // Advances the player loop once before polling, then waits for the platform's invite
            // dialog to be recorded.
            PlayerLoop.Run(1);
            Assert.True(runUntil(() => Jalsato.InviteDialog.Shown.Count == 1));

            // the platform's dialog closed with no one: the follow tab answers again
            int tRow = PresentationWindowMenuFriendFollowListModel.Find().Single(m => m.UserId == 2002).Id;
            // The same unfollow as in the first test proves the window still answers after the
            // dialog closed.
            tFollow.FireEvent("FollowingEvent", tRow);
            Assert.True(runUntil(() => !FollowUserModel.Get(2002, false).IsFollow));
            // Only api_follow_remove may have been sent since the invite press (client logs are
            // ignored), so the invite itself sent nothing to the server.
            Assert.Equal(new[] { "api_follow_remove" }, mServer.Requests.Skip(tRequests).Select(r => r.Action).Where(a => a != "api_log_client"));
        }

        [Fact]
        public void InviteTheGameStartsWithClosesWithNoOneInvitedAndTheGardenGoesOn()
        {
            // The invite_notice flag in the player's state makes the invite open at start, in the
            // news' place. start(false) is needed because base.start expects the news.
            mServer.Player.State["invite_notice"] = true;
            start(false);

            // the invite takes the news' place: the garden starts again after it, at its top menu
            Assert.True(shows("Menu.Main.Top"));
            press("Menu.Main.Top", "MenuPress");
            Assert.True(shows("Menu.Main.Menu"));
            // No news request at all: the invite replaced the news instead of preceding it.
            Assert.Empty(mServer.RequestsOf("news"));
        }

        [Fact]
        public void FollowRefusedByTheServerLeavesTheFollowsAsTheyWere()
        {
            start();
            LwfIntegration tRecommended = openRecommended();
            int tRow = PresentationWindowMenuFriendRecommendedListModel.Find().Single(m => m.UserId == 2004).Id;
            // User 2004 is refused by the server here; the other tests show that this user ignores
            // the player.
            tRecommended.FireEvent("FollowEvent", tRow);

            // Unlike the maximum case below, the follow request does go out (count 1), and the
            // error popup follows its answer.
            Assert.True(runUntil(() => mServer.RequestsOf("api_follow_add").Count == 1 && ViewEngine.GetInstance().IsPrepared("Popup.Window")));
            // A refused follow leaves every model as it was: no follow model, the row not marked,
            // and FollowCount still 2.
            Assert.Null(FollowUserModel.Get(2004, false));
            Assert.False(RecommendedUserModel.Get(2004, false).IsFollow);
            Assert.Equal(2, FriendInfoModel.Get(true).FollowCount);
        }

        [Fact]
        public void NoFollowIsSentOnceTheFollowsReachTheMaximum()
        {
            // friend_max 2 equals the two follows the player already has (2001 and 2002), so the
            // third follow is over the limit.
            mServer.Player.State["user"]["friend_max"] = 2;
            start();
            LwfIntegration tRecommended = openRecommended();
            int tRow = PresentationWindowMenuFriendRecommendedListModel.Find().Single(m => m.UserId == 2005).Id;
            tRecommended.FireEvent("FollowEvent", tRow);

            // The client stops the follow itself: a popup opens and no api_follow_add reaches
            // mServer.
            Assert.True(runUntil(() => ViewEngine.GetInstance().IsPrepared("Popup.Window")));
            Assert.Empty(mServer.RequestsOf("api_follow_add"));
            Assert.Null(FollowUserModel.Get(2005, false));
        }

        [Fact]
        public void FollowTabPagesToItsLastPageAndBack()
        {
            // the player follows 23: 20 a page
            for (int i = 1; i <= 21; i++)
            {
                // Users 2101 to 2121 (2100 + i for i from 1 to 21), all followed by the player.
                // Together with 2001 and 2002 the player follows 23, so there are 2 pages: 20
                // rows, then 3.
                mServer.Neighbors.Add(new JObject { { "user_id", 2100 + i }, { "nickname", "Follow" + i }, { "level", 1 }, { "leader_animal", null },
                    { "followed", true }, { "follows_player", false }, { "ignores_player", false } });
            }
            start();
            openFriend();
            PresentationWindowMenuFriendFollowModel tPage = PresentationWindowMenuFriendFollowModel.Get(true);
            // Count is the row count of the first page: 20 of the 23 follows.
            Assert.Equal(20, PresentationWindowMenuFriendFollowListModel.Count);
            Assert.Equal(2, tPage.TotalPage.DisplayNumber);
            // On the first page, previous is disabled and next is enabled, because TotalPage is 2.
            Assert.Equal("DISABLED", tPage.PrevButton);
            Assert.Equal("ENABLED", tPage.NextButton);

            // the last page asks for the follows from the 21st: three, and no next page
            ViewEngine.GetInstance().FindPreparedView("Window.Menu.Friend.Follow").FireEvent("NextPagePress", null);
            Assert.True(runUntil(() => ViewEngine.GetInstance().IsPrepared("Window.Menu.Friend.Follow")
                && PresentationWindowMenuFriendFollowModel.Get(true).CurrentPage.DisplayNumber == 2));
            // Load [0] was made at opening; [1] is this page press, with list_type "1" and offset
            // "20", the 21st follow.
            ServerRequest tLoad = mServer.RequestsOf("api_follow_load")[1];
            Assert.Equal("1", tLoad["list_type"]);
            Assert.Equal("20", tLoad["offset"]);
            // The last page holds 2119 to 2121. The first page therefore held 2001, 2002 and 2101
            // to 2118 (2 + 18 = 20), in the order the server lists them.
            Assert.Equal(new long[] { 2119, 2120, 2121 }, ids(PresentationWindowMenuFriendFollowListModel.Find(), m => m.UserId));
            tPage = PresentationWindowMenuFriendFollowModel.Get(true);
            Assert.Equal("ENABLED", tPage.PrevButton);
            // On the last page, next is disabled and previous is enabled.
            Assert.Equal("DISABLED", tPage.NextButton);

            // back to the first page, which has no previous one
            ViewEngine.GetInstance().FindPreparedView("Window.Menu.Friend.Follow").FireEvent("PrevPagePress", null);
            Assert.True(runUntil(() => ViewEngine.GetInstance().IsPrepared("Window.Menu.Friend.Follow")
                && PresentationWindowMenuFriendFollowModel.Get(true).CurrentPage.DisplayNumber == 1));
            // Going back asks the server again, with offset "0", instead of reusing the first
            // page's rows.
            Assert.Equal("0", mServer.RequestsOf("api_follow_load")[2]["offset"]);
            Assert.Equal(20, PresentationWindowMenuFriendFollowListModel.Count);
            // User 2002 back in the list shows that this is the first page again, not a second
            // copy of page 2.
            Assert.Contains(2002, PresentationWindowMenuFriendFollowListModel.Find().Select(m => m.UserId));
            Assert.Equal("DISABLED", PresentationWindowMenuFriendFollowModel.Get(true).PrevButton);
        }

        [Fact]
        public void NoVisitToAPlayerWhoIgnoresThePlayer()
        {
            start();
            LwfIntegration tRecommended = openRecommended();
            int tRow = PresentationWindowMenuFriendRecommendedListModel.Find().Single(m => m.UserId == 2004).Id;
            // The recommended row's VisitEvent starts a visit to user 2004.
            tRecommended.FireEvent("VisitEvent", tRow);

            // A visit first sends api_ignorecheck naming its target; the island is loaded only if
            // the check lets the visit go on.
            Assert.True(answered("api_ignorecheck"));
            Assert.True(runUntil(() => ViewEngine.GetInstance().IsPrepared("Popup.Window")));
            Assert.Equal("2004", mServer.RequestsOf("api_ignorecheck").Single()["target_user_id"]);
            // The second argument bounds the wait, so runUntil returning false asserts that the
            // neighbour's garden never opened within it.
            Assert.False(runUntil(() => Game.Current.IsNeighborGarden, 1));
            // No island load at all: the refused check stopped the visit before any load was sent.
            Assert.Empty(mServer.RequestsOf("api_island_load"));
        }

        [Fact]
        public void VisitFromTheFollowTabGoesToThatGardenAndHomeToTheMenu()
        {
            start();
            // A snapshot of the player's garden taken before leaving, compared after coming home.
            string tMine = garden();
            LwfIntegration tFollow = openFriend();
            tFollow.FireEvent("VisitEvent", PresentationWindowMenuFriendFollowListModel.Find().Single(m => m.UserId == 2002).Id);
            // arrive plays the neighbour transition's movie ends and waits for user 2002's garden
            // to load.
            arrive(2002);
            Assert.Equal("2002", mServer.RequestsOf("api_ignorecheck").Single()["target_user_id"]);
            Assert.Equal("2002", mServer.RequestsOf("api_island_load").Single()["visited_user_id"]);
            // The load's type is the follow tab's number
            // (PresentationWindowMenuFriendModule.Tab.Follow), so the server is told which tab the
            // visit came from.
            Assert.Equal(((int)PresentationWindowMenuFriendModule.Tab.Follow).ToString(), mServer.RequestsOf("api_island_load").Single()["type"]);

            press("Menu.Main.Neighbor", "MinePress");
            // A visit started from the friend window returns home to the main menu, unlike a visit
            // from the ticker, which returns to the top menu.
            transit(() => ViewEngine.GetInstance().CurrentMainView == "Menu.Main.Menu");
            // Coming home restores the player's plants, animals, decorations, visiting animal and
            // islands exactly.
            Assert.Equal(tMine, garden());
        }

        [Fact]
        public void NeighbourButtonOfTheWindowVisitsARecommendedGarden()
        {
            start();
            openFriend();
            // NeighborPress visits a recommended garden: the request is api_recommend_island_load,
            // with no api_island_load, and it lands on user 2005, whom the player does not follow.
            press("Window.Menu.Friend", "NeighborPress");
            arrive(2005);
            Assert.Single(mServer.RequestsOf("api_recommend_island_load"));
            Assert.Empty(mServer.RequestsOf("api_island_load"));
            Assert.False(NeighborUserModel.Get(true).IsFollow);
            // The models now hold the neighbour's garden: only user 2005's decoration 200501.
            Assert.Equal(new long[] { 200501 }, ids(UserDecorationModel.Find(), m => m.Id));

            // the next of the recommended gardens is recommended again
            press("Menu.Main.Neighbor", "NeighborNextPress");
            // The next recommended garden is loaded again through api_recommend_island_load. In
            // this scene that garden is again user 2005's.
            transit(() => mServer.RequestsOf("api_recommend_island_load").Count == 2 && NeighborUserModel.Get(true).UserId == 2005);
            // Exactly one api_ignorecheck is sent across both recommended visits, and its target
            // is "0" rather than a user id. As NoFollowOfANeighbourWhoIgnoresThePlayer shows, the
            // first recommended arrival sends no check.
            Assert.Equal("0", mServer.RequestsOf("api_ignorecheck").Single()["target_user_id"]);
        }

        // ---- the invite banners (job 38) ----

        /// <summary>The server offers its notice banner of pType (NoticeBannerModel.TypeCategory) with the popups that show it.</summary>
        private void offerBanner(NoticeBannerModel.TypeCategory pType)
        {
            // Replaces the player's notice_banner list with a single entry of type pType. The
            // client asks for the banner with a notice_banner request whose route is that type's
            // number.
            mServer.Player.State["notice_banner"] = new JArray(new JObject { { "notice_type", (int)pType } });
        }

        /// <summary>The banner's page shows; the player presses its invite: the platform's dialog opens and closes with no one
        /// invited. The count of the server's requests before the press is given back.</summary>
        private int inviteFromTheBanner(NoticeBannerModel.TypeCategory pType)
        {
            // Waits until the banner of pType has been requested and no communication is still
            // running, so the request count taken next holds nothing in flight.
            Assert.True(runUntil(() => mServer.RequestsOf("notice_banner").Any(r => r["route"] == ((int)pType).ToString()) && !CommunicationEngine.GetInstance().IsBusy()));
            int tRequests = mServer.Requests.Count;
            // Simulates the banner page sending a ChangeState of type invite, the press of its
            // invite button.
            pageSends("system.ChangeState", "{\"type\":\"invite\",\"id\":0}");
            Assert.True(runUntil(() => Jalsato.InviteDialog.Shown.Count == 1));
            // The shown invite's text contains the player's friend code.
            Assert.Contains(EdenUserModel.Get().Friendcode, Jalsato.InviteDialog.Shown[0]);
            return tRequests;
        }

        private string[] sentSince(int pRequests)
        {
            // The actions sent after the first pRequests requests, leaving out client logs and
            // api_check. For example, a list holding only ["api_log_client", "news"] after
            // pRequests gives ["news"].
            return mServer.Requests.Skip(pRequests).Select(r => r.Action).Where(a => a != "api_log_client" && a != "api_check").ToArray();
        }

        [Fact]
        public void InviteFromThePlantMaxBannerOfTheShopEndsTheListWithNoPlantPut()
        {
            // a plant just planted fills the island's pots
            mServer.Player.State["user_island"][0]["plant_max"] = 1;
            // Plant id 2 at 7,5, planted now (ptime in the server's time format) and at step 0.
            mServer.Player.State["user_island"][0]["object_list"]["plant"].Value<JArray>().Add(new JObject {
                { "id", 2 }, { "island_master_id", 1 }, { "x", 7 }, { "y", 5 }, { "plant_master_id", 2 }, { "bonus_exp", 0 }, { "bonus_lp", 0 },
                { "ptime", DateTime.Now.ToString(GameServer.TIME_FORMAT) }, { "reduction", 0 }, { "step", 0 } });
            offerBanner(NoticeBannerModel.TypeCategory.ExpandPlant);
            start();
            press("Menu.Main.Top", "MenuPress");
            press("Menu.Main.Menu", "ShopPress");
            // The fifth argument picks the row: the first plant in the shop, whose placement is
            // then confirmed with OkPress.
            press("Menu.Main.Shop.Plant", "HitEvent", null, 0);
            press("Map.Confirm.Normal", "OkPress");

            // Confirming the placement opens the ExpandPlant banner instead of putting the plant.
            int tRequests = inviteFromTheBanner(NoticeBannerModel.TypeCategory.ExpandPlant);
            Assert.True(shows("Menu.Main.Top"));
            // After the invite, the placement's confirm view is gone and the top menu is shown.
            Assert.False(ViewEngine.GetInstance().IsPrepared("Map.Confirm.Normal"));
            // Nothing was sent after the invite, no api_plant_put was ever sent, and the plants
            // are still the same two.
            Assert.Empty(sentSince(tRequests));
            Assert.Empty(mServer.RequestsOf("api_plant_put"));
            Assert.Equal(2, UserPlantModel.Find().Count());
        }

        [Fact]
        public void InviteFromTheBannerOfAFullItemBoxGoesBackToTheDecorationUnexpanded()
        {
            // the item box holds 3 plants and 1 decoration: full at 4
            mServer.Player.State["user"]["stored_max"] = 4;
            offerBanner(NoticeBannerModel.TypeCategory.ExpandStored);
            start();
            tap(3, 2); // the fountain, beside the animal icon over the plant at 5,5
            press("Menu.Main.Decoration", "PutawayPress");

            // The put-away opens the ExpandStored banner instead of storing the fountain.
            int tRequests = inviteFromTheBanner(NoticeBannerModel.TypeCategory.ExpandStored);
            Assert.True(runUntil(() => !ViewEngine.GetInstance().IsPrepared("Popup.Window")));
            Assert.Empty(sentSince(tRequests));

            // the decoration's menu answers again: its put-away offers the expansion anew
            press("Menu.Main.Decoration", "PutawayPress");
            // A second put-away asks for the banner again (notice_banner count 2): the box was not
            // expanded by the invite.
            Assert.True(runUntil(() => mServer.RequestsOf("notice_banner").Count == 2));
            // The fountain was never stored: no api_decoration_stored, StoredMax still 4, and
            // decoration 1 still in the garden.
            Assert.Empty(mServer.RequestsOf("api_decoration_stored"));
            Assert.Equal(4, EdenUserModel.Get().StoredMax);
            Assert.NotNull(UserDecorationModel.Get(1, false));
        }

        [Fact]
        public void InviteFromTheBannerOfAMinigameGivenUpGoesBackToTheGarden()
        {
            // the app starts with a harvest play of the full team and Hana's help whose time was up, short of its score
            mServer.Player.State["minigame"] = new JObject { { "minigame_instance_id", "left-open" }, { "minigame_master_id", 1 }, { "time_left", 0 },
                { "score", 100 }, { "continue_count", 0 }, { "state", 2 }, { "help_info", new JObject { { "user_id", 2001 }, { "level", 4 },
                { "nickname", "Hana" }, { "animal_master_id", 1 }, { "step", 2 }, { "charm_master_id", 0 }, { "can_follow", 0 } } } };
            addAnimals();
            // Deck slots 1 to 5 are given ids 1 to 5, so the team is full.
            for (int i = 1; i <= 5; i++)
            {
                mServer.Player.State["user_deck"]["slot" + i] = i;
            }
            offerBanner(NoticeBannerModel.TypeCategory.MinigameEnd);
            // start(false), because the game opens with the left-open minigame instead of the
            // news. Its prompt is answered with OkPress.
            start(false);
            answer("OkPress");
            press("Common.Transition", "CloseEnd");
            Assert.True(runUntil(() => PresentationCommonTransitionModel.Get().Mc == "OPEN"));
            press("Common.Transition", "OpenEnd");
            // The time-up cues of the harvest's ui and sign movies lead to the judging of the
            // result.
            harvestCue("ui", "_root", "TIME_UP", "TimeUpEnd");
            harvestCue("sign", "Mc", "TIME_UP", "JudgeResult");

            // given up
            press("Popup.Effect.Minigame.Result", "NoPress", () => mServer.RequestsOf("api_minigame_end").Any() && MinigameModel.Get().State == 2);
            answer("OkPress");
            int tRequests = inviteFromTheBanner(NoticeBannerModel.TypeCategory.MinigameEnd);
            // The last api_minigame_end carries force_end "1", the marker of a play ended by
            // giving up.
            Assert.Equal("1", mServer.RequestsOf("api_minigame_end").Last()["force_end"]);

            // the dialog closed with no one: the puzzle ends into the garden, with the news the start left for later
            transit(() => PresentationCommonTransitionModel.Get().Mc == "OPEN");
            // The news left out at start opens now, when the garden comes back; closing it shows
            // the top menu.
            press("Common.Announce", "ClosePress", () => mServer.RequestsOf("news").Any());
            Assert.True(shows("Menu.Main.Top"));
            // Besides client logs and checks, the only request after the invite is the news.
            Assert.Equal(new[] { "news" }, sentSince(tRequests));
            // PlayerLoop.Errors being empty means the whole flow ran without a logged error.
            Assert.Empty(PlayerLoop.Errors);
        }

        // ---- the neighbour's garden (job 35, 36) ----

        private static long[] ids<T>(IEnumerable<T> pModels, Func<T, long> pId)
        {
            // Sorted ids, so that comparisons do not depend on the order in which the models are
            // found.
            return pModels.Select(pId).OrderBy(i => i).ToArray();
        }

        /// <summary>The player's garden as the models hold it: its plants, animals, decorations and the visiting animal.</summary>
        private static string garden()
        {
            // Joins sorted ids per kind into one string: plants|animals|decorations|visiting
            // animals' user ids|islandMasterId:plantMax pairs. For example, plants with ids 2 and
            // 1 give "1;2". The island part keeps Find's order, unsorted.
            return string.Join(";", ids(UserPlantModel.Find(), m => m.Id)) + "|" + string.Join(";", ids(UserAnimalModel.Find(), m => m.Id))
                + "|" + string.Join(";", ids(UserDecorationModel.Find(), m => m.Id)) + "|" + string.Join(";", ids(UserFriendAnimalModel.Find(), m => m.UserId))
                + "|" + string.Join(";", UserIslandModel.Find().Select(m => m.IslandMasterId + ":" + m.PlantMax));
        }

        /// <summary>The neighbour's garden opens: the box closes (its movie's end), the island loads, the box fades out and opens.</summary>
        private void arrive(long pUserId)
        {
            // The order matters: CloseEnd lets the load start, the neighbour model must hold
            // pUserId before FadeOutEnd, and OpenEnd comes only once the neighbour menu shows.
            press("Window.Neighbor.Transition", "CloseEnd");
            Assert.True(runUntil(() => NeighborUserModel.Get(true).UserId == pUserId));
            press("Window.Neighbor.Transition", "FadeOutEnd");
            Assert.True(shows("Menu.Main.Neighbor"));
            press("Window.Neighbor.Transition", "OpenEnd");
        }

        /// <summary>The common transition between two gardens: it closes (its movie's end), the garden changes and it opens.</summary>
        private static void transit(Func<bool> pChanged)
        {
            press("Common.Transition", "CloseEnd");
            // pChanged is the sign that the new garden has loaded. OpenEnd is pressed only after
            // it holds, and the transition view must then be gone.
            Assert.True(runUntil(pChanged));
            press("Common.Transition", "OpenEnd");
            Assert.True(runUntil(() => !ViewEngine.GetInstance().IsPrepared("Common.Transition")));
        }

        private void visitFromTheTicker()
        {
            // Starts with the news closed and visits user 2001 from the top menu's ticker, which
            // is the starting point for the neighbour tests.
            start();
            press("Menu.Sub.Ticker.Neighbor", "TickerPress");
            arrive(2001);
        }

        [Fact]
        public void VisitFromTheTickerGoesOnToTheNextNeighbourAndBackHomeWhole()
        {
            start();
            string tMine = garden();
            press("Menu.Sub.Ticker.Neighbor", "TickerPress");
            arrive(2001);
            Assert.Equal("2001", mServer.RequestsOf("api_ignorecheck").Single()["target_user_id"]);
            ServerRequest tLoad = mServer.RequestsOf("api_island_load").Single();
            Assert.Equal("2001", tLoad["visited_user_id"]);
            // A ticker visit is loaded with the type NEIGHBOR_ROUNDSTATE_FROM_ANIMAL.
            Assert.Equal(EdenConstants.NEIGHBOR_ROUNDSTATE_FROM_ANIMAL.ToString(), tLoad["type"]);
            Assert.Equal("Hana", NeighborUserModel.Get(true).Nickname);
            Assert.True(NeighborUserModel.Get(true).IsFollow);
            // While visiting, UserPlantModel holds the neighbour's plants (200101), not the
            // player's. garden() is therefore only meaningful at home.
            Assert.Equal(new long[] { 200101 }, ids(UserPlantModel.Find(), m => m.Id));
            Assert.True(Game.Current.IsNeighborGarden);

            // the next neighbour of the round is Ken
            press("Menu.Main.Neighbor", "NeighborNextPress");
            // NeighborNextPress goes on to user 2002; the second check and load are [1] in each
            // list.
            transit(() => NeighborUserModel.Get(true).UserId == 2002);
            Assert.Equal("2002", mServer.RequestsOf("api_ignorecheck")[1]["target_user_id"]);
            Assert.Equal("2002", mServer.RequestsOf("api_island_load")[1]["visited_user_id"]);
            // User 2002's garden has no plants and one decoration, 200201; the previous
            // neighbour's plant is gone.
            Assert.Empty(UserPlantModel.Find());
            Assert.Equal(new long[] { 200201 }, ids(UserDecorationModel.Find(), m => m.Id));

            // home: the player's own garden comes back from the temp models as it was
            press("Menu.Main.Neighbor", "MinePress");
            // Home from a ticker visit lands on the top menu.
            transit(() => ViewEngine.GetInstance().CurrentMainView == "Menu.Main.Top");
            Assert.Equal(tMine, garden());
            // Home clears the neighbour model, and the game leaves neighbour mode.
            Assert.Null(NeighborUserModel.Get(false));
            Assert.False(Game.Current.IsNeighborGarden);
        }

        [Fact]
        public void TapOnTheVisitingAnimalVisitsItsOwnerAndEscapeAsksBeforeGoingHome()
        {
            start();
            string tMine = garden();
            // The visiting animal placed by the constructor; its From tile is where it is tapped.
            AnimalMoveModel tAnimal = AnimalMoveModel.Find().Single(m => m.Id == EdenConstants.FRIEND_MODEL_INSTANCEID);
            // Tapping it visits its owner, user 2001.
            tap(tAnimal.From.x, tAnimal.From.y);
            arrive(2001);
            Assert.Equal("2001", mServer.RequestsOf("api_island_load").Single()["visited_user_id"]);

            // EscapePress asks before going home; OkPress confirms it.
            press("Menu.Main.Neighbor", "EscapePress");
            answer("OkPress");
            transit(() => ViewEngine.GetInstance().CurrentMainView == "Menu.Main.Top");
            Assert.Equal(tMine, garden());
        }

        [Fact]
        public void FollowButtonsOfTheNeighbourUnfollowAndFollowAgain()
        {
            visitFromTheTicker();
            // CancelFollowPress sends the unfollow of user 2001. OkPress then closes the popup
            // that follows.
            press("Menu.Main.Neighbor", "CancelFollowPress");
            Assert.True(answered("api_follow_remove"));
            Assert.Equal("2001", mServer.RequestsOf("api_follow_remove")[0]["follow_user_id"]);
            Assert.True(runUntil(() => !NeighborUserModel.Get(true).IsFollow));
            answer("OkPress");

            // FollowPress follows user 2001 again: the neighbour model and a FollowUserModel for
            // 2001 come back.
            press("Menu.Main.Neighbor", "FollowPress");
            Assert.True(answered("api_follow_add"));
            Assert.Equal("2001", mServer.RequestsOf("api_follow_add")[0]["follow_user_id"]);
            Assert.True(runUntil(() => NeighborUserModel.Get(true).IsFollow));
            Assert.NotNull(FollowUserModel.Get(2001, false));
        }

        [Fact]
        public void NoFollowOfANeighbourWhoIgnoresThePlayer()
        {
            start();
            openFriend();
            press("Window.Menu.Friend", "NeighborPress");
            arrive(2005);
            // The flag is set only after the arrival, so the recommended visit itself is not
            // stopped and only the follow meets it.
            mServer.Neighbors.Single(n => (long)n["user_id"] == 2005)["ignores_player"] = true;
            press("Menu.Main.Neighbor", "FollowPress");

            // The follow sends its api_ignorecheck first; this is the only check of the test, so
            // the arrival sent none.
            Assert.True(answered("api_ignorecheck"));
            Assert.True(runUntil(() => ViewEngine.GetInstance().IsPrepared("Popup.Window")));
            Assert.Equal("2005", mServer.RequestsOf("api_ignorecheck").Single()["target_user_id"]);
            // The bounded wait returning false asserts that no api_follow_add followed the refused
            // check.
            Assert.False(runUntil(() => mServer.RequestsOf("api_follow_add").Any(), 1));
            Assert.False(NeighborUserModel.Get(true).IsFollow);
            Assert.Null(FollowUserModel.Get(2005, false));
        }

        [Fact]
        public void NeighboursIslandListHoldsHerIslandsOnlyAndShowsTheOtherWithoutAMove()
        {
            // Ken has a second island with a decoration
            JToken tKen = mServer.Neighbors.Single(n => (long)n["user_id"] == 2002);
            // DeepClone, so that changing the second island leaves user 2002's first island
            // untouched.
            JToken tSecond = tKen["user_island"][0].DeepClone();
            tSecond["island_master_id"] = 2;
            // The second island holds decoration 200202 at 4,4, so the island switch can be seen
            // in PresentationDecorationModel.
            tSecond["object_list"]["decoration"] = new JArray(new JObject { { "id", 200202 }, { "island_master_id", 2 }, { "x", 4 }, { "y", 4 },
                { "decoration_master_id", 2 }, { "direction", 0 } });
            ((JArray)tKen["user_island"]).Add(tSecond);
            start();
            string tMine = garden();
            press("Menu.Sub.Ticker.Neighbor", "TickerPress");
            arrive(2001);

            // Hana has island 1 only: her list holds it alone
            press("Menu.Main.Neighbor", "IslandPress");
            Assert.True(runUntil(() => ViewEngine.GetInstance().IsPrepared("Window.Menu.Island") && PresentationWindowMenuIslandListModel.Find().Any()));
            // The visited neighbour's island list holds only that neighbour's islands: user 2001
            // has island 1 alone.
            Assert.Equal(new long[] { 1 }, ids(PresentationWindowMenuIslandListModel.Find(), m => m.IslandMasterId));
            press("Window.Menu.Island", "BackPress");
            Assert.True(shows("Menu.Main.Neighbor"));

            // Ken's second island shows; the player moves nowhere
            press("Menu.Main.Neighbor", "NeighborNextPress");
            transit(() => NeighborUserModel.Get(true).UserId == 2002);
            press("Menu.Main.Neighbor", "IslandPress");
            Assert.True(runUntil(() => ViewEngine.GetInstance().IsPrepared("Window.Menu.Island") && PresentationWindowMenuIslandListModel.Find().Count() == 2));
            // The fifth argument 1 picks the second row, island 2.
            press("Window.Menu.Island", "HitEvent", null, 1);
            // The switch completes when the neighbour model's active island is 2.
            transit(() => NeighborUserModel.Get(true).ActiveIslandId == 2);
            Assert.True(shows("Menu.Main.Neighbor"));
            Assert.NotNull(PresentationDecorationModel.Get(200202, false));
            // Only the shown island's decoration is presented: 200202 is there and 200201 is gone.
            Assert.Null(PresentationDecorationModel.Get(200201, false));
            // Viewing a neighbour's island sends no api_island_move.
            Assert.Empty(mServer.RequestsOf("api_island_move"));

            press("Menu.Main.Neighbor", "MinePress");
            transit(() => ViewEngine.GetInstance().CurrentMainView == "Menu.Main.Top");
            Assert.Equal(tMine, garden());
            // The player's own active island is still 1 after going home.
            Assert.Equal(1, EdenUserModel.Get().ActiveIslandId);
        }

        [Fact]
        public void RankingPageVisitsTheNeighbourChosenThere()
        {
            visitFromTheTicker();
            press("Menu.Main.Neighbor", "RankingPress");
            Assert.True(runUntil(() => ViewEngine.GetInstance().IsPrepared("Common.Information")));
            // Simulates the ranking page asking to visit user 2003; it leads to a second check and
            // load, [1] in each list.
            pageSends("system.Visit", "{\"userId\":\"2003\",\"eventId\":\"0\"}");

            transit(() => NeighborUserModel.Get(true).UserId == 2003);
            Assert.Equal("2003", mServer.RequestsOf("api_ignorecheck")[1]["target_user_id"]);
            Assert.Equal("2003", mServer.RequestsOf("api_island_load")[1]["visited_user_id"]);
            // The visit closes the ranking page, and the neighbour menu stays the main view.
            Assert.False(ViewEngine.GetInstance().IsPrepared("Common.Information"));
            Assert.Equal("Menu.Main.Neighbor", ViewEngine.GetInstance().CurrentMainView);
        }

        [Fact]
        public void NoNextNeighbourWhoIgnoresThePlayer()
        {
            visitFromTheTicker();
            // The flag is set after arriving at user 2001, so only the next visit, to user 2002,
            // meets it.
            mServer.Neighbors.Single(n => (long)n["user_id"] == 2002)["ignores_player"] = true;
            press("Menu.Main.Neighbor", "NeighborNextPress");

            // Waits for the second api_ignorecheck, sent by the next press.
            Assert.True(answered("api_ignorecheck", 2));
            Assert.True(runUntil(() => ViewEngine.GetInstance().IsPrepared("Popup.Window")));
            Assert.Equal("2002", mServer.RequestsOf("api_ignorecheck")[1]["target_user_id"]);
            // The single island load is the first visit's: the refused check stops the load, and
            // user 2001's garden stays.
            Assert.Single(mServer.RequestsOf("api_island_load"));
            Assert.Equal(2001, NeighborUserModel.Get(true).UserId);
        }

        [Fact]
        public void NeighboursBoxOpensOnceIntoThePresentBox()
        {
            visitFromTheTicker();
            // User 2001's garden holds one box; tapping its tile opens the box effect.
            RandomBoxNeighborModel tBox = RandomBoxNeighborModel.Find().Single();
            tap(tBox.X, tBox.Y);

            // The effect's Done sends the box open for user 2001 with from_animal "0".
            press("Popup.Effect.Box.Neighbor", "Done");
            ServerRequest tOpen = mServer.RequestsOf("api_neighbor_box_open").Single();
            Assert.Equal("2001", tOpen["neighbor_user_id"]);
            Assert.Equal("0", tOpen["from_animal"]);
            // mServer's player state then holds exactly one present, and the client's
            // UserPresentModel carries its item type and value.
            JToken tPresent = mServer.Player.State["user_present"].Single();
            UserPresentModel tReceived = UserPresentModel.Get(tPresent.Value<int>("id"), false);
            Assert.Equal(tPresent.Value<int>("item_type"), tReceived.ItemType);
            Assert.Equal(tPresent.Value<int>("item_value"), tReceived.ItemValue);
            // The opened box is gone from the models, and its effect closes.
            Assert.Empty(RandomBoxNeighborModel.Find());
            Assert.True(runUntil(() => !ViewEngine.GetInstance().IsPrepared("Popup.Effect.Box.Neighbor")));
        }

        [Fact]
        public void BoxTheServerRefusesGivesNothingAndItsErrorRestartsTheGame()
        {
            visitFromTheTicker();
            // SetError makes mServer answer api_neighbor_box_open with CODE_NO_BOX.
            mServer.SetError("api_neighbor_box_open", GameServer.CODE_NO_BOX);
            RandomBoxNeighborModel tBox = RandomBoxNeighborModel.Find().Single();
            tap(tBox.X, tBox.Y);

            Assert.True(answered("api_neighbor_box_open"));
            // The error is shown in a popup by ErrorEngine instead of the box effect.
            Assert.True(runUntil(() => ErrorEngine.IsBusy && ViewEngine.GetInstance().IsPrepared("Popup.Window")));
            Assert.False(ViewEngine.GetInstance().IsPrepared("Popup.Effect.Box.Neighbor"));
            // Nothing is given on either side: no present model and no present in the server's
            // state.
            Assert.Empty(UserPresentModel.Find());
            Assert.Empty(mServer.Player.State["user_present"]);

            // the error's OK starts the game again from its title
            answer("OkPress");
            // The error's OK ends with the download view prepared and ErrorEngine no longer busy,
            // so the game has restarted from its title.
            Assert.True(runUntil(() => !ErrorEngine.IsBusy && ViewEngine.GetInstance().IsPrepared("Common.Download")));
        }

        [Fact]
        public void NeighboursMagicberryTappedOnHerIslandIsPickedUpAndGoneAtTheNextVisit()
        {
            visitFromTheTicker();
            // The gem count before the pickup, read from the client's status.
            int tGems = UserStatusModel.Get(true).Gem;
            Assert.Single(GemNeighborModel.Find());
            Assert.True(runUntil(() => GameObject.Find("GemNeighbor_1") != null && GameObject.Find("GemNeighbor_1").GetComponent<LwfBase>().HasCollider()));
            // her plant at 4,6 stands in front of its tile: the player taps the magicberry in the middle of its art's box
            LwfBase tGem = GameObject.Find("GemNeighbor_1").GetComponent<LwfBase>();
            // The tap is given as a world position: the object's position plus its collider's
            // center.
            tap(tGem.transform.position + tGem.Collider().center);

            // The effect's Done sends api_neighbor_incentive_pickup for user 2001.
            press("Popup.Effect.Gem.Neighbor", "Done");
            Assert.Equal("2001", mServer.RequestsOf("api_neighbor_incentive_pickup").Single()["neighbor_user_id"]);
            // The pickup adds 1 gem to both the client and the server's state, and the effect
            // shows the 1 gained.
            Assert.Equal(tGems + 1, UserStatusModel.Get(true).Gem);
            Assert.Equal(tGems + 1, mServer.Player.State.Value<int>("gem"));
            Assert.Equal(1, PresentationPopupEffectGemNeighborModel.Get(true).Gem.DisplayNumber);
            Assert.Empty(GemNeighborModel.Find());
            // The magicberry's model and its game object are both gone once the effect closes.
            Assert.True(runUntil(() => !ViewEngine.GetInstance().IsPrepared("Popup.Effect.Gem.Neighbor") && GameObject.Find("GemNeighbor_1") == null));

            // home and to her garden again: she has no magicberry left for the player
            press("Menu.Main.Neighbor", "MinePress");
            transit(() => ViewEngine.GetInstance().CurrentMainView == "Menu.Main.Top");
            press("Menu.Sub.Ticker.Neighbor", "TickerPress");
            arrive(2001);
            // The second island load is this second visit; it brings no magicberry back.
            Assert.Equal(2, mServer.RequestsOf("api_island_load").Count);
            Assert.Empty(GemNeighborModel.Find());
            Assert.Null(GameObject.Find("GemNeighbor_1"));
        }

        // ---- shares (job 39) ----

        [Fact]
        public void ShareOfANewAnimalOffersTheSnsAppsInstallAndSendsNothing()
        {
            // Marking the first animal with is_first_animal makes the share window open at start,
            // so start(false) is used.
            mServer.Player.State["user_island"][0]["object_list"]["animal"][0]["is_first_animal"] = true;
            start(false);
            // The first app is not installed: its press asks to install it, and the OK opens the
            // app's store page.
            press("Window.Message.Share", "TwitterPress");
            answer("OkPress");
            Assert.True(runUntil(() => PlayerLoop.OpenedUrls.Contains("market://details?id=com.twitter.android")));
            // The second app's press, once the first popup is gone, asks to install as well;
            // CancelPress declines, so no store page opens.
            press("Window.Message.Share", "FbPress", () => !ViewEngine.GetInstance().IsPrepared("Popup.Window"));
            answer("CancelPress");
            press("Window.Message.Share", "ClosePress", () => !ViewEngine.GetInstance().IsPrepared("Popup.Window"));

            Assert.True(runUntil(() => !ViewEngine.GetInstance().IsPrepared("Window.Message.Share")));
            Assert.DoesNotContain("market://details?id=com.facebook.katana", PlayerLoop.OpenedUrls);
            // None of these presses sends a share or gives a present; closing returns to the top
            // menu.
            Assert.Empty(mServer.RequestsOf("api_share_animal"));
            Assert.Empty(UserPresentModel.Find());
            Assert.Equal("Menu.Main.Top", ViewEngine.GetInstance().CurrentMainView);
        }

        [Fact]
        public void ShareThroughADisabledAppAsksToEnableItAndSendsNothing()
        {
            mServer.Player.State["user_island"][0]["object_list"]["animal"][0]["is_first_animal"] = true;
            // The app is both installed and disabled, so its press asks for it to be enabled
            // instead of sharing.
            NativeMisc.InstalledApps.Add("com.twitter.android");
            NativeMisc.DisabledApps.Add("com.twitter.android");
            start(false);
            press("Window.Message.Share", "TwitterPress");
            answer("OkPress");

            // no frame, no store: the share window waits again
            press("Window.Message.Share", "ClosePress", () => !ViewEngine.GetInstance().IsPrepared("Popup.Window"));
            Assert.True(runUntil(() => !ViewEngine.GetInstance().IsPrepared("Window.Message.Share")));
            // After the OK, no share frame and no URL are opened, and nothing is sent.
            Assert.False(ViewEngine.GetInstance().IsPrepared("Window.Share.Frame"));
            Assert.Empty(PlayerLoop.OpenedUrls);
            Assert.Empty(mServer.RequestsOf("api_share_animal"));
            Assert.Equal("Menu.Main.Top", ViewEngine.GetInstance().CurrentMainView);
        }

        [Fact]
        public void ShareThroughTheInstalledAppGivesItsIncentiveThoughThePostIsNotShared()
        {
            mServer.Player.State["user_island"][0]["object_list"]["animal"][0]["is_first_animal"] = true;
            // share_incentive gives 3 for an animal share; the present's item_value is asserted to
            // be this 3.
            mServer.Player.State["share_incentive"] = new JObject { { "animal", 3 } };
            // With the app installed and enabled, the press captures the share frame.
            NativeMisc.InstalledApps.Add("com.twitter.android");
            start(false);
            press("Window.Message.Share", "TwitterPress");

            // the frame is captured and the player confirms: the incentive is asked for before the post
            Assert.True(runUntil(() => ViewEngine.GetInstance().IsPrepared("Window.Share.Frame")));
            answer("OkPress");
            // After the OK, api_share_animal goes out before the post, with the animal's master id
            // 1, its step 1 and the share type's number.
            Assert.True(answered("api_share_animal"));
            ServerRequest tShare = mServer.RequestsOf("api_share_animal")[0];
            Assert.Equal("1", tShare["animal_master_id"]);
            Assert.Equal("1", tShare["step"]);
            Assert.Equal(((int)EdenConstants.ShareType.Twitter).ToString(), tShare["share_type"]);
            JToken tPresent = mServer.Player.State["user_present"].Single();
            Assert.Equal(3, tPresent.Value<int>("item_value"));
            Assert.True(runUntil(() => UserPresentModel.Get(tPresent.Value<int>("id"), false) != null));
            Assert.Equal(3, UserPresentModel.Get(tPresent.Value<int>("id"), false).ItemValue);

            // the post is not shared: the frame goes and the share window waits again
            Assert.True(runUntil(() => !ViewEngine.GetInstance().IsPrepared("Window.Share.Frame")));
            press("Window.Message.Share", "ClosePress");
            Assert.True(runUntil(() => !ViewEngine.GetInstance().IsPrepared("Window.Message.Share")));
            // Exactly one share request was sent for the whole flow.
            Assert.Single(mServer.RequestsOf("api_share_animal"));
        }

        [Fact]
        public void FortuneFromTheNewsSharedThroughTheInstalledAppGivesItsIncentiveThoughThePostIsNotShared()
        {
            // share_incentive gives 2 for a fortune share; the present's item_value is asserted to
            // be this 2.
            mServer.Player.State["share_incentive"] = new JObject { { "animal", 0 }, { "fortune", 2 } };
            NativeMisc.InstalledApps.Add("com.facebook.katana");
            start(false);
            // start(false) leaves the news open; its first news request is awaited.
            Assert.True(runUntil(() => ViewEngine.GetInstance().IsPrepared("Common.Announce") && mServer.RequestsOf("news").Count == 1));

            // the news page's fortune, and its Facebook button
            pageSends("system.ChangeState", "{\"type\":\"fortune\",\"id\":0}");
            Assert.True(runUntil(() => ViewEngine.GetInstance().IsPrepared("Common.Announce") && mServer.RequestsOf("fortune_top").Count == 1));
            // Simulates the page's share of fortune 1, with an asset download URL on mServer for
            // the image.
            pageSends("system.ShareFortune", "{\"type\":2,\"fortuneId\":1,\"assetDownloadUrl\":\"" + mServer.BaseUrl + "?action_fortune_top=true\"}");

            // the image is downloaded and the incentive asked for before the post, which is not shared; the fortune ends
            Assert.True(answered("api_share_fortune"));
            ServerRequest tShare = mServer.RequestsOf("api_share_fortune")[0];
            // The request carries the share type of the installed app and fortune id "1".
            Assert.Equal(((int)EdenConstants.ShareType.Facebook).ToString(), tShare["share_type"]);
            Assert.Equal("1", tShare["fortune_id"]);
            JToken tPresent = mServer.Player.State["user_present"].Single();
            Assert.Equal(2, tPresent.Value<int>("item_value"));
            Assert.True(runUntil(() => UserPresentModel.Get(tPresent.Value<int>("id"), false) != null));
            // After the incentive, the fortune ends and the news view closes.
            Assert.True(runUntil(() => !ViewEngine.GetInstance().IsPrepared("Common.Announce")));
        }
    }
}
