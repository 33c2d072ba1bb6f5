using System.Linq;
using UnityEngine;
using GameServer;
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
            Assert.Contains("info_0015", h.Screen());
            h.Do("click MessageBoxWindow OnClickOk");
            Assert.True(h.Until(() => h.Shown("CreateRoleWindow")));
            Assert.False(h.Shown("CreateAccountWindow"));
            Account guest = h.Server.Accounts.Values.Single();
            Assert.True(guest.Guest);
            Assert.Equal(guest.AuthorizeId, UserInfo.GetUserInfo.Authorize_id);
            Assert.Equal(guest.Gold, UserInfo.GetUserInfo.Gold);
        }
    }
}
