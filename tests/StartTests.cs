/*
 * Runs the start and login flow against a local server and checks each path it can take. These
 * paths are the server-address lookup, guest fast login, forced and newer-version prompts, a guest
 * coming back, sign-in through each social platform, an automatic login after a restart, a missing
 * or silent server, and the back key. Most tests first wait for WorkServerIP, because no login can
 * start before the lookup fills it in. Restart reopens the app on the same server, which lets
 * later logins be compared with the account created earlier.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using GameServer;
using cn.sharesdk.unity3d;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartLooksUpTheServerAndShowsTheLoginScreen()
    {
        using (var h = new Harness())
        {
            Assert.True(h.Until(() => h.Shown("CreateAccountWindow") && UserInfo.GetUserInfo.WorkServerIP != ""));
            Assert.EndsWith("/api", UserInfo.GetUserInfo.WorkServerIP);
            // Screen returns text describing what is shown, so Contains checks that the login
            // window is among it.
            Assert.Contains("CreateAccountWindow", h.Screen());
        }
    }

    [Fact]
    public void FastLoginAsANewGuestOpensRoleCreation()
    {
        using (var h = new Harness())
        {
            Assert.True(h.Until(() => UserInfo.GetUserInfo.WorkServerIP != ""));
            h.Do("click CreateAccountWindow OnClickFastLoginButton");
            // The guest path asks for confirmation before creating the account.
            Assert.Contains("info_0015", h.Screen());
            h.Do("click MessageBoxWindow OnClickOk");
            Assert.True(h.Until(() => h.Shown("CreateRoleWindow")));
            Assert.False(h.Shown("CreateAccountWindow"));
            Account guest = h.Server.Accounts.Values.Single();
            Assert.True(guest.Guest);
            // The client's id and gold must match the account the server created.
            Assert.Equal(guest.AuthorizeId, UserInfo.GetUserInfo.Authorize_id);
            Assert.Equal(guest.Gold, UserInfo.GetUserInfo.Gold);
        }
    }

    /// <summary>
    /// Finds the box by name and reads the single UILabel on its contentLabel child.
    /// </summary>
    static string Content(string box) { return GameObject.Find(box).transform.Find("contentLabel").gameObject.GetComponents<UILabel>().Single().text; }

    [Fact]
    public void ForcedUpdateShowsTheBoxWhoseOkQuits()
    {
        using (var h = new Harness(forceUpdate: true))
        {
            // With forceUpdate the harness makes the start require an update, so this box shows
            // instead of the login screen.
            Assert.True(h.Until(() => h.Shown("MessageBoxWindow")));
            Assert.Equal("info_0093", Content("MessageBoxWindow"));
            h.Do("click MessageBoxWindow OnClickOk");
            Assert.True(Player.QuitRequested);
        }
    }

    [Fact]
    public void NewerVersionShowsItsPromptOnTheMainScreen()
    {
        // Stored settings mark the tutorial as already played, so the app starts at the login
        // screen.
        using (var h = new Harness("isFirstPlay=1\nisFirstLogin=1\n", newVersion: true))
        {
            Assert.True(h.Until(() => UserInfo.GetUserInfo.WorkServerIP != ""));
            // The version prompt must not appear at the login screen, only after reaching the main
            // screen.
            Assert.False(h.Shown("PromptBoxWindow"));
            h.Do("click CreateAccountWindow OnClickFastLoginButton", "click MessageBoxWindow OnClickOk");
            Assert.True(h.Until(() => h.Shown("MainWindow") && h.Shown("PromptBoxWindow")));
            Assert.Equal("info_0092", Content("PromptBoxWindow"));
            // The prompt closes by itself, with no input.
            Assert.True(h.Until(() => !h.Shown("PromptBoxWindow")));
        }
    }

    [Fact]
    public void AGuestsLaterFastLoginOpensTheMainScreen()
    {
        using (var h = new Harness())
        {
            Assert.True(h.Until(() => UserInfo.GetUserInfo.WorkServerIP != ""));
            h.Do("click CreateAccountWindow OnClickFastLoginButton", "click MessageBoxWindow OnClickOk");
            Assert.True(h.Until(() => h.Shown("CreateRoleWindow")));
            h.Restart();
            Assert.True(h.Until(() => UserInfo.GetUserInfo.WorkServerIP != ""));
            h.Do("click CreateAccountWindow OnClickFastLoginButton", "click MessageBoxWindow OnClickOk");
            // The second fast login skips role creation and the reward window and reaches the main
            // screen showing 500 gold.
            Assert.True(h.Until(() => h.Screen().Contains("goldLabel label:\"500\"")));
            Assert.False(h.Shown("CreateRoleWindow") || h.Shown("RenWuRewardWindow"));
            // The device's guest account is reused rather than a second one created.
            Assert.Single(h.Server.Accounts);
        }
    }

    [Theory]
    [InlineData("OnClickQQLogin", PlatformType.QZone, TTYPE.QZone)]
    [InlineData("OnClickWeChatLogin", PlatformType.WeChat, TTYPE.WeChat)]
    [InlineData("OnClickWeiBoLogin", PlatformType.SinaWeibo, TTYPE.SinaWeibo)]
    public void SocialSignInLogsInForThatPlatformWithItsDailyMissions(string button, PlatformType platform, TTYPE type)
    {
        using (var h = new Harness())
        {
            Assert.True(h.Until(() => UserInfo.GetUserInfo.WorkServerIP != ""));
            h.Do("click CreateAccountWindow " + button);
            // The main screen's OneDayMoney label reading 10 marks the end of login.
            Assert.True(h.Until(() => h.Screen().Contains("OneDayMoney label:\"10\"")));
            Account a = h.Server.Accounts.Values.Single();
            Assert.False(a.Guest);
            // The server stores the platform as the enum's integer in text.
            Assert.Equal(((int)type).ToString(), a.Platform);
            Assert.Equal(ShareSDK.UserId(platform), a.Username);
            Assert.Equal(type, UserInfo.GetUserInfo.tp);
            Assert.Equal(a.AuthorizeId, StartConfig.GetStartData("theUserId"));
            // Five daily quests arrive, and the first is already marked done.
            Assert.Equal(5, UserInfo.GetUserInfo.DQ.QuestList.Count);
            Assert.True(UserInfo.GetUserInfo.DQ.QuestList[0].haveDone);
            Assert.Contains("goldLabel label:\"" + a.Gold + "\"", h.Screen());
            Assert.False(h.Shown("LoadingWindow"));
        }
    }

    [Fact]
    public void QuickLoginAtStartBringsBackTheDevicesQQAccount()
    {
        using (var h = new Harness())
        {
            Assert.True(h.Until(() => UserInfo.GetUserInfo.WorkServerIP != ""));
            h.Do("click CreateAccountWindow OnClickQQLogin");
            Assert.True(h.Until(() => h.Shown("MainWindow")));
            h.Restart();
            // Moving the server's date one day ahead makes this login count as the second day.
            h.Server.Today = () => DateTime.Today.AddDays(1);
            // no input: the stored user starts a device login by itself, answered with the device's QQ account, signed in for day 2
            Assert.True(h.Until(() => h.Shown("MainWindow") && h.Shown("RenWuRewardWindow") && !h.Shown("LoadingWindow")));
            Account a = h.Server.Accounts.Values.Single();
            Assert.Equal(a.AuthorizeId, UserInfo.GetUserInfo.Authorize_id);
            Assert.Equal(TTYPE.QZone, UserInfo.GetUserInfo.tp);
            Assert.Equal("2", UserInfo.GetUserInfo.LoginDays);
            Assert.Equal(a.Gold, UserInfo.GetUserInfo.Gold);
            Assert.False(h.Shown("CreateRoleWindow"));
        }
    }

    [Fact]
    public void WithoutTheServerTheErrorPromptShowsAndTheAppGoesBackToLogin()
    {
        using (var h = new Harness(server: false))
        {
            Assert.True(h.Until(() => h.Shown("PromptBoxWindowFunction")));
            Assert.Equal("info_0025", Content("PromptBoxWindowFunction"));
            // The reference is taken before the prompt closes so that its later destruction can be
            // seen: Unity objects compare equal to null once destroyed. A freshly built
            // CreateAccountWindow must then be shown.
            GameObject login = GameObject.Find("CreateAccountWindow");
            Assert.True(h.Until(() => !h.Shown("PromptBoxWindowFunction")));
            Assert.True(h.Until(() => login == null && h.Shown("CreateAccountWindow")));
            Assert.Equal(ApplicationState.AS_Login, ApplicationStateManager.sInstance.CurrentState);
        }
    }

    [Fact]
    public void AServerThatStopsAnsweringTimesOutBackToLoginWhereAFastLoginWorksOnceItAnswers()
    {
        using (var h = new Harness(server: false))
        {
            // The silent listener takes the port the app expects, so connections succeed but no
            // reply ever comes.
            int port = new Uri(StartConfig.GetStartData("LoginIp")).Port;
            var silent = new TcpListener(IPAddress.Loopback, port);
            silent.Start();
            Server server = null;
            try
            {
                GameObject login = null;
                Assert.True(h.Until(() => (login = GameObject.Find("CreateAccountWindow")) != null));
                // The prompt must stay away through the first, longer wait and then appear within
                // the short one after it, which pins when the unanswered request gives up.
                Assert.False(h.Until(() => h.Shown("PromptBoxWindowFunction"), 14));
                Assert.True(h.Until(() => h.Shown("PromptBoxWindowFunction"), 3));
                Assert.Equal("info_0025", Content("PromptBoxWindowFunction"));
                Assert.True(h.Until(() => login == null && h.Shown("CreateAccountWindow") && !h.Shown("PromptBoxWindowFunction")));
                // the start's lookup stays unanswered while the server answers new requests again
                using (Socket held = silent.AcceptSocket())
                {
                    silent.Stop();
                    server = Server.Start(port, Player.ResourcesRoot, h.StateFile);
                    h.Do("click CreateAccountWindow OnClickFastLoginButton", "click MessageBoxWindow OnClickOk");
                    Assert.True(h.Until(() => h.Shown("CreateRoleWindow")));
                    Assert.Equal(server.Accounts.Values.Single().AuthorizeId, UserInfo.GetUserInfo.Authorize_id);
                }
            }
            finally
            {
                // Runs on every exit, so the port is released even when an assertion fails.
                silent.Stop();
                if (server != null) server.Stop();
            }
        }
    }

    [Fact]
    public void TheBackKeyQuitsOnTheLoginScreen()
    {
        using (var h = new Harness())
        {
            Assert.True(h.Until(() => h.Shown("CreateAccountWindow") && UserInfo.GetUserInfo.WorkServerIP != ""));
            h.Do("key Escape");
            Assert.True(Player.QuitRequested);
        }
    }
}
