// The shops' jobs as the player does them from the garden, against the game server stand-in: the views' presses through
// FireEvent, the pages' commands through the web view, the requests the server received and the models the answers leave.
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
    /// <summary>The shops reached from the garden: the game started from the example scene, the news closed, then the garden's buttons.</summary>
    public class ShopsTests : GameTest
    {
        /// <summary>
        /// A closing time far ahead keeps the packs open whenever the tests run.
        /// </summary>
        private const string OPEN_UNTIL = "2099/12/31 23:59:59";

        /// <summary>The popup window's button once it shows the message, then the end of its closing animation.</summary>
        private static void answerPopup(string pMessage, string pButton)
        {
            // The press waits for this exact message, so an earlier popup's button is never
            // pressed in its place.
            press("Popup.Window", pButton, () => LwfPopupWindow.mData != null && LwfPopupWindow.mData.Message == pMessage);
            // The popup's closing animation is ended here through its Done event.
            ViewEngine.GetInstance().FindPreparedView("Popup.Window").FireEvent("Done", null);
        }

        /// <summary>The end of the transition's closing or opening animation, as its movie reports it.</summary>
        private static void transitionEnds(string pMc, string pEvent)
        {
            // Waiting on the movie keeps an OpenEnd from being fired while the transition is still
            // closing.
            press("Common.Transition", pEvent, () => PresentationCommonTransitionModel.Get().Mc == pMc);
        }

        // job 31: the coin button of the garden's info bar opens the coin shop; its first pack, confirmed
        private void buyFirstCoinPack()
        {
            start();
            press("Info.Main", "BuyLpPress");
            press("Popupshop.Lp", "HitEvent", null, 0);
            answer("OkPress");
            Assert.True(answered("api_gem_purchase_lp"));
            // The result popup follows the answer, and no error is pending after it.
            Assert.True(runUntil(() => ViewEngine.GetInstance().IsPrepared("Popup.Window")));
            Assert.False(ErrorEngine.IsBusy);
        }

        [Fact]
        public void ExchangeMagicberriesForCoins()
        {
            buyFirstCoinPack();

            ServerRequest tRequest = mServer.RequestsOf("api_gem_purchase_lp")[0];
            int tShopId = LpShopModel.Get(0, false).ShopMasterId;
            // The request names the first coin pack's master id as a string, with route code 4.
            Assert.Equal(tShopId.ToString(), tRequest["master_id"]);
            Assert.Equal("4", tRequest["route_code"]);
            MasterShopModel tPack = MasterShopModel.Get(tShopId);
            UserStatusModel tStatus = UserStatusModel.Get(true);
            // The player starts with 10 magicberries and 500 coins, so a pack costing 5 for 100
            // coins leaves 5 and 600.
            Assert.Equal(10 - tPack.PurchasePrice, tStatus.Gem);
            Assert.Equal(500 + tPack.Quantity, tStatus.Point);
            // The client models and the server state agree after the purchase.
            Assert.Equal(tStatus.Gem, mServer.Player.State.Value<int>("gem"));
            Assert.Equal(tStatus.Point, mServer.Player.State.Value<int>("local_point"));
        }

        [Fact]
        public void ExchangeWithTooFewMagicberriesLeavesTheCoinsAndOffersTheMagicberryShop()
        {
            // This is set before start so the client loads 0 magicberries.
            mServer.Player.State["gem"] = 0;

            buyFirstCoinPack();

            // the error's own text, its row of the masters (not the generic error's)
            string tTooFew = MasterTextModel.Get("ErrorCode_" + GameServer.CODE_GEM_INSUFFICIENT).Content;
            Assert.True(runUntil(() => LwfPopupWindow.mData.Message == tTooFew));
            Assert.Equal(0, UserStatusModel.Get(true).Gem);
            Assert.Equal(500, UserStatusModel.Get(true).Point);
            Assert.Equal(500, mServer.Player.State.Value<int>("local_point"));
            Assert.Equal(LwfPopupWindow.BackgroundType.MAGICBERRY.ToString(), LwfPopupWindow.mData.BackgroundType);
        }

        // job 30: the magicberry button of the info bar opens the magicberry shop; a pack bought through the payment SDK, which pays nothing
        [Fact]
        public void BuyingMagicberriesThatAreNotPaidEndsAsCancelled()
        {
            start();
            // Balance requests are counted before the press; the unpaid purchase ends after two
            // more.
            int tBalances = mServer.RequestsOf("api_coin_balance").Count;
            press("Info.Main", "BuyMagicberryPress");
            press("Popupshop.Gem", "HitEvent", null, 0);
            answer("OkPress");

            Assert.True(answered("api_coin_balance", tBalances + 2));
            answerPopup(MasterTextModel.GetMessage("PopupWindow_Purchase_Cancel"), "OkPress");
            // The cancelled purchase leaves the magicberries at 10 on both sides.
            Assert.Equal(10, UserStatusModel.Get(true).Gem);
            Assert.Equal(10, mServer.Player.State.Value<int>("gem"));
            Assert.False(ErrorEngine.IsBusy);
        }

        // the ad offers' buttons open the ad SDKs' offer walls, which offer nothing here
        [Fact]
        public void TheAdOffersAddNothing()
        {
            start();
            press("Info.Main", "BuyMagicberryPress");
            Assert.True(runUntil(() => ViewEngine.GetInstance().IsPrepared("Popupshop.Gem")));
            // api_check and api_log_client are left out of the count, so only requests the offers
            // could cause are compared.
            int tRequests = mServer.Requests.Count(r => r.Action != "api_check" && r.Action != "api_log_client");
            press("Popupshop.Gem", "Reward1Press");
            press("Popupshop.Gem", "Reward2Press");
            // Thirty frames give any request from the offer walls time to reach the server.
            PlayerLoop.Run(30);

            Assert.Equal(tRequests, mServer.Requests.Count(r => r.Action != "api_check" && r.Action != "api_log_client"));
            Assert.Equal(10, UserStatusModel.Get(true).Gem);
            Assert.False(ErrorEngine.IsBusy);
        }

        // job 32: the sale button opens the sale pack's page; its purchase goes to the payment SDK, which pays nothing
        [Fact]
        public void SalePackThatIsNotPaidEndsAsCancelledAndStaysOnSale()
        {
            mServer.Player.State["user_salepack"] = new JObject { { "shop_master_id", 10 }, { "gem", 30 }, { "closed_at", OPEN_UNTIL }, { "remains", 2 } };
            start();

            press("Menu.Sub.Sale", "MenuPress");
            Assert.True(answered("user_salepack"));
            // The page is loaded for the pack's shop master id from the player's state.
            Assert.Equal("10", mServer.RequestsOf("user_salepack")[0]["shop_master_id"]);
            pageSends("sale.PurchasePress", "{}");
            // The finish message comes first; the cancel message is what the popup holds once the
            // garden is back.
            answerPopup(MasterTextModel.GetMessage("PopupWindow_Purchase_Finish"), "OkPress");

            Assert.True(answered("api_present_load"));
            Assert.True(runUntil(() => ViewEngine.GetInstance().CurrentMainView == "Menu.Main.Top" && !ViewEngine.GetInstance().IsPrepared(EdenConstants.COMMON_INFORMATION)));
            Assert.Equal(MasterTextModel.GetMessage("PopupWindow_Purchase_Cancel"), LwfPopupWindow.mData.Message);
            Assert.NotEmpty(mServer.RequestsOf("api_coin_balance"));
            Assert.Equal(10, UserStatusModel.Get().Gem);
            Assert.Equal(10, mServer.Player.State.Value<int>("gem"));
            // Nothing was bought, so both packs remain.
            Assert.Equal(2, UserSalePackModel.Get(false).Remains);
        }

        // job 33: the sale button with an invite pack open shows the invite dialog, which invites no one here
        [Fact]
        public void InvitePackOpensTheInviteDialogAndGoesBackToTheGarden()
        {
            mServer.Player.State["user_invitepack"] = new JObject { { "master_id", 1 }, { "closed_at", OPEN_UNTIL } };
            start();
            // Requests are counted after start, so only those caused by the sale button and the
            // menu are checked.
            int tRequests = mServer.Requests.Count;

            press("Menu.Sub.Sale", "MenuPress");

            // the dialog closed: the garden's top menu answers again and the pack stays on offer
            press("Menu.Main.Top", "MenuPress");
            Assert.True(runUntil(() => ViewEngine.GetInstance().CurrentMainView == "Menu.Main.Menu"));
            Assert.True(UserInvitePackModel.Get(false).IsOpen());
            Assert.Empty(mServer.Requests.Skip(tRequests).Where(r => r.Action != "api_check" && r.Action != "api_log_client"));
            Assert.False(ErrorEngine.IsBusy);
        }

        // the notices the garden opens with: an invite pack's opens the pack by itself, and is gone after
        [Fact]
        public void InvitePackNoticeOpensThePackOnceAtTheStart()
        {
            mServer.Player.State["user_invitepack"] = new JObject { { "master_id", 1 }, { "closed_at", OPEN_UNTIL } };
            mServer.Player.State["user_notice"] = new JObject { { "id", 1 }, { "type", (int)UserNoticeModel.NoticeType.InvitePack } };
            start();

            // The notice is used up at the start, so it cannot open the pack again.
            Assert.Null(UserNoticeModel.Get(false));
            press("Menu.Main.Top", "MenuPress");
            // The garden's menu still answers after the pack has opened by itself.
            Assert.True(runUntil(() => ViewEngine.GetInstance().CurrentMainView == "Menu.Main.Menu"));
        }

        // a sale pack's notice opens its page at the start; closed unbought, the pack stays as it was
        [Fact]
        public void SalePackNoticeOpensItsPageWhichClosesUnbought()
        {
            mServer.Player.State["user_salepack"] = new JObject { { "shop_master_id", 10 }, { "gem", 30 }, { "closed_at", OPEN_UNTIL }, { "remains", 2 } };
            mServer.Player.State["user_notice"] = new JObject { { "id", 1 }, { "type", (int)UserNoticeModel.NoticeType.SalePack } };
            start();

            Assert.True(answered("user_salepack"));
            Assert.Null(UserNoticeModel.Get(false));
            pageSends("sale.ClosePress", "{}");
            Assert.True(runUntil(() => ViewEngine.GetInstance().CurrentMainView == "Menu.Main.Top"));
            Assert.Equal(2, UserSalePackModel.Get(false).Remains);
            // There is no balance request, since the page closed without a purchase.
            Assert.Empty(mServer.RequestsOf("api_coin_balance"));
        }

        /// <summary>The gacha button, then the gacha the gacha page offers: its window once loaded.</summary>
        private void openGacha(int pGachaPoint)
        {
            // This is set before start, so the gacha button has a gacha to offer.
            mServer.Player.State["gacha_info"]["exists_gacha"] = true;
            mServer.Player.State["gacha_point"] = pGachaPoint;
            start();
            press("Menu.Sub.Gacha.Menu", "MenuPress");
            Assert.True(answered("gacha_top"));
            // The page's gacha id 1 becomes the gacha_master_id of the load.
            pageSends("system.Gacha", "{\"gachaId\":\"1\"}");
            Assert.True(runUntil(() => ViewEngine.GetInstance().IsPrepared("Window.Gacha")));
        }

        /// <summary>The draw the player confirmed, its effect played to the end: the present the server put in the box.</summary>
        private JToken drawAndWatch(string pPlayPress, string pConfirm)
        {
            press("Window.Gacha", pPlayPress);
            answerPopup(MasterTextModel.GetMessage(pConfirm), "OkPress");
            Assert.True(answered("api_gacha_lottery"));
            // Taken right after the lottery's answer, the box's last present is the prize of this
            // draw.
            JToken tPresent = mServer.Player.State["user_present"].Last;
            // The steps follow the effect's own order: close transition, effect prepared, open
            // transition, rarity, end, close press, then close and open again.
            transitionEnds("CLOSE", "CloseEnd");
            Assert.True(runUntil(() => ViewEngine.GetInstance().IsPrepared("Popup.Effect.Gacha")));
            transitionEnds("OPEN", "OpenEnd");
            press("Popup.Effect.Gacha", "JudgeRarity");
            press("Popup.Effect.Gacha", "ShowGachaEnd");
            Assert.True(runUntil(() => !ViewEngine.GetInstance().IsPrepared("Common.Transition")));
            press("Popup.Effect.Gacha", "GetSuccessClosePress");
            transitionEnds("CLOSE", "CloseEnd");
            transitionEnds("OPEN", "OpenEnd");
            // The first load came with opening the gacha; the second is its reload after the
            // effect.
            Assert.True(answered("api_gacha_load", 2));
            Assert.True(runUntil(() => ViewEngine.GetInstance().IsPrepared("Window.Gacha") && !ViewEngine.GetInstance().IsPrepared("Popup.Effect.Gacha")));
            return tPresent;
        }

        private static void assertInThePresentBox(JToken pPresent)
        {
            UserPresentModel tPresent = UserPresentModel.Get(pPresent.Value<int>("id"), false);
            Assert.NotNull(tPresent);
            Assert.Equal(pPresent.Value<int>("item_type"), tPresent.ItemType);
            Assert.Equal(pPresent.Value<int>("item_value"), tPresent.ItemValue);
        }

        // job 34: a draw paid with gacha points; the prize shows with its rarity's effect and goes to the present box
        [Fact]
        public void GachaDrawnWithPointsPutsThePrizeInThePresentBox()
        {
            // 300 points allow a point draw, which takes 100 of them and leaves 200.
            openGacha(300);
            Assert.Equal("1", mServer.RequestsOf("api_gacha_load")[0]["gacha_master_id"]);
            Assert.Equal("EVENT", PresentationWindowGachaModel.Get().BtnGroup);

            JToken tPresent = drawAndWatch("PtPlayPress", "Gacha_UsePoint");

            ServerRequest tLottery = mServer.RequestsOf("api_gacha_lottery")[0];
            // Price type 1 pays with points, and 2 pays with magicberries.
            Assert.Equal("1", tLottery["price_type"]);
            Assert.Equal(200, mServer.Player.State.Value<int>("gacha_point"));
            assertInThePresentBox(tPresent);
            PresentationPopupEffectGachaModel tEffect = PresentationPopupEffectGachaModel.Get();
            Assert.Contains(tEffect.Effect, new[] { "NORMAL", "RARE" });
            // The prize name is read from the rare field when the effect is RARE.
            Assert.Contains(tEffect.Effect == "RARE" ? tEffect.GetSuccessRareNameText : tEffect.GetSuccessNameText, new[] { "チューリップ", "ベンチ", "バラ", "ふんすい" });
            // A point draw leaves the magicberries untouched.
            Assert.Equal(10, UserStatusModel.Get().Gem);
        }

        [Fact]
        public void GachaDrawnWithMagicberriesSpendsThem()
        {
            openGacha(0);

            JToken tPresent = drawAndWatch("GemPlayPress", "Gacha_UseGem");

            Assert.Equal("2", mServer.RequestsOf("api_gacha_lottery")[0]["price_type"]);
            // The magicberry draw costs 5, so 10 become 5 on the server and in the client.
            Assert.Equal(5, mServer.Player.State.Value<int>("gem"));
            Assert.Equal(5, UserStatusModel.Get().Gem);
            assertInThePresentBox(tPresent);

            // back to the gacha page, closed: the garden again
            press("Window.Gacha", "BackPress");
            Assert.True(answered("gacha_top", 2));
            press("Common.Announce", "ClosePress");
            Assert.True(runUntil(() => ViewEngine.GetInstance().CurrentMainView == "Menu.Main.Top" && !ViewEngine.GetInstance().IsPrepared("Window.Gacha")));
            press("Menu.Main.Top", "MenuPress");
            Assert.True(runUntil(() => ViewEngine.GetInstance().CurrentMainView == "Menu.Main.Menu"));
        }

        [Fact]
        public void GachaWithTooFewPointsOrMagicberriesIsRefusedAndItsWindowStays()
        {
            // 1 magicberry and 50 points are both below a draw's price, which is 5 and 100 in the
            // draws above.
            mServer.Player.State["gem"] = 1;
            openGacha(50);
            int tPresents = UserPresentModel.Count;

            press("Window.Gacha", "PtPlayPress");
            answerPopup(MasterTextModel.GetErrorMessage(33002), "OkPress");
            // Each refusal reloads the gacha, so the load count grows by one per press.
            Assert.True(answered("api_gacha_load", 2));
            press("Window.Gacha", "GemPlayPress");
            answerPopup(MasterTextModel.GetErrorMessage(33003), "OkPress");
            Assert.True(answered("api_gacha_load", 3));

            // No lottery was requested, so nothing was spent or added.
            Assert.Empty(mServer.RequestsOf("api_gacha_lottery"));
            Assert.Equal(50, mServer.Player.State.Value<int>("gacha_point"));
            Assert.Equal(1, UserStatusModel.Get().Gem);
            Assert.Equal(tPresents, UserPresentModel.Count);
            Assert.False(ErrorEngine.IsBusy);
        }

        [Fact]
        public void GachaThatHasClosedEndsWithItsMessage()
        {
            openGacha(300);
            // This is set after opening, so the gacha loads normally and only its validation
            // fails.
            mServer.SetError("api_gacha_validate", 33001);

            press("Window.Gacha", "PtPlayPress");
            answerPopup(MasterTextModel.GetErrorMessage(33001), "OkPress");

            Assert.True(runUntil(() => ViewEngine.GetInstance().CurrentMainView == "Menu.Main.Top" && !ViewEngine.GetInstance().IsPrepared("Window.Gacha")));
            // The closed gacha takes no points.
            Assert.Equal(300, mServer.Player.State.Value<int>("gacha_point"));
        }
    }
}
