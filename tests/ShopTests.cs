/*
 * Drives the shop window end to end against a local game server. Each test signs in through
 * OnClickQQLogin, opens the shop, and clicks cells and dialog buttons by their paths. It then
 * checks the client's labels, its ownership dictionaries and the server's Account against each
 * other. Open, Label, Active, Lists and Buy are the shared steps: Buy expects the purchase dialog
 * at Box and waits on the balance label instead of a fixed delay. Prices are kept in a local
 * counter that each Buy call lowers, so the closing comparison with the server account checks the
 * sum of all purchases.
 */
using System.Linq;
using UnityEngine;
using GameServer;
using Xunit;

public class ShopTests
{
    /// <summary>
    /// Path of the purchase dialog under the shop; Buy and the preview test append a button or
    /// panel name to it.
    /// </summary>
    const string Box = "ShopWindow/parentTransform/ShowRolePrefab(Clone)";

    // A platform player (QQ) on the main screen, with the shop opened by the button named.
    static Account Open(Harness h, string button = "OnClickShop")
    {
        // Login needs the server address from the start's lookup, so the click waits until
        // WorkServerIP is filled in.
        Assert.True(h.Until(() => UserInfo.GetUserInfo.WorkServerIP != ""));
        h.Do("click CreateAccountWindow OnClickQQLogin");
        Assert.True(h.Until(() => h.Shown("MainWindow")));
        h.Do("click MainWindow " + button);
        Assert.True(h.Until(() => h.Shown("ShopWindow")));
        // Single fails the test unless the server holds exactly one account.
        return h.Server.Accounts.Values.Single();
    }

    /// <summary>
    /// Single makes the helper fail when the object carries no UILabel or more than one, rather
    /// than reading the wrong label.
    /// </summary>
    static string Label(string path) { return App.Find(path).GetComponents<UILabel>().Single().text; }
    static bool Active(string path) { return App.Find(path).activeSelf; }

    // Whether an active cell of this name is listed under the list (looked up without making one).
    static bool Lists(string list, string id)
    {
        // GetComponentsInChildren includes the list's own transform and matches at any depth, so a
        // nested child such as a cell's "sale" badge also counts. Checking activeInHierarchy keeps
        // hidden cells from counting.
        return App.Find(list).GetComponentsInChildren<Transform>().Any(t => t.name == id && t.gameObject.activeInHierarchy);
    }

    // Clicks the cell, then the dialog's button, and waits for the balance label to read the new value.
    // The success prompt is checked where no earlier prompt is still up (an earlier toast's timer may take it down).
    static void Buy(Harness h, string cell, string button, string label, string after)
    {
        // Read before the clicks, because the purchase itself raises a prompt.
        bool fresh = !h.Shown("PromptBoxWindow");
        h.Do("click " + cell, "click " + Box + "/" + button);
        // The failure message is the label's current text, so a wrong balance shows what was
        // actually read.
        Assert.True(h.Until(() => Label(label) == after), Label(label));
        Assert.False(h.Shown("LoadingWindow"));
        if (fresh) Assert.Equal("info_0032", Label("PromptBoxWindow/contentLabel"));
    }

    [Fact]
    public void ShopOpensOnItsTabsAndListsWhatIsNotOwned()
    {
        using (var h = new Harness())
        {
            Account a = Open(h);
            Assert.Equal(a.Gold.ToString(), Label("ShopWindow/MoneyLab"));
            Assert.Equal(a.Tokens.ToString(), Label("ShopWindow/TokenLab"));
            // The shop opens on the menu panel, not on any goods tab.
            Assert.True(Active("ShopWindow/mainMenuPanel") && !Active("ShopWindow/moneyScroll"));
            string[] scrolls = { "moneyScroll", "clothScroll", "expressionScroll", "CameraBubbleScroll", "CameraExpScroll", "CameraBackgroundScroll", "StarScroll" };
            // Menu child i opens scrolls[i]; for example, clicking child 1 must leave clothScroll
            // as the only active scroll. Single fails if none or several are active.
            for (int i = 0; i < scrolls.Length; i++)
            {
                h.Do("click ShopWindow/mainMenuPanel/" + i + " ChangeGoodsType");
                Assert.Equal(scrolls[i], scrolls.Single(s => Active("ShopWindow/" + s)));
                Assert.False(Active("ShopWindow/mainMenuPanel"));
                h.Do("click ShopWindow/backButton");
                Assert.True(Active("ShopWindow/mainMenuPanel"));
            }
            // Packs not yet owned are listed; 40001 and 60001 are asserted absent from the start.
            Assert.True(Lists("ShopWindow/expressionGrid", "40002") && Lists("ShopWindow/expressionGrid", "60003"));
            Assert.False(Lists("ShopWindow/expressionGrid", "40001") || Lists("ShopWindow/expressionGrid", "60001"));
            // the server's offers first, at their price, with the sale badge
            Transform grid = App.Find("ShopWindow/expressionGrid").transform;
            // Cells sit one level below page containers named "0", "1" and so on, so only
            // grandchildren of the grid are taken, in hierarchy order.
            Assert.Equal("40008 60004 40002 60003", string.Join(" ", grid.GetComponentsInChildren<Transform>().Where(t => t.parent != null && t.parent.parent == grid).Select(t => t.name)));
            Assert.Equal("80", Label("ShopWindow/expressionGrid/0/40008/BuyMoneyObject/MoneyLabel"));
            // Lists is used for the negative check, because the badge object may not exist at all
            // on a cell that is not on sale.
            Assert.True(Active("ShopWindow/expressionGrid/0/60004/sale") && !Lists("ShopWindow/expressionGrid/0/40002", "sale"));
            Assert.True(Lists("ShopWindow/toolsBubbleGrid", "46002") && !Lists("ShopWindow/toolsBubbleGrid", "46001"));
            Assert.True(Lists("ShopWindow/toolsBackgroundGrid", "45003") && !Lists("ShopWindow/toolsBackgroundGrid", "45001"));
            Assert.True(Lists("ShopWindow/StarGrid", "35001") && Lists("ShopWindow/StarGrid", "40010") && !Lists("ShopWindow/StarGrid", "35004"));

            // No role yet: hair lists the male items for sale, the filter turns to the female ones.
            h.Do("click ShopWindow/mainMenuPanel/1 ChangeGoodsType", "click ShopWindow/clothScroll/Hair OnClickHair");
            // With no role created, the hair list shows 11034 and neither 11013 nor 11024.
            Assert.True(Lists("ShopWindow/shopScrollView", "11034"));
            Assert.False(Lists("ShopWindow/shopScrollView", "11013") || Lists("ShopWindow/shopScrollView", "11024"));
            // The sex switch swaps the list: 11013 appears and 11034 goes away.
            h.Do("click ShopWindow SetSexChoose");
            Assert.True(Lists("ShopWindow/shopScrollView", "11013") && !Lists("ShopWindow/shopScrollView", "11034"));
            Assert.Equal("sc_zb_boy", App.Find("ShopWindow/ChangeSexButtonImage").GetComponents<UISprite>().Single().spriteName);
            // The first Back leaves the hair tab for the menu; the second closes the shop.
            h.Do("click ShopWindow/backButton", "click ShopWindow/backButton");
            Assert.True(h.Until(() => h.Shown("MainWindow") && !h.Shown("ShopWindow")));

            // The main screen's gold button opens the shop on the gold tab; Back returns to the main screen.
            h.Do("click MainWindow OnClickMoneyShop");
            Assert.True(h.Until(() => h.Shown("ShopWindow")));
            Assert.True(Active("ShopWindow/moneyScroll") && !Active("ShopWindow/mainMenuPanel"));
            h.Do("key Escape");
            Assert.True(h.Until(() => h.Shown("MainWindow") && !h.Shown("ShopWindow")));
        }
    }

    [Fact]
    public void BuyingWithGoldMovesEachKindToTheOwnedLists()
    {
        using (var h = new Harness())
        {
            Account a = Open(h);
            // Each Buy below lowers this counter by the price, which also gives the expected label
            // text: starting from 500, the first hair purchase expects "480".
            int gold = a.Gold;
            h.Do("click ShopWindow/mainMenuPanel/1 ChangeGoodsType", "click ShopWindow/clothScroll/Hair OnClickHair");
            Buy(h, "ShopWindow/shopScrollView/11034 OnClickBuy", "moneyBuyButton", "ShopWindow/MoneyLab", (gold -= 20).ToString());     // the offer, below the table's 30
            Assert.False(Lists("ShopWindow/shopScrollView", "11034"));
            // Hair lands in hairItemDic and not in the SD dictionary.
            Assert.True(ItemConfig.hairItemDic.ContainsKey(11034) && !ItemConfig.SDhairItemDic.ContainsKey(11034));
            h.Do("click ShopWindow/clothScroll/WallPaper OnClickWallPaper");
            Buy(h, "ShopWindow/shopScrollView/22003 OnClickBuy", "moneyBuyButton", "ShopWindow/MoneyLab", (gold -= 50).ToString());
            Assert.True(ItemConfig.BackGroudItemDic.ContainsKey(22003) && !Lists("ShopWindow/shopScrollView", "22003"));

            h.Do("click ShopWindow/backButton", "click ShopWindow/mainMenuPanel/2 ChangeGoodsType");
            // Grid cells are clicked as objects, with no method name after the path.
            Buy(h, "ShopWindow/expressionGrid/1/60003", "moneyBuyButton", "ShopWindow/MoneyLab", (gold -= 100).ToString());
            Buy(h, "ShopWindow/expressionGrid/0/40002", "moneyBuyButton", "ShopWindow/MoneyLab", (gold -= 200).ToString());
            Assert.False(Lists("ShopWindow/expressionGrid", "60003") || Lists("ShopWindow/expressionGrid", "40002"));
            Assert.True(AnimationPackage.MyDicAnimationPackage.ContainsKey("40002"));

            h.Do("click ShopWindow/backButton", "click ShopWindow/mainMenuPanel/3 ChangeGoodsType");
            Buy(h, "ShopWindow/toolsBubbleGrid/46002", "moneyBuyButton", "ShopWindow/MoneyLab", (gold -= 50).ToString());
            Assert.True(CameraItems.MyDicBubbolPackage.ContainsKey("46002") && !Lists("ShopWindow/toolsBubbleGrid", "46002"));

            // The server's balance must equal the start minus every price paid.
            Assert.Equal(gold, a.Gold);
            // Subset checks only that these keys are among Owned, which may hold more.
            Assert.Subset(a.Owned, new[] { "3_11034", "17_22003", "14_60003", "16_40002", "18_46002" }.ToHashSet());
        }
    }

    [Fact]
    public void StarHallSellsSetsForGoldAndPacksForTokens()
    {
        using (var h = new Harness())
        {
            Account a = Open(h);
            // Gold and tokens are counted apart, because each button takes one currency.
            int gold = a.Gold, tokens = a.Tokens;
            h.Do("click ShopWindow/mainMenuPanel/6 ChangeGoodsType");
            // The star hall uses the second pair of dialog buttons: moneyBuyButton2 pays in gold,
            // otherMoneyBuyButton2 in tokens.
            Buy(h, "ShopWindow/StarGrid/35001", "moneyBuyButton2", "ShopWindow/MoneyLab", (gold -= 300).ToString());
            Buy(h, "ShopWindow/StarGrid/40010", "otherMoneyBuyButton2", "ShopWindow/TokenLab", (tokens -= 15).ToString());
            Assert.False(Lists("ShopWindow/StarGrid", "35001") || Lists("ShopWindow/StarGrid", "40010"));
            Assert.True(ItemPackage.MyDicItemPackage.ContainsKey("35001") && AnimationPackage.MyDicAnimationPackage.ContainsKey("40010"));
            Assert.Equal(gold, a.Gold);
            Assert.Equal(tokens, a.Tokens);
            // Beside the two bought ids, the purchases must also leave 17_22101 among the owned
            // keys.
            Assert.Subset(a.Owned, new[] { "15_35001", "17_22101", "16_40010" }.ToHashSet());

            // After a token pack, a gold pack's preview still pages through its actions.
            h.Do("click ShopWindow/backButton", "click ShopWindow/mainMenuPanel/2 ChangeGoodsType", "click ShopWindow/expressionGrid/0/40002",
                "click " + Box + "/PointPanel MoveRight");
            // Moving right once from the first page of 40002's preview must reach its second and
            // last page.
            Assert.Equal("2 / 2", Label(Box + "/PointPanel/numberLabel"));
        }
    }

    [Fact]
    public void ASetBoughtFromTheSuitListLeavesTheLists()
    {
        using (var h = new Harness())
        {
            Account a = Open(h);
            h.Do("click ShopWindow/mainMenuPanel/1 ChangeGoodsType", "click ShopWindow/clothScroll/EquipSuit OnClickEquipSuit");
            Assert.True(Lists("ShopWindow/shopScrollView", "35002"));
            // Expected balance is the server's current gold less 150.
            Buy(h, "ShopWindow/shopScrollView/35002 OnClickBuy", "moneyBuyButton2", "ShopWindow/MoneyLab", (a.Gold - 150).ToString());     // the offer, below the table's 200
            Assert.Contains("15_35002", a.Owned);
            Assert.False(Lists("ShopWindow/shopScrollView", "35002"));
            h.Do("click ShopWindow/backButton", "click ShopWindow/mainMenuPanel/6 ChangeGoodsType");
            // A set bought from the suit list must vanish from the star hall too. This check reads
            // the grid's direct children, without filtering on active state, and sorts their names
            // so order does not matter.
            Assert.Equal(new[] { "35001", "35003", "40010" }, App.Find("ShopWindow/StarGrid").GetComponentsInChildren<Transform>()
                .Where(t => t.parent == App.Find("ShopWindow/StarGrid").transform).Select(t => t.name).OrderBy(n => n));
        }
    }

    [Fact]
    public void AShortBalanceShowsTheFailurePrompt()
    {
        using (var h = new Harness())
        {
            Account a = Open(h);
            string shown = Label("ShopWindow/MoneyLab");
            // Gold is cut on the server only after the shop has drawn the old balance, so the
            // client still offers a purchase the server must refuse.
            a.Gold = 10;
            h.Do("click ShopWindow/mainMenuPanel/1 ChangeGoodsType", "click ShopWindow/clothScroll/Hair OnClickHair",
                "click ShopWindow/shopScrollView/11034 OnClickBuy", "click " + Box + "/moneyBuyButton");
            Assert.True(h.Until(() => h.Shown("PromptBoxWindow") && !h.Shown("LoadingWindow")));
            Assert.Equal("info_0031", Label("PromptBoxWindow/contentLabel"));
            // The refused purchase leaves the shown balance, the listing and the client's hair
            // dictionary untouched.
            Assert.Equal(shown, Label("ShopWindow/MoneyLab"));
            Assert.True(Lists("ShopWindow/shopScrollView", "11034") && !ItemConfig.hairItemDic.ContainsKey(11034));
            // The server keeps the lowered balance and records no ownership.
            Assert.Equal(10, a.Gold);
            Assert.DoesNotContain("3_11034", a.Owned);
        }
    }

    [Fact]
    public void BuyingGoldIsAnsweredUnpaidAndTheBalanceStays()
    {
        using (var h = new Harness())
        {
            // Opening through the gold button lands directly on the gold tab.
            Account a = Open(h, "OnClickMoneyShop");
            int gold = a.Gold;
            // Starting a gold purchase shows the waiting window and stores the chosen product id.
            h.Do("click ShopWindow/moneyScroll/0 OnClickBuyMoney");
            Assert.True(h.Shown("BuyLoadingWindow"));
            Assert.Equal("1000000101", UserInfo.GetUserInfo.MoneyId);
            h.Do("send PisApplication BuyAppStoreSuccess receipt-1");
            Assert.True(h.Until(() => h.Log.Contains("收据不能验证")));     // type 13 refused: the receipt is not verified
            // A refused receipt does not close the waiting window; only the failure message that
            // follows does.
            Assert.True(h.Shown("BuyLoadingWindow"));
            h.Do("send PisApplication BuyAppStoreFailed");
            Assert.True(h.Until(() => !h.Shown("BuyLoadingWindow")));
            // Both answers close the waiting window, and each trade id is kept in
            // StartConfig.AlipayIdArray.
            foreach (string answer in new[] { "PaymentSuccess", "PaymentUnsure" })
            {
                h.Do("click ShopWindow/moneyScroll/1 OnClickBuyMoney", "send PisApplication " + answer + " trade-" + answer);
                Assert.True(h.Until(() => !h.Shown("BuyLoadingWindow")));     // type 22 answers 2201, unpaid
                Assert.Contains("trade-" + answer, StartConfig.AlipayIdArray);
            }
            h.Do("click ShopWindow/moneyScroll/4 OnClickBuyMoney", "send PisApplication PaymentFail trade-3");
            Assert.True(h.Until(() => !h.Shown("BuyLoadingWindow")));
            // No route here credits gold: the server, the client's UserInfo and the label all keep
            // the starting balance.
            Assert.Equal(gold, a.Gold);
            Assert.Equal(gold, UserInfo.GetUserInfo.Gold);
            Assert.Equal(gold.ToString(), Label("ShopWindow/MoneyLab"));
        }
    }
}
