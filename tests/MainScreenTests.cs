/*
 * Covers the main screen after login: the role carousel, the sign-in and missions panel, share
 * rewards, the background picker and the navigation buttons. Each test starts a fresh Harness;
 * QQLoginWithRoles seeds an account, its roles and any missions already done on the server before
 * logging in, and GuestLogin goes through the fast login instead. Rewards are checked as sums of
 * the server's StartGold and ShareReward and fixed amounts against the server's Account, and the
 * client's labels are compared with it. The background test restarts the app and server to check
 * the choice and the balance are kept from one start to the next.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using GameServer;
using Xunit;

// The main screen, the daily sign-in and missions panel, the background picker and the navigation.
public class MainScreenTests
{
    // A QQ player whose account already holds roles on the server (made there, as the role-create
    // request would), logged in from the start.
    static Account QQLoginWithRoles(Harness h, int roles, params string[] missionsDone)
    {
        // The serial number file and the account key "device3|2" tie this device to the seeded QQ
        // account.
        File.WriteAllText(Path.Combine(h.Dir, "serial_number.txt"), "device3");
        var a = new Account { SerialNumber = "device3", Platform = "2", AuthorizeId = "30001", Gold = 500, Tokens = 20, Day = DateTime.Today };
        // Lets a test begin with missions already done, such as "3" and "4", so a single share
        // finishes the set.
        a.MissionsDone.UnionWith(missionsDone);
        h.Server.Accounts["device3|2"] = a;
        string[] parts = { "material_face_id=10002", "material_hair_id=11011", "material_eyebrow_id=12015", "material_eye_id=13011",
            "material_nose_id=14002", "material_mouth_id=15014", "material_skincolor=21001", "material_feature_id=", "material_glasses_id=",
            "material_upper_clothes_id=18021", "material_lower_clothes_id=19021", "material_shoes_id=20001" };
        // Role ids are "20000" plus the index: two roles give 200000 and 200001.
        for (int i = 0; i < roles; i++)
            h.Server.Roles["20000" + i] = new Role { Id = "20000" + i, Owner = a.AuthorizeId, Name = "Ann" + i, Sex = "0",
                Parts = parts.ToDictionary(p => p.Split('=')[0], p => p.Split('=')[1]) };
        Assert.True(h.Until(() => UserInfo.GetUserInfo.WorkServerIP != ""));
        h.Do("click CreateAccountWindow OnClickQQLogin");
        // Login is complete only when the main window shows, every seeded role is listed, and no
        // loading window is left.
        Assert.True(h.Until(() => h.Shown("MainWindow") && RoleManager.sInstance.GetRoleList().Count == roles && !h.Shown("LoadingWindow")));
        return a;
    }

    // A guest (fast login) who has been here before, so the login leads to the main screen.
    static Account GuestLogin(Harness h)
    {
        Assert.True(h.Until(() => UserInfo.GetUserInfo.WorkServerIP != ""));
        // Fast login asks a question first; its OK button has to be clicked before the main window
        // can open.
        h.Do("click CreateAccountWindow OnClickFastLoginButton", "click MessageBoxWindow OnClickOk");
        Assert.True(h.Until(() => h.Shown("MainWindow")));
        h.Do("wait 0.5");
        Assert.True(h.Until(() => !h.Shown("LoadingWindow")));
        // Single() takes the one account the guest login made, and throws if there are none or
        // several.
        return h.Server.Accounts.Values.Single();
    }

    /// <summary>
    /// The window is looked up again at each call, because it is made anew after coming back from
    /// another screen.
    /// </summary>
    static MainWindow MainOf() { return GameObject.Find("MainWindow").GetComponents<MainWindow>().Single(); }
    static string Label(GameObject go, string path) { return go.transform.Find(path).gameObject.GetComponents<UILabel>().Single().text; }
    /// <summary>
    /// Reads the clip playing on layer 0 of the item's first role, by clip name, unlike Playing in
    /// the expression tests, which uses state names.
    /// </summary>
    static string Clip(GameObject item) { return item.GetComponentsInChildren<IRole>()[0].gameObject.GetComponents<Animator>().Single().GetCurrentAnimationClipState(0)[0].clip.name; }

    [Fact]
    public void TheCarouselShowsTheServersRolesATapPlaysAnActionAndTheHintShowsOnce()
    {
        using (var h = new Harness())
        {
            Account a = QQLoginWithRoles(h, 1);
            h.Do("click RenWuRewardWindow OnClickBack");
            MainWindow main = MainOf();
            GameObject item = main.roleScrollView.transform.Find("200000").gameObject;
            Assert.Equal("Ann0", Label(item, "NameGameObject/NameLabel"));
            // The id label puts "ID: " before the role id.
            Assert.Equal("ID: 200000", Label(item, "NameGameObject/IDLabel"));
            Assert.Equal(a.Gold.ToString(), main.goldLabel.text);
            Assert.Equal(a.Tokens.ToString(), main.tokenLabel.text);
            Assert.Equal("stand", Clip(item));
            Assert.False(main.YinDao.gameObject.activeSelf);
            h.Do("click MainWindow/roleScrollView/200000");
            // A tap plays one of three actions at random, so any of them passes.
            Assert.Contains(Clip(item), new[] { "wave", "jump", "greet" });

            // the hint comes on the first return to the main screen with the one role
            Assert.False(main.YinDaoTwo.activeSelf);
            // Going to role creation and back counts as a return to the main screen.
            h.Do("click MainWindow OnClickNew", "click CreateRoleWindow OnClickBack");
            Assert.True(h.Until(() => h.Shown("MainWindow") && MainOf().YinDaoTwo.activeSelf));
            // Tapping the role hides the hint.
            h.Do("click MainWindow/roleScrollView/200000");
            Assert.False(MainOf().YinDaoTwo.activeSelf);
            h.Do("click MainWindow OnClickNew", "click CreateRoleWindow OnClickBack");
            Assert.True(h.Until(() => h.Shown("MainWindow")));
            // After a second return and a short wait the hint is still off, so it shows only once.
            h.Do("wait 0.2");
            Assert.False(MainOf().YinDaoTwo.activeSelf);
        }
    }

    [Fact]
    public void TheSignInAndMissionPanelShowsOncePerLogin()
    {
        using (var h = new Harness())
        {
            Assert.True(h.Until(() => UserInfo.GetUserInfo.WorkServerIP != ""));
            h.Do("click CreateAccountWindow OnClickQQLogin");
            Assert.True(h.Until(() => h.Shown("RenWuRewardWindow")));
            h.Do("wait 0.2");
            Account a = h.Server.Accounts.Values.Single();
            Assert.Equal(1, a.SignDays);
            // A new account signs in on day 1: the 10 for day one from the panel's first reward
            // plus 5 for the sign-in mission.
            Assert.Equal(Server.StartGold + 10 + 5, a.Gold);
            Assert.Equal(a.Gold.ToString(), MainOf().goldLabel.text);
            Assert.Equal("1", UserInfo.GetUserInfo.LoginDays);
            RenWuRewardWindow panel = GameObject.Find("RenWuRewardWindow").GetComponents<RenWuRewardWindow>().Single();
            // The seven daily rewards, from day one to day seven.
            Assert.Equal("10 20 30 40 50 60 100", string.Join(" ", new[] { panel.OneDayMoney, panel.TwoDayMoney, panel.ThreeDayMoney,
                panel.FourDayMoney, panel.FiveDayMoney, panel.SixDayMoney, panel.SevenDayMoney }.Select(l => l.text)));
            // Each mission reads as text|gold|tokens.
            Assert.Equal("Sign in today|5|1 Share a role|20|2 Share an expression|20|2 Share a photo|20|2", string.Join(" ", new[] {
                (panel.introductionOne, panel.ShareMoneyOne, panel.TokenOne), (panel.introductionTwo, panel.ShareMoneyTwo, panel.TokenTwo),
                (panel.introductionThree, panel.ShareMoneyThree, panel.TokenThree), (panel.introductionFour, panel.ShareMoneyFour, panel.TokenFour) }
                .Select(m => m.Item1.text + "|" + m.Item2.text + "|" + m.Item3.text)));
            // Only the sign-in mission is ticked after the first login.
            Assert.Equal("True False False False", string.Join(" ", new[] { panel.GouOne, panel.GouTwo, panel.GouThree, panel.GouFour }.Select(g => g.activeSelf)));

            h.Do("click RenWuRewardWindow OnClickBack");
            Assert.True(h.Until(() => !h.Shown("RenWuRewardWindow")));
            // A later return to the main screen in the same login does not show the panel again.
            h.Do("click MainWindow OnClickNew", "click CreateRoleWindow OnClickBack");
            Assert.True(h.Until(() => h.Shown("MainWindow")));
            h.Do("wait 0.5");
            Assert.False(h.Shown("RenWuRewardWindow"));
        }
    }

    [Fact]
    public void ASharedRoleTicksItsMissionPaysTheShareAndTheLastMissionBringsTheBonus()
    {
        using (var h = new Harness())
        {
            // Missions 3 and 4 start done, so sharing a role, mission 2, finishes them all and
            // adds the bonus mission 5.
            Account a = QQLoginWithRoles(h, 2, "3", "4");
            h.Do("click RenWuRewardWindow OnClickBack");
            int gold = a.Gold, tokens = a.Tokens;
            h.Do("click MainWindow OnClickShare");
            Assert.True(h.Until(() => h.Shown("ChangeRoleWindow")));
            // The native share result is delivered as the OnClickShareGetMoney message to
            // PisApplication.
            h.Do("send PisApplication OnClickShareGetMoney 2");
            Assert.True(h.Until(() => h.Shown("RenWuRewardWindow") && a.MissionsDone.Contains("5")));
            RenWuRewardWindow panel = GameObject.Find("RenWuRewardWindow").GetComponents<RenWuRewardWindow>().Single();
            Assert.True(panel.GouTwo.activeSelf && panel.GouThree.activeSelf && panel.GouFour.activeSelf);
            Assert.Equal(1, a.SharesToday);
            // Gold: one share reward, 20 for mission 2 and 50 for the bonus; tokens: 2 for mission
            // 2 and 5 for the bonus.
            Assert.Equal(gold + Server.ShareReward + 20 + 50, a.Gold);
            Assert.Equal(tokens + 2 + 5, a.Tokens);
            Assert.True(h.Until(() => UserInfo.GetUserInfo.Gold == a.Gold && UserInfo.GetUserInfo.Gold_token == a.Tokens));
            PisApplication app = GameObject.Find("PisApplication").GetComponents<PisApplication>().Single();
            // The client keeps the server's daily share limit and reward per share.
            Assert.Equal(Server.ShareLimit, app.everydayTimes);
            Assert.Equal(Server.ShareReward, app.everyTimesMoney);
        }
    }

    [Fact]
    public void AFreeBackgroundIsKeptAcrossStartsAndAPaidOneIsBoughtOrRefused()
    {
        using (var h = new Harness("isFirstPlay=1\nisFirstLogin=1\n"))
        {
            Account a = GuestLogin(h);
            const string picker = "MainWindow/parentTransform/displayPrefab(Clone)/";
            // the picker lists 22001 22002 | 22003 22101 22102 (paid)
            h.Do("click MainWindow OnClickChangeBackgroundShop", "click " + picker + "PointPanel MoveRight", "click " + picker + "moneyBuyButton");
            Assert.Equal("bg_22002", MainOf().MainBackgroundTexture.mainTexture.name);
            // The server saves the choice; the next start has to show it.
            Assert.True(h.Until(() => a.Background == "22002"));
            // Restart starts the app and the server again with the same state file, so the account
            // survives.
            h.Restart();
            // After the restart the server holds a new Account object, so a is rebound to it.
            a = GuestLogin(h);
            Assert.Equal("bg_22002", MainOf().MainBackgroundTexture.mainTexture.name);

            h.Do("click MainWindow OnClickChangeBackgroundShop", "click " + picker + "PointPanel MoveRight");
            // 22003 costs 50.
            Assert.Equal("50", MainOf().transform.Find("parentTransform/displayPrefab(Clone)/moneyLabel").gameObject.GetComponents<UILabel>().Single().text);
            h.Do("click " + picker + "moneyBuyButton");
            // info_0032 on screen marks the purchase as done, as in the expression buy test.
            Assert.True(h.Until(() => h.Screen().Contains("info_0032")));
            Assert.Equal("bg_22003", MainOf().MainBackgroundTexture.mainTexture.name);
            // The guest started at StartGold, so buying 22003 leaves StartGold - 50.
            Assert.Equal(Server.StartGold - 50, a.Gold);
            Assert.Equal(a.Gold.ToString(), MainOf().goldLabel.text);
            // The choice is kept both on the server and in the local StartConfig.
            Assert.True(h.Until(() => a.Background == "22003" && StartConfig.TheMainBackground == "22003"));

            // the prompt tapped away late, then the picker opened: the back key stays with the picker
            h.Do("wait 2.4", "click PromptBoxWindow OnClickHideDown", "click MainWindow OnClickChangeBackgroundShop", "wait 0.5", "key Escape", "wait 0.5");
            // The role manager would open if Escape had reached the main screen.
            Assert.False(h.Shown("RoleManagerWindow"));
            // The server balance is set below the price of the next paid background so that the
            // purchase is refused.
            a.Gold = 10;
            h.Do("click " + picker + "PointPanel MoveRight", "click " + picker + "moneyBuyButton");
            // info_0031 is the refusal; no loading window is left and neither the background nor
            // the gold changes.
            Assert.True(h.Until(() => h.Screen().Contains("info_0031")));
            Assert.False(h.Shown("LoadingWindow"));
            Assert.Equal("bg_22003", MainOf().MainBackgroundTexture.mainTexture.name);
            Assert.Equal(10, a.Gold);

            // the bought background and the balance are there at the next start
            h.Restart();
            a = GuestLogin(h);
            Assert.Equal("bg_22003", MainOf().MainBackgroundTexture.mainTexture.name);
            // The balance of 10 set on the server shows after the restart.
            Assert.Equal("10", MainOf().goldLabel.text);
            Assert.Contains("17_22003", a.Owned);
        }
    }

    [Fact]
    public void APendingAlipayTradeIsCheckedWhenTheSignInPanelShowsAndUnpaidLeavesTheBalance()
    {
        using (var h = new Harness("isFirstPlay=1\nAlipayIdArray=trade42\n"))
        {
            // StartConfig reads the AlipayIdArray setting into tempAlipayString at start.
            Assert.Equal("trade42", StartConfig.tempAlipayString);
            Assert.True(h.Until(() => UserInfo.GetUserInfo.WorkServerIP != ""));
            h.Do("click CreateAccountWindow OnClickQQLogin");
            Assert.True(h.Until(() => h.Shown("RenWuRewardWindow")));
            // the server's answer to request 23 names the trade, which leaves the player's settings
            Assert.True(h.Until(() => !File.ReadAllText(Path.Combine(h.Dir, "StartConfig.txt")).Contains("trade42")));
            h.Do("wait 0.5");
            Account a = h.Server.Accounts.Values.Single();
            Assert.Equal(Server.StartGold + 10 + 5, a.Gold);     // the sign-in and its mission only
            Assert.Equal(a.Gold.ToString(), MainOf().goldLabel.text);
            // No purchase prompt: the unpaid trade adds nothing.
            Assert.DoesNotContain("info_0032", h.Screen());
        }
    }

    [Fact]
    public void TheCentredRoleIsNamedASwipeCentresTheOtherAndATapPlaysOnIt()
    {
        using (var h = new Harness())
        {
            QQLoginWithRoles(h, 2);
            h.Do("click RenWuRewardWindow OnClickBack");
            MainWindow main = MainOf();
            // Ids are read from the client's role list, whose order decides which role is centred
            // first.
            string first = RoleManager.sInstance.GetRoleList()[0].Id, second = RoleManager.sInstance.GetRoleList()[1].Id;
            GameObject one = main.roleScrollView.transform.Find(first).gameObject, two = main.roleScrollView.transform.Find(second).gameObject;
            Assert.Equal(h.Server.Roles[first].Name + " " + first, main.nameLabel.text + " " + main.idLabel.text);
            // Dragging from x 800 to x 200 swipes left and centres the second role, and the labels
            // follow it.
            h.Do("drag 800 900 200 900");
            Assert.Equal(h.Server.Roles[second].Name + " " + second, main.nameLabel.text + " " + main.idLabel.text);
            h.Do("click MainWindow/roleScrollView/" + second);
            Assert.Contains(Clip(two), new[] { "wave", "jump", "greet" });
            // Only the tapped role plays; the other stays on stand.
            Assert.Equal("stand", Clip(one));
        }
    }

    [Fact]
    public void EachNavigationButtonOpensItsScreenAndTheBackKeyOpensTheRoleManager()
    {
        using (var h = new Harness())
        {
            QQLoginWithRoles(h, 2);
            h.Do("click RenWuRewardWindow OnClickBack");
            // Each button paired with the window it opens; Share and Change both open
            // ChangeRoleWindow, and Shop and MoneyShop both open ShopWindow.
            var screens = new[] { ("OnClickDownload", "DownloadWindow"), ("OnClickRoleManager", "RoleManagerWindow"), ("OnClickShare", "ChangeRoleWindow"),
                ("OnClickChange", "ChangeRoleWindow"), ("OnClickNew", "CreateRoleWindow"), ("OnClickTakePhoto", "AndroidCutScreenWindow"),
                ("OnClickExpression", "ExpressionNewWindow"), ("OnClickShop", "ShopWindow"), ("OnClickMoneyShop", "ShopWindow") };
            foreach (var (button, window) in screens)
            {
                h.Do("click MainWindow " + button);
                // The button name is the failure message, so a failing pair is named.
                Assert.True(h.Until(() => h.Shown(window) && !h.Shown("MainWindow")), button);
                // GoToHome brings back the main window before the next button is clicked.
                h.Do("click PisApplication GoToHome");
                Assert.True(h.Until(() => h.Shown("MainWindow") && !h.Shown(window)), button);
            }
            // On the main screen the back key opens the role manager.
            h.Do("key Escape");
            Assert.True(h.Until(() => h.Shown("RoleManagerWindow")));
        }
    }
}
