/*
 * Drives the role manager, head portrait and role download windows against the harness's server.
 * Each test logs in a returning player whose account and roles were put straight into the server's
 * tables. It then clicks through one window and checks the window's labels and sprites, the
 * client's RoleManager and UserInfo state, and the server's records. The helpers build on one
 * another: OpenRoleManager and OpenDownload both call LoginWithRoles, which in turn uses AddRole
 * to seed the roles.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using GameServer;
using Xunit;

// The role manager (grid, create tile, rename, delete, log off), the head portrait and the download of
// another player's role.
public class RoleManagerTests
{
    /// <summary>
    /// Part settings for seeded roles. Entries with nothing after '=' still become keys, with empty
    /// values.
    /// </summary>
    static readonly string[] FreeLook = { "material_face_id=10002", "material_hair_id=11011", "material_eyebrow_id=12015", "material_eye_id=13011",
        "material_nose_id=14002", "material_mouth_id=15014", "material_skincolor=21001", "material_feature_id=", "material_glasses_id=",
        "material_upper_clothes_id=18021", "material_lower_clothes_id=19021", "material_shoes_id=20001" };

    const string Settings = "isFirstPlay=1\nisFirstLogin=1\n";

    static Role AddRole(Harness h, string id, string owner, string name, string hair = "11011")
    {
        // Every role starts from FreeLook, and only its hair id is replaced afterwards.
        Role r = new Role { Id = id, Owner = owner, Name = name, Sex = "0", Parts = FreeLook.ToDictionary(p => p.Split('=')[0], p => p.Split('=')[1]) };
        r.Parts["material_hair_id"] = hair;
        // The role is stored under the server's lock, and the same object is returned, so a test
        // can keep changing it.
        lock (h.Server) return h.Server.Roles[id] = r;
    }

    // A player who has been here before with the given roles on the server, logged in to the main screen:
    // a guest by the fast login, or a QQ player.
    static Account LoginWithRoles(Harness h, bool qq, params string[] names)
    {
        // The serial number file makes the client log in as device4, the account set up next.
        File.WriteAllText(Path.Combine(h.Dir, "serial_number.txt"), "device4");
        string platform = qq ? "2" : "1";
        // Accounts are keyed by serial number and platform, for example "device4|1" for a guest.
        // Gold starts at 500, the base the price checks subtract from.
        Account a = h.Server.Accounts["device4|" + platform] = new Account { SerialNumber = "device4", Platform = platform, AuthorizeId = "40001", Guest = !qq, Gold = 500, Tokens = 20 };
        // Role ids come from concatenation: the first role is "200000", the id used in the grid
        // paths below.
        for (int i = 0; i < names.Length; i++) AddRole(h, "20000" + i, a.AuthorizeId, names[i]);
        Assert.True(h.Until(() => UserInfo.GetUserInfo.WorkServerIP != ""));
        if (qq) h.Do("click CreateAccountWindow OnClickQQLogin");
        else h.Do("click CreateAccountWindow OnClickFastLoginButton", "click MessageBoxWindow OnClickOk");
        // Waiting for the loading window to close as well means later clicks don't land during the
        // login's loading.
        Assert.True(h.Until(() => h.Shown("MainWindow") && RoleManager.sInstance.GetRoleList().Count == names.Length && !h.Shown("LoadingWindow")));
        // A QQ login opens the reward window, which is dismissed so that the main screen is free.
        if (qq) h.Do("click RenWuRewardWindow OnClickBack");
        return a;
    }

    static Account OpenRoleManager(Harness h, params string[] names)
    {
        Account a = LoginWithRoles(h, false, names);
        h.Do("click MainWindow OnClickRoleManager");
        Assert.True(h.Until(() => h.Shown("RoleManagerWindow")));
        return a;
    }

    static Account OpenDownload(Harness h)
    {
        Account a = LoginWithRoles(h, false, "Ann");
        // A second account owns the roles that get downloaded, so they aren't the player's own.
        Account other = h.Server.Accounts["other|0"] = new Account { SerialNumber = "other", Platform = "0", AuthorizeId = "40002", Guest = true };
        AddRole(h, "300001", other.AuthorizeId, "Zoe");
        AddRole(h, "300002", other.AuthorizeId, "Yan", "11013");   // hair for sale, 30 gold
        h.Do("click MainWindow OnClickDownload");
        Assert.True(h.Until(() => h.Shown("DownloadWindow")));
        return a;
    }

    /// <summary>
    /// Both helpers use Single, so they fail unless exactly one label or sprite sits on the object.
    /// </summary>
    static string Text(string path) { return GameObject.Find(path).GetComponents<UILabel>().Single().text; }
    /// <summary>
    /// Returns the sprite name drawn at the path.
    /// </summary>
    static string Sprite(string path) { return GameObject.Find(path).GetComponents<UISprite>().Single().spriteName; }

    [Fact]
    public void TheGridShowsEveryRoleAndTheCreateTileOpensRoleCreation()
    {
        using (var h = new Harness(Settings))
        {
            OpenRoleManager(h, "Ann", "Bea");
            // Each tile is named after its role's id.
            Assert.Equal("Ann", Text("RoleManagerWindow/theGrid/200000/NameLabel"));
            Assert.Equal("ID:200001", Text("RoleManagerWindow/theGrid/200001/idLabel"));
            // A hair sprite name is the hair id with "_1" added: hair 11011 gives "11011_1".
            Assert.Equal("11011_1", Sprite("RoleManagerWindow/theGrid/200001/RoleObject/NGUIRole/forntHairObject"));
            // The create tile sits under id 100, after the role tiles.
            Assert.Equal("新建人物", Text("RoleManagerWindow/theGrid/100/NameLabel"));
            // The first role is selected when the window opens.
            Assert.Equal("200000", RoleManager.sInstance.CurrentSelectRole.Id);
            h.Do("click RoleManagerWindow/theGrid/200001 OnSelectChangeRole");
            Assert.Equal("200001", RoleManager.sInstance.CurrentSelectRole.Id);
            h.Do("click RoleManagerWindow/theGrid/100 OnSelectChangeRole");
            // Selecting the create tile opens role creation and closes the manager.
            Assert.True(h.Until(() => h.Shown("CreateRoleWindow") && !h.Shown("RoleManagerWindow")));
        }
    }

    [Fact]
    public void RenameChangesTheTileAndTheServersRole()
    {
        using (var h = new Harness(Settings))
        {
            OpenRoleManager(h, "Ann");
            h.Do("click RoleManagerWindow OnClickReset");
            // The rename panel shows the selected role's model.
            Assert.Equal("11011_1", Sprite("RoleManagerWindow/resetNameObject/forntHairObject"));
            h.Do("type RoleManagerWindow/resetNameInput Bob", "click RoleManagerWindow OnClickOKResetName");
            // The wait ends only once the tile shows the new name and loading is over, so the
            // server has answered by then.
            Assert.True(h.Until(() => Text("RoleManagerWindow/theGrid/200000/NameLabel") == "Bob" && !h.Shown("LoadingWindow")));
            Assert.Equal("Bob", h.Server.Roles["200000"].Name);
            Assert.Equal("Bob", RoleManager.sInstance.GetRole("200000").Name);
            // Once the rename succeeds, the rename panel is destroyed, not just hidden.
            Assert.Null(GameObject.Find("RoleManagerWindow/resetNameObject"));
        }
    }

    [Fact]
    public void DeleteAsksWithTheNameThenRemovesTheTileAndTheServersRole()
    {
        using (var h = new Harness(Settings))
        {
            OpenRoleManager(h, "Ann", "Bea");
            h.Do("click RoleManagerWindow OnClickDelete");
            // The confirmation shows the selected role's name, which is the first role at this
            // point.
            Assert.Equal("info_0024", Text("MessageBoxWindow/contentLabel"));
            Assert.Equal("Ann", Text("MessageBoxWindow/titleNameLabel"));
            h.Do("click MessageBoxWindow OnClickOk");
            Assert.True(h.Until(() => !h.Server.Roles.ContainsKey("200000") && !h.Shown("LoadingWindow")));
            Assert.Null(GameObject.Find("RoleManagerWindow/theGrid/200000"));
            // After the delete, the remaining role becomes the selected one.
            Assert.Equal("200001", RoleManager.sInstance.CurrentSelectRole.Id);
            Assert.Single(RoleManager.sInstance.GetRoleList());
        }
    }

    [Fact]
    public void LogOffForgetsTheStoredUserAndQuits()
    {
        using (var h = new Harness(Settings))
        {
            Account a = LoginWithRoles(h, true, "Ann");
            // The login stored the account's id under theUserId in the start config.
            Assert.Equal(a.AuthorizeId, StartConfig.GetStartData("theUserId"));
            h.Do("click MainWindow OnClickRoleManager", "click RoleManagerWindow OnClickLogOff");
            Assert.Equal("info_0026", Text("MessageBoxWindow/contentLabel"));
            h.Do("click MessageBoxWindow OnClickOk");
            Assert.True(Player.QuitRequested);
            // After log off, the key stays in StartConfig.txt with an empty value.
            Assert.Contains("theUserId=\n", File.ReadAllText(Path.Combine(h.Dir, "StartConfig.txt")));
        }
    }

    [Fact]
    public void TheHeadPortraitIsWrittenOverTheHeadsRectangle()
    {
        using (var h = new Harness(Settings))
        {
            OpenRoleManager(h, "Ann");
            h.Do("click RoleManagerWindow OnClickHead");
            Assert.True(h.Until(() => h.Shown("HeadGenerationWindow")));
            Assert.Equal("11011_1", Sprite("HeadGenerationWindow/roleObject/forntHairObject"));
            HeadGenerationWindow head = GameObject.Find("HeadGenerationWindow").GetComponents<HeadGenerationWindow>().Single();
            string png = Path.Combine(GlobalSetting.GetSaveShotPath(), "headShotImage.png");
            // The portrait is ready once its file exists and the window's text object is active,
            // with a wait limit of 5 passed to Until.
            Assert.True(h.Until(() => File.Exists(png) && head.textObject.activeSelf, 5));
            Assert.Equal((400, 400), Harness.PngSize(png));     // the head's rectangle in the window's prefab
            h.Do("click HeadGenerationWindow OnClickBack");
            Assert.True(h.Until(() => h.Shown("RoleManagerWindow") && !h.Shown("HeadGenerationWindow")));
        }
    }

    [Fact]
    public void ARoleWhosePartsAreOwnedIsDownloadedAndShown()
    {
        using (var h = new Harness(Settings))
        {
            Account a = OpenDownload(h);
            // No role model is shown before a download.
            Assert.Null(GameObject.Find("DownloadWindow/dowloadRoleObject"));
            h.Do("type DownloadWindow/roleIdInput 300001", "click DownloadWindow/okButton OnClickDownload");
            Assert.True(h.Until(() => GameObject.Find("DownloadWindow/dowloadRoleObject/forntHairObject") != null && Sprite("DownloadWindow/dowloadRoleObject/forntHairObject") == "11011_1"));
            Assert.NotNull(GameObject.Find("DownloadWindow/downloadAfterObject"));
            // The download makes a new server role owned by the player, and the client's list gets
            // that copy's id, not the source's 300001.
            Role copy = h.Server.Roles.Values.Single(r => r.Owner == a.AuthorizeId && r.Name == "Zoe");
            Assert.Equal(copy.Id, RoleManager.sInstance.GetRoleList().Single(r => r.Name == "Zoe").Id);
            // All of Zoe's parts are already owned, so no gold is taken.
            Assert.Equal(500, a.Gold);
        }
    }

    [Fact]
    public void ARoleWithLackingPartsAsksThePriceAndBuysThem()
    {
        using (var h = new Harness(Settings))
        {
            Account a = OpenDownload(h);
            h.Do("type DownloadWindow/roleIdInput 300002", "click DownloadWindow/okButton OnClickDownload");
            Assert.True(h.Until(() => h.Shown("MessageBoxWindow")));
            Assert.Equal("info_0033", Text("MessageBoxWindow/contentLabel"));
            // Only the hair 11013 is lacking, so its price of 30 is asked.
            Assert.Equal("30", Text("MessageBoxWindow/numberLabel"));
            h.Do("click MessageBoxWindow OnClickOk");
            Assert.True(h.Until(() => GameObject.Find("DownloadWindow/dowloadRoleObject/forntHairObject") != null && Sprite("DownloadWindow/dowloadRoleObject/forntHairObject") == "11013_1"));
            // 500 − 30 = 470, on the server and in the client.
            Assert.Equal(470, a.Gold);
            Assert.Equal(470, UserInfo.GetUserInfo.Gold);
            // The bought hair is recorded as owned under the key "3_11013".
            Assert.Contains("3_11013", a.Owned);
            Assert.Contains(h.Server.Roles.Values, r => r.Owner == a.AuthorizeId && r.Name == "Yan");
        }
    }

    [Fact]
    public void NoSuchRoleAndOnesOwnRoleArePrompted()
    {
        using (var h = new Harness(Settings))
        {
            OpenDownload(h);
            h.Do("type DownloadWindow/roleIdInput 999", "click DownloadWindow/okButton OnClickDownload");
            // An id with no role gives info_0083.
            Assert.True(h.Until(() => h.Shown("PromptBoxWindow") && Text("PromptBoxWindow/contentLabel") == "info_0083"));
            h.Do("type DownloadWindow/roleIdInput 200000", "click DownloadWindow/okButton OnClickDownload");
            // Downloading one's own role 200000 gives info_0082 instead, and no role is added.
            Assert.True(h.Until(() => Text("PromptBoxWindow/contentLabel") == "info_0082"));
            Assert.Single(RoleManager.sInstance.GetRoleList());
            Assert.NotNull(GameObject.Find("DownloadWindow/downloadBeforeObject"));
        }
    }

    [Fact]
    public void AnEmptyIdOnlyShakesTheInput()
    {
        using (var h = new Harness(Settings))
        {
            OpenDownload(h);
            int roles = h.Server.Roles.Count;
            DownloadWindow dw = GameObject.Find("DownloadWindow").GetComponents<DownloadWindow>().Single();
            // With the input empty, the button is clicked twice, as a handler call and then as a
            // plain click.
            h.Do("click DownloadWindow/okButton OnClickDownload", "click DownloadWindow/okButton");
            TweenPosition shake = dw.roleIdInput.gameObject.GetComponents<TweenPosition>().Single();
            Assert.True(shake.enabled);
            // The shake must run once and end, leaving no play-tween on the button and putting the
            // input back where it started.
            Assert.True(h.Until(() => dw.okButton.gameObject.GetComponents<UIPlayTween>().Length == 0 && !shake.enabled, 4));
            Assert.Equal(Vector3.zero, dw.roleIdInput.transform.localPosition);
            Assert.False(h.Shown("PromptBoxWindow") || h.Shown("MessageBoxWindow"));
            // An empty id reaches neither a prompt nor the server.
            Assert.Equal(roles, h.Server.Roles.Count);
            Assert.NotNull(GameObject.Find("DownloadWindow/downloadBeforeObject"));
        }
    }

    [Fact]
    public void TheDownloadedRoleIsShared()
    {
        using (var h = new Harness(Settings))
        {
            OpenDownload(h);
            // The role is changed on the server before the download, so the client gets a male
            // role.
            h.Server.Roles["300001"].Sex = "1";     // a male role: the window's lists are the men's
            h.Do("type DownloadWindow/roleIdInput 300001", "click DownloadWindow/okButton OnClickDownload");
            Assert.True(h.Until(() => UserInfo.GetUserInfo.DownLoadUserRole != null && GameObject.Find("DownloadWindow/dowloadRoleObject") != null));
            h.Do("wait 0.1", "click DownloadWindow OnClickShare");
            // Sharing saves a shot of the role and opens the role-change window.
            Assert.True(h.Until(() => h.Shown("ChangeRoleWindow") && File.Exists(Path.Combine(GlobalSetting.GetSaveShotPath(), "changeRoleShotImage.png"))));
            string id = UserInfo.GetUserInfo.DownLoadUserRole.Id;
            // Both the share and the current selection point at the downloaded copy.
            Assert.Equal(id, ScreenshotManager.sInstance.share_role_id);
            Assert.Equal(id, RoleManager.sInstance.CurrentSelectRole.Id);
            Assert.Equal("info_0085", Text("ChangeRoleWindow/shareTitleLabel"));
            Assert.Equal("11011_1", Sprite("ChangeRoleWindow/shareRoleGameObject/forntHairObject"));
            Transform hair = GameObject.Find("ChangeRoleWindow/huiDetailsView/parent").transform;
            // The hair list's children are compared in their order under the parent.
            Assert.Equal("11000 11024 11034", string.Join(" ", Enumerable.Range(0, hair.childCount).Select(i => hair.GetChild(i).name)));
        }
    }
}
