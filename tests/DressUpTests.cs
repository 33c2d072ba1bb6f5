/*
 * Drives the game through a Harness from a guest login, over role creation, into the dress-up
 * screen, and checks both what the screen shows and what the harness's server objects record. Each
 * test opens its own Harness, some with preference text that marks first-visit hints as seen, and
 * disposes it at the end. Guest seeds the server with an account on a fixed serial number, and
 * optionally with roles built by AddRole, then logs in through the fast login; NewMale carries on
 * from role creation to the dress-up screen. The small helpers read sprites, labels and windows
 * through GameObject.Find paths, and Tab and Pick drive the item lists by calling the window's
 * click handlers.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using GameServer;
using Xunit;

// Role creation and the dress-up screen: naming, the item lists, dressing, saving a new or edited role,
// buying parts and sets, and the share view.
public class DressUpTests
{
    /// <summary>
    /// The default look of a seeded role as key=value pairs; a key with nothing after '=' gives an
    /// empty part, so "material_feature_id=" becomes the key material_feature_id with value "".
    /// </summary>
    static readonly string[] Look = { "material_face_id=10002", "material_hair_id=11024", "material_eyebrow_id=12010", "material_eye_id=13013",
        "material_nose_id=14002", "material_mouth_id=15014", "material_skincolor=21001", "material_feature_id=", "material_glasses_id=",
        "material_upper_clothes_id=18022", "material_lower_clothes_id=19022", "material_shoes_id=20001" };

    static Role AddRole(Harness h, Account a, string id, string name)
    {
        // The write is locked on the server object, so it does not interleave with other code that
        // locks it; an existing id is overwritten, not added twice.
        lock (h.Server) return h.Server.Roles[id] = new Role { Id = id, Owner = a.AuthorizeId, Name = name, Sex = "1", Parts = Look.ToDictionary(p => p.Split('=')[0], p => p.Split('=')[1]) };
    }

    // A guest who has been on this device before (account and roles on the server), by the fast login.
    static Account Guest(Harness h, params string[] roles)
    {
        // The serial number file and the account key "device7|1" both use device7, and the key's
        // "1" matches the account's Platform.
        File.WriteAllText(Path.Combine(h.Dir, "serial_number.txt"), "device7");
        // The 500 gold and 20 tokens are the balances the buying test starts from and shows as
        // "500 20".
        Account a = h.Server.Accounts["device7|1"] = new Account { SerialNumber = "device7", Platform = "1", AuthorizeId = "70001", Guest = true, Gold = 500, Tokens = 20 };
        // Role ids are "20000" plus the index, so two names give 200000 and 200001.
        for (int i = 0; i < roles.Length; i++) AddRole(h, a, "20000" + i, roles[i]);
        // Every Until result is asserted, so a condition never met fails the test at that line.
        Assert.True(h.Until(() => UserInfo.GetUserInfo.WorkServerIP != ""));
        h.Do("click CreateAccountWindow OnClickFastLoginButton", "click MessageBoxWindow OnClickOk");
        return a;
    }

    // From the role creation screen to the dress-up screen with a new male role.
    static void NewMale(Harness h, string name = "Bob")
    {
        Assert.True(h.Until(() => h.Shown("CreateRoleWindow")));
        // The wait comes first, and the gender is chosen before the name is typed and OK tapped.
        h.Do("wait 0.2", "click CreateRoleWindow/maleButton OnClickMale", "type CreateRoleWindow/inputName " + name, "click CreateRoleWindow/okButton OnClickOk");
        // Waiting for a non-empty hair sprite as well as the window ensures the role is dressed
        // before callers read sprites.
        Assert.True(h.Until(() => h.Shown("ChangeRoleWindow") && Sprite("ChangeRoleWindow/roleGameObject/forntHairObject") != ""));
    }

    /// <summary>
    /// Single fails the test when the object carries no UISprite or more than one.
    /// </summary>
    static string Sprite(string path) { return GameObject.Find(path).GetComponents<UISprite>().Single().spriteName; }
    static bool Active(string path) { return GameObject.Find(path) != null; }
    static string Prompt() { return Text("PromptBoxWindow/contentLabel"); }
    /// <summary>
    /// Gives null instead of throwing when nothing is found, so Prompt can be polled before the
    /// prompt box exists.
    /// </summary>
    static string Text(string path) { GameObject g = GameObject.Find(path); return g == null ? null : g.GetComponents<UILabel>().Single().text; }
    static ChangeRoleWindow Window() { return GameObject.Find("ChangeRoleWindow").GetComponents<ChangeRoleWindow>().Single(); }

    // Taps a category tab and waits for its list to slide in; returns the list's rows.
    static Transform[] Tab(Harness h, string tab)
    {
        ChangeRoleWindow w = Window();
        // Each detail view holds its rows under a child named parent; one view holds the current
        // list while the other is empty.
        Transform hui = w.huiDetailsView.transform.Find("parent"), chu = w.chuDetailsView.transform.Find("parent");
        // The view with rows now must empty and the other must fill, so the wait notices the new
        // list even when it has as many rows as the old one; with both empty, chu is taken as the
        // one that empties.
        Transform before = hui.childCount > 0 ? hui : chu, after = before == hui ? chu : hui;
        // The handler is OnClick plus the tab name with its first letter raised: "upperClothes"
        // clicks ChangeRoleWindow/upperClothesButtonObject with OnClickUpperClothes.
        h.Do("click ChangeRoleWindow/" + tab + "ButtonObject OnClick" + char.ToUpper(tab[0]) + tab.Substring(1));
        // The tab name is the failure message, which says which tab never loaded.
        Assert.True(h.Until(() => before.childCount == 0 && after.childCount > 0, 3), tab);
        // Rows come back in child order, which is the order the expected lists give.
        return Enumerable.Range(0, after.childCount).Select(after.GetChild).ToArray();
    }

    static string Names(Transform[] rows) { return string.Join(" ", rows.Select(r => r.name)); }
    /// <summary>
    /// A row counts as on sale when its IconObject has a child named sale that is itself set
    /// active.
    /// </summary>
    static bool Badge(Transform row) { Transform icon = row.Find("IconObject"); return Enumerable.Range(0, icon.childCount).Any(i => icon.GetChild(i).name == "sale" && icon.GetChild(i).gameObject.activeSelf); }
    static void Pick(Harness h, Transform row) { h.Do("click " + PathOf(row) + " OnClickChangeDetails"); }
    /// <summary>
    /// The path stops at the child of UI Root, so it starts with the window's name, as
    /// GameObject.Find paths here do.
    /// </summary>
    static string PathOf(Transform t) { return t.parent.name == "UI Root" ? t.name : PathOf(t.parent) + "/" + t.name; }
    /// <summary>
    /// Single fails the test when no row or several rows carry that id.
    /// </summary>
    static Transform Row(Transform[] rows, string id) { return rows.Single(r => r.name == id); }

    [Fact]
    public void AnEmptyNameOnlyShakesAndANamedMaleOpensTheDressUpScreen()
    {
        using (var h = new Harness())
        {
            // No roles are seeded, so the login leads to role creation.
            Guest(h);
            Assert.True(h.Until(() => h.Shown("CreateRoleWindow")));
            CreateRoleWindow w = GameObject.Find("CreateRoleWindow").GetComponents<CreateRoleWindow>().Single();
            // OK is tapped twice with the name still empty: once through OnClickOk and once as a
            // plain click.
            h.Do("click CreateRoleWindow/okButton OnClickOk", "click CreateRoleWindow/okButton");
            TweenPosition shake = w.inputName.gameObject.GetComponents<TweenPosition>().Single();
            Assert.True(shake.enabled);
            // The shake must stop and the UIPlayTween components on OK must be gone, while the
            // screen stays on role creation.
            Assert.True(h.Until(() => w.okButton.gameObject.GetComponents<UIPlayTween>().Length == 0 && !shake.enabled, 4));
            Assert.True(h.Shown("CreateRoleWindow") && !h.Shown("ChangeRoleWindow"));
            NewMale(h, "Bob");
            Assert.Equal("Bob", RoleManager.sInstance.CreatingRole.Name);
            // On the client the sex is the number 1; the server keeps it as the string "1".
            Assert.Equal(1, RoleManager.sInstance.CreatingRole.Sex);
            Assert.Equal("11024_1", Sprite("ChangeRoleWindow/roleGameObject/forntHairObject"));   // the male default
            Assert.Equal("info_0078", Text("ChangeRoleWindow/newTitleLabel"));
        }
    }

    // The first-visit hint on role creation (a toast) is taken as seen.
    const string Seen = "isFirstPlay=1\nisFirstCreatRole=1\n";

    [Fact]
    public void EachTabListsNoItemOwnedFavouredAndSaleRowsAndOwnedPicksDressTheRole()
    {
        using (var h = new Harness(Seen))
        {
            Guest(h);
            NewMale(h);
            // tabs and lists are parallel: entry i of lists is the expected row order of tab i,
            // ids joined by spaces as Names joins them.
            string[] tabs = { "face", "hair", "eyebrow", "eye", "nose", "mouth", "features", "glasses", "upperClothes", "lowerClothes", "shoes", "skinColor", "equipSuit" };
            string[] lists = { "10002 10003 10001", "11000 11024 11034", "12010 12020 12034", "13013 13020 13037", "14002 14003 14014",
                "15014 15020 15015", "16000 16002 16006", "17000 17002 17001", "18000 18022 18025", "19022 19023 19027",
                "20001 20002 20011", "21001 21002 21003", "35004 35002 35001 35003" };
            for (int i = 0; i < tabs.Length; i++)
            {
                Transform[] rows = Tab(h, tabs[i]);
                Assert.Equal(lists[i], Names(rows));
                // Only the hair tab (11034) and the set tab (35002) may show a sale badge; every
                // other tab must have none.
                Assert.Equal(tabs[i] == "hair" ? "11034" : tabs[i] == "equipSuit" ? "35002" : "", string.Join(" ", rows.Where(Badge).Select(r => r.name)));
                if (tabs[i] == "glasses")
                {
                    // The worn sprite is named after the item id with _1 appended, as 17002 gives
                    // 17002_1.
                    Pick(h, Row(rows, "17002"));
                    Assert.Equal("17002_1", Sprite("ChangeRoleWindow/roleGameObject/glassesObject"));
                }
            }
            // Tapping the set tab again while it shows still moves the list into the other view,
            // which Tab waits for.
            Transform[] sets = Tab(h, "equipSuit");
            h.Do("click ChangeRoleWindow OnClickRandom");
            // The random look is replaced by set 35004; the hair and top checked next are the same
            // as the seeded default look's.
            Pick(h, Row(sets, "35004"));
            Assert.Equal("11024_1", Sprite("ChangeRoleWindow/roleGameObject/forntHairObject"));
            Assert.Equal("18022_1", Sprite("ChangeRoleWindow/roleGameObject/upperClothesObject"));
            Assert.Equal("bg_22002", GameObject.Find("ChangeRoleWindow/Background").GetComponents<UITexture>().Single().mainTexture.name);
            Assert.False(Active("ChangeRoleWindow/parentTransform/ShowRolePrefab(Clone)"));   // owned: no price panel
        }
    }

    [Fact]
    public void ANewRoleIsSavedFirstInTheListAndPastTheLimitIsRefused()
    {
        using (var h = new Harness(Seen))
        {
            Account a = Guest(h);
            NewMale(h, "Bob");
            Transform[] glasses = Tab(h, "glasses");
            Pick(h, Row(glasses, "17002"));
            h.Do("click ChangeRoleWindow/okButton OnClickOk");
            // the first role with the dress-up guide on goes on to the expressions
            Assert.True(h.Until(() => h.Shown("ExpressionNewWindow")));
            // Single asserts that exactly one role reached the server.
            Role saved = h.Server.Roles.Values.Single();
            Assert.Equal("Bob", saved.Name);
            Assert.Equal("1", saved.Sex);
            Assert.Equal("17002", saved.Parts["material_glasses_id"]);
            Assert.Equal("11024", saved.Parts["material_hair_id"]);
            Assert.Equal(saved.Id, RoleManager.sInstance.GetRoleList()[0].Id);

            // After Restart the login is repeated by hand, and the role list must come back
            // holding the one saved role.
            h.Restart();
            Assert.True(h.Until(() => UserInfo.GetUserInfo.WorkServerIP != ""));
            h.Do("click CreateAccountWindow OnClickFastLoginButton", "click MessageBoxWindow OnClickOk");
            Assert.True(h.Until(() => h.Shown("MainWindow") && RoleManager.sInstance.GetRoleList().Count == 1));
            h.Do("click MainWindow OnClickNew");
            NewMale(h, "Cid");
            // The server is filled while the dress-up screen is open: 1 saved role plus RoleLimit
            // - 1 added makes RoleLimit, so the next save meets a full table.
            for (int i = 0; i < Server.RoleLimit - 1; i++) AddRole(h, a, "50000" + i, "Other" + i);
            h.Do("click ChangeRoleWindow/okButton OnClickOk");
            Assert.True(h.Until(() => Prompt() == "info_0023"));
            // The refusal leaves the server at RoleLimit roles, the client list at one and the
            // screen where it was.
            Assert.Equal(Server.RoleLimit, h.Server.Roles.Count);
            Assert.Single(RoleManager.sInstance.GetRoleList());
            Assert.True(h.Shown("ChangeRoleWindow"));
        }
    }

    [Fact]
    public void AnEditedRoleIsSavedAsSeenAndMovesToTheTop()
    {
        using (var h = new Harness("isFirstPlay=1\nisFirstLogin=1\n"))
        {
            // Two seeded roles give the ids 200000 and 200001.
            Guest(h, "Ann", "Ben");
            Assert.True(h.Until(() => h.Shown("MainWindow") && RoleManager.sInstance.GetRoleList().Count == 2 && !h.Shown("LoadingWindow")));
            h.Do("drag 800 900 200 900");     // a swipe to the second role
            // The id at index 1 is read before editing; after the save it must stand at index 0.
            string second = RoleManager.sInstance.GetRoleList()[1].Id;
            h.Do("click MainWindow OnClickChange");
            Assert.True(h.Until(() => h.Shown("ChangeRoleWindow")));
            Assert.Equal("info_0079", Text("ChangeRoleWindow/newTitleLabel"));
            Pick(h, Row(Tab(h, "glasses"), "17002"));
            Pick(h, Row(Tab(h, "features"), "16002"));
            // Random comes after the two picks and may replace them, so the checks below compare
            // the screen with what the server saved, not with the picks.
            h.Do("click ChangeRoleWindow OnClickRandom", "click ChangeRoleWindow/okButton OnClickOk");
            Assert.True(h.Until(() => RoleManager.sInstance.GetRoleList()[0].Id == second && Active("ChangeRoleWindow/shareObject")));
            Assert.Equal("gl_top_z", Sprite("ChangeRoleWindow/shareTitleSprite"));
            Assert.Equal(2, RoleManager.sInstance.GetRoleList().Count);
            // what the role shows is what the server keeps
            Role saved = h.Server.Roles[second];
            // Two booleans compared: glasses 17002 are worn on screen exactly when the server kept
            // 17002.
            Assert.Equal(saved.Parts["material_glasses_id"] == "17002", Sprite("ChangeRoleWindow/roleGameObject/glassesObject") == "17002_1");
            Assert.Equal(saved.Parts["material_feature_id"] == "16002", Sprite("ChangeRoleWindow/roleGameObject/upFeatures") == "16002_1");
        }
    }

    [Fact]
    public void APartAndSetsAreBoughtWithGoldOrTokensAndAShortBalanceIsRefused()
    {
        using (var h = new Harness(Seen))
        {
            Account a = Guest(h);
            NewMale(h);
            string panel = "ChangeRoleWindow/parentTransform/ShowRolePrefab(Clone)/";
            Transform[] sets = Tab(h, "equipSuit");
            Pick(h, Row(sets, "35001"));          // two-sex, 300 gold or 30 tokens: 20 tokens is short
            Assert.Equal("300 30", Text(panel + "moneyLabel") + " " + Text(panel + "otherMoneyLabel"));
            // The wallet labels show the account's 500 gold and 20 tokens; moneyLanel and
            // tokenLanel are the objects' names as written.
            Assert.Equal("500 20", Text("ChangeRoleWindow/MoneyObject/moneyLanel") + " " + Text("ChangeRoleWindow/MoneyObject/tokenLanel"));
            h.Do("click " + panel + "otherMoneyBuyButton2");
            Assert.True(h.Until(() => Prompt() == "info_0031" && !h.Shown("LoadingWindow")));
            // The refused buy leaves tokens at 20 and adds no "15_35001" entry to Owned.
            Assert.Equal(20, a.Tokens);
            Assert.DoesNotContain("15_35001", a.Owned);
            Assert.True(h.Until(() => !h.Shown("PromptBoxWindow"), 5));   // the toast goes before the next

            Pick(h, Row(Tab(h, "hair"), "11034"));     // the server's offer: 20 gold, the table's 30
            Assert.Equal("20", Text(panel + "moneyLabel"));
            h.Do("click " + panel + "moneyBuyButton");
            // 500 gold less the offered 20 leaves 480, on the client and on the server.
            Assert.True(h.Until(() => Prompt() == "info_0032" && UserInfo.GetUserInfo.Gold == 480));
            Assert.Equal(480, a.Gold);
            Assert.Equal("11034_1", Sprite("ChangeRoleWindow/roleGameObject/forntHairObject"));

            sets = Tab(h, "equipSuit");
            Pick(h, Row(sets, "35002"));          // a male set, offered at 150 gold (the table's 200)
            h.Do("click " + panel + "moneyBuyButton2");
            // 480 less the set's offered 150 leaves 330, and the set's hair, top and background
            // are worn.
            Assert.True(h.Until(() => UserInfo.GetUserInfo.Gold == 330 && !h.Shown("LoadingWindow")));
            Assert.Equal("11101_1", Sprite("ChangeRoleWindow/roleGameObject/forntHairObject"));
            Assert.Equal("18101_1", Sprite("ChangeRoleWindow/roleGameObject/upperClothesObject"));
            Assert.Equal("bg_22102", GameObject.Find("ChangeRoleWindow/Background").GetComponents<UITexture>().Single().mainTexture.name);

            // With 40 tokens the 30-token price fits: 40 - 30 = 10 is the balance the client must
            // show.
            a.Tokens = 40;
            Pick(h, Row(sets, "35001"));
            h.Do("click " + panel + "otherMoneyBuyButton2");
            Assert.True(h.Until(() => UserInfo.GetUserInfo.Gold_token == 10 && !h.Shown("LoadingWindow")));
            Assert.Contains("15_35001", a.Owned);
            // Gold stays at 330 because this set was paid in tokens only.
            Assert.Equal(330, a.Gold);
            Assert.Equal("bg_22101", GameObject.Find("ChangeRoleWindow/Background").GetComponents<UITexture>().Single().mainTexture.name);

            // Refilled to 40 again, so the 25-token set leaves 40 - 25 = 15.
            a.Tokens = 40;
            Pick(h, Row(sets, "35003"));          // a one-sex set (the women's, 25 tokens): previewed on the single preview role
            h.Do("click " + panel + "otherMoneyBuyButton2");
            Assert.True(h.Until(() => UserInfo.GetUserInfo.Gold_token == 15 && !h.Shown("LoadingWindow")));
            Assert.Equal("11102_1", Sprite("ChangeRoleWindow/roleGameObject/forntHairObject"));
        }
    }

    [Fact]
    public void TwoRolesMadeInOneRunStayTwoAndACancelledSetPreviewLeavesTheWornBackground()
    {
        using (var h = new Harness(Seen + "isFirstChangeRole=1\n"))
        {
            // An empty role list, the same as Guest(h) with no names.
            Guest(h, new string[0]);
            Assert.True(h.Until(() => h.Shown("CreateRoleWindow")));
            h.Do("wait 0.2", "click CreateRoleWindow/femaleButton OnClickFemale", "type CreateRoleWindow/inputName Ann", "click CreateRoleWindow/okButton OnClickOk");
            Assert.True(h.Until(() => h.Shown("ChangeRoleWindow")));
            Transform[] sets = Tab(h, "equipSuit");
            // Set 35004 is worn first; 35001 is then only previewed and cancelled, so the save
            // keeps 35004's background.
            Pick(h, Row(sets, "35004"));
            Pick(h, Row(sets, "35001"));          // not owned: previewed, then cancelled
            h.Do("click ChangeRoleWindow/parentTransform/ShowRolePrefab(Clone)/CancelButton", "click ChangeRoleWindow/okButton OnClickOk");
            Assert.True(h.Until(() => Active("ChangeRoleWindow/shareObject")));
            h.Do("click ChangeRoleWindow OnClickShareBack");
            Assert.True(h.Until(() => h.Shown("MainWindow")));
            // The main screen shows 35004's background, the one the set tab test also checks.
            Assert.Equal("bg_22002", GameObject.Find("MainWindow/MainBackgroundTexture").GetComponents<UITexture>().Single().mainTexture.name);
            h.Do("click MainWindow OnClickNew");
            NewMale(h, "Bob");
            h.Do("click ChangeRoleWindow/okButton OnClickOk");
            Assert.True(h.Until(() => Active("ChangeRoleWindow/shareObject")));
            h.Do("click ChangeRoleWindow OnClickShareBack");
            // Both roles made in this run show on the main screen, under row objects 100001 and
            // 100002.
            Assert.True(h.Until(() => h.Shown("MainWindow") && Text("MainWindow/roleScrollView/100001/NameGameObject/NameLabel") == "Ann"));
            Assert.Equal("Bob", Text("MainWindow/roleScrollView/100002/NameGameObject/NameLabel"));
            h.Do("click MainWindow OnClickRoleManager");
            Assert.True(h.Until(() => h.Shown("RoleManagerWindow")));
            // The role manager lists the newer role first, and its first two NameLabels in child
            // order agree.
            Assert.Equal("Bob Ann", string.Join(" ", RoleManager.sInstance.GetRoleList().Select(r => r.Name)));
            Assert.Equal("Bob Ann", string.Join(" ", GameObject.Find("RoleManagerWindow").GetComponentsInChildren<UILabel>().Where(l => l.name == "NameLabel").Take(2).Select(l => l.text)));
        }
    }

    [Fact]
    public void TheSavedRoleIsPosedCapturedAndItsSharePaysAndTicksMissionTwo()
    {
        using (var h = new Harness(Seen + "isFirstChangeRole=1\n"))
        {
            Assert.True(h.Until(() => UserInfo.GetUserInfo.WorkServerIP != ""));
            // This login opens a reward window first, which is closed before a new role is made.
            h.Do("click CreateAccountWindow OnClickQQLogin");
            Assert.True(h.Until(() => h.Shown("RenWuRewardWindow")));
            h.Do("click RenWuRewardWindow OnClickBack", "click MainWindow OnClickNew");
            NewMale(h);
            // The path where the saved role's picture is captured and later shared from.
            string png = Path.Combine(GlobalSetting.GetSaveShotPath(), "changeRoleShotImage.png");
            h.Do("click ChangeRoleWindow/okButton OnClickOk");
            Assert.True(h.Until(() => Active("ChangeRoleWindow/ShareButton")));
            Assert.False(Active("ChangeRoleWindow/newObject"));
            Assert.True(Active("ChangeRoleWindow/shareObject/Top") && Active("ChangeRoleWindow/shareObject/Bottom"));
            // The capture must be a PNG: the file starts with 0x89 and then 'P', 'N', 'G'.
            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, File.ReadAllBytes(png).Take(4).ToArray());
            Animator pose = GameObject.Find("ChangeRoleWindow/shareRoleGameObject").GetComponentsInChildren<IRole>()[0].gameObject.GetComponents<Animator>().Single();
            // The share view poses the male role with the share_boy clip on its first layer.
            Assert.Equal("share_boy", pose.GetCurrentAnimationClipState(0)[0].clip.name);
            Assert.Equal("11024_1", Sprite("ChangeRoleWindow/shareRoleGameObject/forntHairObject"));

            Account a = h.Server.Accounts.Values.Single();
            int gold = a.Gold, tokens = a.Tokens;
            h.Do("click PisApplication ChangeRoleShare");     // the share button's editor binding
            Assert.True(h.Until(() => a.MissionsDone.Contains("2") && a.SharesToday == 1));
            // The harness log records the share with empty text and the captured picture's path.
            Assert.Contains("share to WeChatMoments: \"\" " + png + "\n", h.Log);
            Assert.Equal(1, a.SharesToday);
            // One share adds Server.ShareReward plus a further 20 gold, and 2 tokens, on the
            // account that also finished mission 2.
            Assert.Equal(gold + Server.ShareReward + 20, a.Gold);
            Assert.Equal(tokens + 2, a.Tokens);
        }
    }
}
