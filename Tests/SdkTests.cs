// The platform SDK's Unity side (Jalsato.*, JalsatoReceiver, JalsatoUtility), the Metaps plugin's sample and
// Partytrack's launch: on Android the wrappers call the SDK's Java side through the Unity bridge, and the Java side
// answers with UnitySendMessage to JalsatoReceiver; on other platforms the wrappers do nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Jalsato;
using UnityEngine;
using Xunit;

[Collection("PlayerLoop")]
public class SdkTests : IDisposable
{
    /// <summary>
    /// Name of the GameObject the Java side sends its answers to; every plugin call is expected to
    /// carry it as its first argument, so answers can find their way back.
    /// </summary>
    const string Receiver = "JalsatoReceiver";
    /// <summary>
    /// Package prefix of the Java plugin classes; the tests append a class name such as
    /// "UserPlugin" to it before looking up recorded calls.
    /// </summary>
    const string Plugins = "net.jalsato.asdk.unity.";

    /// <summary>
    /// Each test starts from a reset player loop with the platform set to Android, so the wrappers
    /// reach the recorded bridge instead of doing nothing.
    /// </summary>
    public SdkTests()
    {
        PlayerLoop.Reset();
        PlayerLoop.Platform = RuntimePlatform.Android;
    }

    public void Dispose()
    {
        // Resets again and leaves the platform off Android, so whatever a test left behind does
        // not carry into the next test of the collection.
        PlayerLoop.Reset();
        PlayerLoop.Platform = RuntimePlatform.LinuxPlayer;
    }

    /// <summary>The arguments of the last call of that method on that Java class.</summary>
    static object[] Sent(string className, string method)
    {
        // LastOrDefault picks the latest matching call, so a test that calls the same method
        // twice, as LoadUser with "42" then "99", reads the second call's guid.
        AndroidJavaObject.Record tCall = AndroidJavaObject.Calls.LastOrDefault(c => c.ClassName == className && c.Method == method);
        // Fails with the class and method name when nothing was recorded, rather than throwing on
        // the null record below.
        Assert.True(tCall != null, className + "." + method + " did not reach the bridge");
        return tCall.Args;
    }

    /// <summary>What the Java side sends back: {"guid":..., "message":...} to a method of JalsatoReceiver.</summary>
    static void Answer(string method, object guid, string message)
    {
        // The guid is the object the wrapper put in argument 1 of its call, so sending it back
        // routes the message to the callbacks registered with that call.
        Hashtable tAnswer = new Hashtable { { "guid", guid }, { "message", message } };
        // SendMessage returns whether the receiver took the message; asserting it catches a
        // missing JalsatoReceiver or method name.
        Assert.True(PlayerLoop.SendMessage(Receiver, method, MiniJSON.JsonEncode(tAnswer)));
    }

    /// <summary>
    /// Makes a JSON string literal with its quotes, for answers the wrapper decodes as a string;
    /// success answers that carry an object or array are passed as raw JSON instead.
    /// </summary>
    static string Quoted(string text) { return MiniJSON.JsonEncode(text); }

    [Fact]
    public void WrappersOnAndroid_CallTheJavaPluginsWithTheirArguments()
    {
        User.LoadUser("42", null, null);
        // The guid is made by the wrapper, so the expected array takes it from the call itself;
        // only the receiver, the id and the final false are really checked.
        Assert.Equal(new object[] { Receiver, Sent(Plugins + "UserPlugin", "loadUserWithId")[1], "42", false }, Sent(Plugins + "UserPlugin", "loadUserWithId"));
        User.RegisterNickname("Hana", null, null);
        Assert.Equal("Hana", Sent(Plugins + "UserPlugin", "registerNickname")[2]);

        ModeratedText.Create("hello", null, null);
        Assert.Equal(new object[] { Receiver, Sent(Plugins + "ModeratedTextPlugin", "create")[1], "hello" }, Sent(Plugins + "ModeratedTextPlugin", "create"));

        Hashtable tRequest = new Hashtable {
            { RequestDialog.KeyListType, RequestDialog.ListTypeAll }, { RequestDialog.KeyTitle, "Come" },
            { RequestDialog.KeyToUserId, "9" }, { RequestDialog.KeyAttribute, new Dictionary<string, string> { { "gift", "seed" } } } };
        RequestDialog.Show(tRequest, null, null);
        object[] tShow = Sent(Plugins + "RequestDialogPlugin", "show");
        // The parameters reach Java as one JSON string in argument 2, decoded here to check single
        // keys.
        Hashtable tParameters = (Hashtable)MiniJSON.JsonDecode((string)tShow[2]);
        Assert.Equal(Receiver, tShow[0]);
        // The recipient id given in the request is not forwarded among the parameters.
        Assert.False(tParameters.ContainsKey(RequestDialog.KeyToUserId));
        Assert.Equal("Come", tParameters[RequestDialog.KeyTitle]);
        // The attribute dictionary is nested as its own JSON string, so it is decoded a second
        // time.
        Assert.Equal("seed", ((Hashtable)MiniJSON.JsonDecode((string)tParameters[RequestDialog.KeyAttribute]))["gift"]);

        ShareDialog.Show(new Hashtable { { ShareDialog.KeyMessage, "my island" } }, null, null);
        object[] tShare = Sent(Plugins + "ShareDialogPlugin", "show");
        Assert.Equal("my island", ((Hashtable)MiniJSON.JsonDecode((string)tShare[2]))[ShareDialog.KeyMessage]);
        // Without a screenshot, the fourth argument of show is an empty string.
        Assert.Equal("", tShare[3]);

        TaskEvent.AddTaskEventListener(TaskEvent.TaskEventType.Closed, TaskEvent.ViewType.ShareDialog, () => { });
        object[] tTask = Sent(Plugins + "TaskEventListenerPlugin", "registerTaskEventListener");
        // The two enums reach Java as the ints 2 and 3; argument 1, the guid, is skipped.
        Assert.Equal(new object[] { Receiver, 2, 3 }, new[] { tTask[0], tTask[2], tTask[3] });

        NotificationBoard.LaunchGame();
        Sent(Plugins + "NotificationBoardPlugin", "launch");
        NetworkErrorDialog.Show();
        // NetworkErrorDialog.Show goes to AsyncErrorDialogPlugin; Sent only checks that the call
        // arrived.
        Sent(Plugins + "AsyncErrorDialogPlugin", "show");

        PaymentItem tItem = new PaymentItem("gem100", "100 Gems", 120, 1, "http://img/gem.png", "Gems");
        // The Java constructor gets the price as the double 120.0, while the C# field below keeps
        // the int 120; image URL and description go through setters.
        Assert.Equal(new object[] { "gem100", "100 Gems", 120.0, 1 }, Sent("net.jalsato.asdk.api.wallet.PaymentItem", "<init>"));
        Assert.Equal("http://img/gem.png", Sent("net.jalsato.asdk.api.wallet.PaymentItem", "setImageUrl")[0]);
        Assert.Equal("Gems", Sent("net.jalsato.asdk.api.wallet.PaymentItem", "setDescription")[0]);
        Assert.Equal(new object[] { "gem100", "100 Gems", 120, 1 }, new object[] { tItem.itemId, tItem.itemName, tItem.unitPrice, tItem.quantity });
    }

    [Fact]
    public void UserAnswers_LoadTheUserAndItsFriends_OrPassTheError()
    {
        User tUser = null;
        User.LoadUser("42", u => tUser = u, null);
        // userGrade 2 maps to Grade2, and hasApp maps to hasThisApplication.
        Answer("OnSuccess", Sent(Plugins + "UserPlugin", "loadUserWithId")[1], "{\"id\":\"42\",\"nickname\":\"Hana\",\"userGrade\":2,\"hasApp\":true}");
        Assert.Equal("42", tUser.id);
        Assert.Equal("Hana", tUser.nickname);
        Assert.Equal(User.UserGrade.Grade2, tUser.userGrade);
        Assert.True(tUser.hasThisApplication);

        bool? tLoaded = null;
        tUser.LoadFriends(ok => tLoaded = ok);
        object[] tFriends = Sent(Plugins + "UserPlugin", "loadFriends");
        // After the receiver and guid come the user id, 1 and User.MaxFriendCount.
        Assert.Equal(new object[] { "42", 1, User.MaxFriendCount }, tFriends.Skip(2).ToArray());
        Answer("OnSuccess", tFriends[1], "[{\"id\":\"7\",\"nickname\":\"Mio\"},{\"id\":\"8\",\"nickname\":\"Ren\"}]");
        Assert.True(tLoaded);
        Assert.Equal(new[] { "7", "8" }, tUser.friends.Select(f => f.id).ToArray());

        string tError = null;
        // A failure answer hands the decoded string to the error callback and never calls the
        // success callback, so tUser still holds user 42.
        User.LoadUser("99", u => tUser = u, e => tError = e);
        Answer("OnFailure", Sent(Plugins + "UserPlugin", "loadUserWithId")[1], Quoted("user not found"));
        Assert.Equal("user not found", tError);
        Assert.Equal("42", tUser.id);
    }

    [Fact]
    public void DialogAnswers_ReachOpenedThenClosed()
    {
        List<string> tShare = new List<string>();
        ShareDialog.Show(new Hashtable(), s => tShare.Add("opened " + s), s => tShare.Add("closed " + s));
        object tGuid = Sent(Plugins + "ShareDialogPlugin", "show")[1];
        // Opened and closed answers share one guid; each callback gets the decoded message string.
        Answer("OnOpened", tGuid, Quoted("{}"));
        Answer("OnClosed", tGuid, Quoted("{\"callback\":\"close\"}"));
        Assert.Equal(new[] { "opened {}", "closed {\"callback\":\"close\"}" }, tShare);

        string tClosed = null;
        // The opened callback is null here, so the wrapper must accept an OnOpened answer with no
        // callback to call.
        RequestDialog.Show(new Hashtable { { RequestDialog.KeyListType, RequestDialog.ListTypeJoined } }, null, s => tClosed = s);
        tGuid = Sent(Plugins + "RequestDialogPlugin", "show")[1];
        Answer("OnOpened", tGuid, Quoted(""));
        Answer("OnClosed", tGuid, Quoted("{\"data\":{\"recipient_user_ids\":[\"7\"]}}"));
        Assert.Equal("{\"data\":{\"recipient_user_ids\":[\"7\"]}}", tClosed);
    }

    [Fact]
    public void ModeratedTextAnswers_GiveTheCheckedText_ThenItsDeletion()
    {
        ModeratedText tText = null;
        ModeratedText.Create("hello", t => tText = t, null);
        Answer("OnSuccess", Sent(Plugins + "ModeratedTextPlugin", "create")[1],
            "[{\"textId\":\"t1\",\"appId\":\"eden\",\"authorId\":\"42\",\"content\":\"hello\",\"status\":1}]");
        Assert.Equal(new object[] { "t1", "eden", "42", "hello", ModerationStatus.Approved },
            new object[] { tText.textId, tText.appId, tText.authorId, tText.content, tText.status });

        bool tDeleted = false;
        string tError = null;
        tText.Delete(ok => tDeleted = ok, e => tError = e);
        object[] tDelete = Sent(Plugins + "ModeratedTextPlugin", "delete");
        Assert.Equal("t1", tDelete[2]);
        // A failed delete calls only the error callback, so tDeleted stays false.
        Answer("OnFailure", tDelete[1], Quoted("not the author"));
        Assert.Equal("not the author", tError);
        Assert.False(tDeleted);
    }

    [Fact]
    public void PushAndTaskEventAnswers_ReachTheirCallbacks()
    {
        List<string> tPush = new List<string>();
        PushNotification.SetCallback(id => tPush.Add("registered " + id), m => tPush.Add("message " + m), e => tPush.Add("error " + e));
        // Push answers carry no guid: the message is just a JSON string, and the handlers set by
        // SetCallback receive it.
        PlayerLoop.SendMessage(Receiver, "OnRegistered", Quoted("reg-1"));
        PlayerLoop.SendMessage(Receiver, "OnMessage", Quoted("plants bloomed"));
        PlayerLoop.SendMessage(Receiver, "OnError", Quoted("SERVICE_NOT_AVAILABLE"));
        Assert.Equal(new[] { "registered reg-1", "message plants bloomed", "error SERVICE_NOT_AVAILABLE" }, tPush);

        int tEvents = 0;
        TaskEvent.AddTaskEventListener(TaskEvent.TaskEventType.Open, TaskEvent.ViewType.Dashboard, () => tEvents++);
        // A task event answer needs only the guid; its message is empty.
        Answer("OnReceivedTaskEvent", Sent(Plugins + "TaskEventListenerPlugin", "registerTaskEventListener")[1], "");
        Assert.Equal(1, tEvents);
    }

    [Fact]
    public void Screenshot_TakenByJalsatoUtility_ReachesTheCallbackAndTheShareDialog()
    {
        Texture2D tShot = null;
        JalsatoUtility.GetInstance().CaptureScreen(t => tShot = t);
        ShareDialog.Show(null, true, null, null);
        // Capture and upload run across frames, so the loop sleeps 5 ms per check until both the
        // texture and the show call exist, with 600 passed as the limit.
        Assert.True(PlayerLoop.RunUntil(() => { Thread.Sleep(5); return tShot != null && AndroidJavaObject.Calls.Any(c => c.Method == "show"); }, 600));

        Assert.Equal(new[] { Screen.width, Screen.height }, new[] { tShot.width, tShot.height });
        // The capture's temporary files under persistentDataPath are gone once show has been
        // called.
        Assert.Empty(Directory.GetFiles(Application.persistentDataPath, "jalsato_sharedialog_capturescreen*"));
        // The screenshot goes through setImageWithResize with 320 as its second argument before
        // show.
        Assert.Equal(320, Sent(Plugins + "ShareDialogPlugin", "setImageWithResize")[1]);
        Assert.Equal(Receiver, Sent(Plugins + "ShareDialogPlugin", "show")[0]);
        Assert.Empty(PlayerLoop.Errors);
    }

    [Fact]
    public void WrappersOffAndroid_DoNothing()
    {
        // Switched after the constructor, so the wrappers below see a platform other than Android.
        PlayerLoop.Platform = RuntimePlatform.LinuxPlayer;
        bool tCalledBack = false;
        User.LoadUser("42", u => tCalledBack = true, e => tCalledBack = true);
        ModeratedText.Create("hello", t => tCalledBack = true, e => tCalledBack = true);
        RequestDialog.Show(new Hashtable(), s => tCalledBack = true, s => tCalledBack = true);
        ShareDialog.Show(new Hashtable(), true, s => tCalledBack = true, s => tCalledBack = true);
        TaskEvent.AddTaskEventListener(TaskEvent.TaskEventType.Open, TaskEvent.ViewType.Dashboard, () => tCalledBack = true);
        PushNotification.SetCallback(s => tCalledBack = true, null, null);
        NotificationBoard.LaunchGame();
        NetworkErrorDialog.Show();
        PlayerLoop.Run(10);

        Assert.False(NetworkErrorDialog.IsConnectedToInternet());
        Assert.Empty(AndroidJavaObject.Calls);
        // Off Android no JalsatoReceiver object is created, and nothing can call back.
        Assert.True(GameObject.Find(Receiver) == null);
        Assert.False(tCalledBack);
    }

    [Fact]
    public void MetapsSampleButtons_RunInThePlayerLoopAndReachThePlugin()
    {
        new GameObject("Sample").AddComponent<Sample>();
        PlayerLoop.Run(1);
        const string Metaps = "net.metaps.sdk.UnityWrapper";
        // One frame runs the sample's start, which initializes the Metaps wrapper with its
        // placeholder id.
        Assert.Equal(new object[] { "YOUR_APPLICATION_ID", true, 0 }, Sent(Metaps, "initialize"));

        // the buttons are 300x40 at y 110, 170 and 230 from the top, centred on the 1136x640 screen
        foreach (float tTop in new[] { 110f, 170f, 230f })
        {
            // Input positions count from the bottom, so a 40-high button whose top is at 110 has
            // its centre at 640 - 110 - 20 = 510; 568 is half of 1136.
            PlayerLoop.QueueInput(null, new Vector3(568f, Screen.height - tTop - 20f, 0f), true);
            PlayerLoop.QueueInput(null, new Vector3(568f, Screen.height - tTop - 20f, 0f), false);
            PlayerLoop.Run(2);
        }
        Sent(Metaps, "isInitializationFinished");
        Assert.Equal(new object[] { "YOUR_APPLICATION_ID" }, Sent(Metaps, "sendAction"));
        Sent(Metaps, "runInstallReport");
        // The three buttons reach isInitializationFinished, sendAction and runInstallReport; none
        // of them launches the offer wall.
        Assert.Empty(AndroidJavaObject.Calls.Where(c => c.Method == "launchOfferWall"));

        // Escape in the sample asks the player loop to quit.
        PlayerLoop.QueueInput(null, Vector3.zero, false, KeyCode.Escape);
        PlayerLoop.Run(1);
        Assert.True(PlayerLoop.QuitRequested);
    }

    [Fact]
    public void PartytrackLaunch_StartsThePluginInThePlayerLoop()
    {
        new GameObject("launch").AddComponent<launch>();
        // One frame lets the launch component start Partytrack with app id 1 and key "sample".
        PlayerLoop.Run(1);
        Assert.Equal(1, Partytrack.AppId);
        Assert.Equal("sample", Partytrack.AppKey);
    }
}
