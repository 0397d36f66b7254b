// Tests of the friends' jobs: the follow window (its tabs, follow, unfollow) answered by the server stand-in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using EdenServer;
using Jalsato.Service.Eden;
using Jalsato.Ville;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class FriendsTests : IDisposable
    {
        private readonly GameServer mServer = new GameServer();

        // the models, the views and a signed-in session as the start-up leaves them; AnimalMain holds the server's address
        public FriendsTests()
        {
            PlayerLoop.Reset();
            PlayerLoop.DataPath = Path.Combine(Path.GetTempPath(), "friends-tests-" + Guid.NewGuid().ToString("N"));
            mServer.Start(0);
            var tLwfCamera = new GameObject("LWFCamera");
            tLwfCamera.AddComponent<Camera>();
            tLwfCamera.AddComponent<LWFCamera>();
            CommandEngine.GetInstance().Initialize();
            LwfHandler.GetInstance().SetCommandEngine(CommandEngine.GetInstance());
            AnimalDatabaseConnector.DestroyAll();
            var tConnector = AnimalDatabaseConnector.GetInstance("Dictionary");
            ModelInitializer.Initialize(tConnector);
            MastermodelInitializer.Initialize(tConnector);
            CommonPresentationmodelInitializer.Initialize(tConnector);
            PresentationmodelInitializer.Initialize(tConnector);
            ViewEngine.GetInstance().SetPresentationDB(tConnector.GetDatabase());
            string tMasters = Path.Combine(PlayerLoop.AssetsRoot, "stubs/GameServer/Data/master");
            new MasterDataModule().Save("Animal", File.ReadAllBytes(Path.Combine(tMasters, "Animal.json")));
            AnimalMasterLoader.Instance.Load();
            foreach (string tView in new[] { "Window.Menu.Friend", "Window.Menu.Friend.Follow", "Window.Menu.Friend.Follower", "Window.Menu.Friend.Recommended", "Popup.Window", "Common.Loading" })
            {
                installArchive("Eden/Lwf/" + tView.Replace(".", "/") + "/" + tView.Replace(".", string.Empty));
            }
            EdenUserModel tUser = EdenUserModel.Get(true);
            tUser.FriendMax = 10;
            tUser.Save(false);

            // AnimalMain started as Unity starts it, held still (inactive) so that the start-up does not run past it
            var tMain = new GameObject("AnimalMain");
            tMain.SetActive(false);
            typeof(AnimalMain).GetMethod("Start", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tMain.AddComponent<AnimalMain>(), null);
            AnimalMain.Instance.ServerURL = mServer.BaseUrl;
            bool tSignedIn = false;
            new CommunicationModule().SendRequest("login", new Dictionary<string, object> { { "session_hash", "friends" } }, r => tSignedIn = true);
            Assert.True(run(null, () => tSignedIn));
        }

        public void Dispose()
        {
            ViewEngine.GetInstance().HidePopup();
            ViewEngine.GetInstance().ClearView();
            CommunicationEngine.DestroyInstance();
            AnimalMain.Instance = null;
            ArchiveLoader.SharedInstance().language = null;
            PlayerLoop.Reset();
            mServer.Stop();
        }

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

        // each frame Main runs the game (which runs the window) and then the replies come in
        private static bool run(Friend pFriend, Func<bool> pUntil, int pFrames = 1000)
        {
            for (int i = 0; i < pFrames; i++)
            {
                if (pFriend != null) pFriend.Update();
                CommunicationEngine.GetInstance().Process();
                PlayerLoop.Frame();
                if (pUntil()) return true;
                System.Threading.Thread.Sleep(10);
            }
            return false;
        }

        private static LwfIntegration view(Friend pFriend, string pName)
        {
            Assert.True(run(pFriend, () => ViewEngine.GetInstance().IsPrepared(pName)));
            return ViewEngine.GetInstance().FindPreparedView(pName);
        }

        [Fact]
        public void FollowWindowListsFollowsUnfollowsAndFollowsARecommendedPlayer()
        {
            var tFriend = new Friend();
            LwfIntegration tFollow = view(tFriend, "Window.Menu.Friend.Follow");
            Assert.Equal("0", mServer.RequestsOf("api_follow_load").Single()["list_type"]);
            Assert.Equal(new long[] { 2001, 2002 }, FollowUserModel.Find().Select(m => m.UserId).OrderBy(i => i));
            Assert.Equal(2, FriendInfoModel.Get(true).FollowCount);
            Assert.Equal(2, FriendInfoModel.Get(true).FollowerCount);

            // unfollow Ken from his row
            int tRow = PresentationWindowMenuFriendFollowListModel.Find().Single(m => m.UserId == 2002).Id;
            tFollow.FireEvent("FollowingEvent", tRow);
            Assert.True(run(tFriend, () => !FollowUserModel.Get(2002, false).IsFollow));
            Assert.Equal("2002", mServer.RequestsOf("api_follow_remove").Single()["follow_user_id"]);
            Assert.Equal(1, FriendInfoModel.Get(true).FollowCount);

            // the recommended tab: follow Ren
            ViewEngine.GetInstance().FindPreparedView("Window.Menu.Friend").FireEvent("RecommendedTabPress", null);
            LwfIntegration tRecommended = view(tFriend, "Window.Menu.Friend.Recommended");
            tRow = PresentationWindowMenuFriendRecommendedListModel.Find().Single(m => m.UserId == 2005).Id;
            tRecommended.FireEvent("FollowEvent", tRow);
            Assert.True(run(tFriend, () => FollowUserModel.Get(2005, false) != null));
            Assert.True(RecommendedUserModel.Get(2005, false).IsFollow);
            Assert.Equal(2, FriendInfoModel.Get(true).FollowCount);
            Assert.Equal("2005", mServer.RequestsOf("api_follow_add").Single()["follow_user_id"]);

            ViewEngine.GetInstance().FindPreparedView("Window.Menu.Friend").FireEvent("BackPress", null);
            Assert.True(run(tFriend, () => tFriend.IsDone));
            Assert.Empty(PlayerLoop.Errors);
        }

        [Fact]
        public void FollowerTabFollowsBackAndPagesThroughTheServer()
        {
            var tFriend = new Friend();
            view(tFriend, "Window.Menu.Friend.Follow");
            ViewEngine.GetInstance().FindPreparedView("Window.Menu.Friend").FireEvent("FollowerTabPress", null);
            LwfIntegration tFollower = view(tFriend, "Window.Menu.Friend.Follower");
            Assert.Equal(new long[] { 2001, 2003 }, PresentationWindowMenuFriendFollowerListModel.Find().Select(m => m.UserId).OrderBy(i => i));

            // Mio follows the player: following her back makes them mutual
            int tRow = PresentationWindowMenuFriendFollowerListModel.Find().Single(m => m.UserId == 2003).Id;
            tFollower.FireEvent("FollowEvent", tRow);
            Assert.True(run(tFriend, () => FollowUserModel.Get(2003, false) != null));
            Assert.Equal(1, FollowerUserModel.Get(2003, false).IsMutual);
            Assert.Equal(1, FollowUserModel.Get(2003, false).IsMutual);

            // the next page asks the server for the followers from the 21st; there is one page, so the view stays on it
            tFollower.FireEvent("NextPagePress", null);
            Assert.True(run(tFriend, () => mServer.RequestsOf("api_follow_load").Count == 2 && ViewEngine.GetInstance().IsPrepared("Window.Menu.Friend.Follower")));
            ServerRequest tLoad = mServer.RequestsOf("api_follow_load")[1];
            Assert.Equal("2", tLoad["list_type"]);
            Assert.Equal("20", tLoad["offset"]);
            Assert.Equal(1, PresentationWindowMenuFriendFollowerModel.Get(true).CurrentPage.DisplayNumber);
        }

        [Fact]
        public void InviteFromTheWindowClosesWithNoOneInvitedAndTheListGoesOn()
        {
            var tFriend = new Friend();
            LwfIntegration tFollow = view(tFriend, "Window.Menu.Friend.Follow");
            ViewEngine.GetInstance().FindPreparedView("Window.Menu.Friend").FireEvent("InvitePress", null);
            PlayerLoop.Run(1);

            // the platform's dialog closed with no one: the follow tab answers again
            int tRow = PresentationWindowMenuFriendFollowListModel.Find().Single(m => m.UserId == 2002).Id;
            tFollow.FireEvent("FollowingEvent", tRow);
            Assert.True(run(tFriend, () => !FollowUserModel.Get(2002, false).IsFollow));
            Assert.Equal(new[] { "login", "api_follow_load", "api_follow_remove" }, mServer.Requests.Select(r => r.Action));
        }

        // the recommended tab of an opened window
        private static LwfIntegration openRecommended(Friend pFriend)
        {
            view(pFriend, "Window.Menu.Friend.Follow");
            ViewEngine.GetInstance().FindPreparedView("Window.Menu.Friend").FireEvent("RecommendedTabPress", null);
            return view(pFriend, "Window.Menu.Friend.Recommended");
        }

        [Fact]
        public void FollowRefusedByTheServerLeavesTheFollowsAsTheyWere()
        {
            var tFriend = new Friend();
            LwfIntegration tRecommended = openRecommended(tFriend);
            int tRow = PresentationWindowMenuFriendRecommendedListModel.Find().Single(m => m.UserId == 2004).Id;
            tRecommended.FireEvent("FollowEvent", tRow);

            Assert.True(run(tFriend, () => mServer.RequestsOf("api_follow_add").Count == 1 && ViewEngine.GetInstance().IsPrepared("Popup.Window")));
            Assert.Null(FollowUserModel.Get(2004, false));
            Assert.False(RecommendedUserModel.Get(2004, false).IsFollow);
            Assert.Equal(2, FriendInfoModel.Get(true).FollowCount);
        }

        [Fact]
        public void NoFollowIsSentOnceTheFollowsReachTheMaximum()
        {
            EdenUserModel tUser = EdenUserModel.Get(true);
            tUser.FriendMax = 2;
            tUser.Save(false);
            var tFriend = new Friend();
            LwfIntegration tRecommended = openRecommended(tFriend);
            int tRow = PresentationWindowMenuFriendRecommendedListModel.Find().Single(m => m.UserId == 2005).Id;
            tRecommended.FireEvent("FollowEvent", tRow);

            Assert.True(run(tFriend, () => ViewEngine.GetInstance().IsPrepared("Popup.Window")));
            Assert.Empty(mServer.RequestsOf("api_follow_add"));
            Assert.Null(FollowUserModel.Get(2005, false));
        }

        [Fact]
        public void NoVisitToAPlayerWhoIgnoresThePlayer()
        {
            var tFriend = new Friend();
            LwfIntegration tRecommended = openRecommended(tFriend);
            int tRow = PresentationWindowMenuFriendRecommendedListModel.Find().Single(m => m.UserId == 2004).Id;
            tRecommended.FireEvent("VisitEvent", tRow);

            Assert.True(run(tFriend, () => ViewEngine.GetInstance().IsPrepared("Popup.Window")));
            Assert.Equal("2004", mServer.RequestsOf("api_ignorecheck").Single()["target_user_id"]);
            Assert.False(run(tFriend, () => tFriend.IsNeighborGarden, 30));
            Assert.Empty(mServer.RequestsOf("api_island_load"));
        }
    }
}
