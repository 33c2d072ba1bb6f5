/*
 * Drives the expressions window end to end: each test starts a fresh app and game server through
 * Harness, Open seeds an account and roles on the server, logs in by QQ and walks to the grid, and
 * the test then sends clicks, keys and native messages with Do and polls with Until. Assertions
 * read both the scene, found by path under W, and the server's Account, which the server changes
 * in place, so captured balances can be compared after each step. Two tests add entries to static
 * tables (an effect's parts, clip lengths, a pack's action list) and remove them in finally, so
 * the other tests see the tables unchanged.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using GameServer;
using Xunit;

// The expressions screen from the main screen's button: the grid, playing an action on the selected
// role, buying actions and packs, sharing a picture, and taking the pose to the photo composer.
public class ExpressionTests
{
    /// <summary>
    /// Every scene path in these tests is built on this root, so renaming a child of the window
    /// breaks the lookups of all tests that use it.
    /// </summary>
    const string W = "ExpressionNewWindow/";
    /// <summary>
    /// The grid's children are tiles named by pack or action id; Tiles trims the trailing slash to
    /// find the scroll view itself, and other uses append a tile id.
    /// </summary>
    const string Grid = W + "mainObject/centerExpScorllView/";

    // A QQ player with roles on the server logs in from the start and opens the expressions.
    static Account Open(Harness h, params string[] roles)
    {
        // The server's account key below joins this serial number with the platform, "device6|2",
        // which is the account the QQ login then finds.
        File.WriteAllText(Path.Combine(h.Dir, "serial_number.txt"), "device6");
        // Gold 500 and Tokens 20 are the base the purchase and share tests count from, read back
        // through the returned account.
        Account a = h.Server.Accounts["device6|2"] = new Account { SerialNumber = "device6", Platform = "2", AuthorizeId = "60001", Gold = 500, Tokens = 20, Day = DateTime.Today };
        // Each entry is split once on '=' into the Parts dictionary; material_glasses_id keeps an
        // empty value.
        string[] parts = { "material_face_id=10002", "material_hair_id=11024", "material_eyebrow_id=12010", "material_eye_id=13013",
            "material_nose_id=14002", "material_mouth_id=15014", "material_skincolor=21001", "material_feature_id=16002", "material_glasses_id=",
            "material_upper_clothes_id=18022", "material_lower_clothes_id=19022", "material_shoes_id=20001" };
        // Role ids are "60000" plus the index, so Open(h, "Bob", "Ann") makes role 600000 named
        // Bob and role 600001 named Ann.
        for (int i = 0; i < roles.Length; i++)
            h.Server.Roles["60000" + i] = new Role { Id = "60000" + i, Owner = a.AuthorizeId, Name = roles[i], Sex = "1",
                Parts = parts.ToDictionary(p => p.Split('=')[0], p => p.Split('=')[1]) };
        // The login is clicked only after the start scene's lookup has filled in the work server
        // address.
        Assert.True(h.Until(() => UserInfo.GetUserInfo.WorkServerIP != ""));
        h.Do("click CreateAccountWindow OnClickQQLogin");
        // Login counts as finished only when the main window shows, the role list holds every
        // seeded role, and no loading window is left.
        Assert.True(h.Until(() => h.Shown("MainWindow") && RoleManager.sInstance.GetRoleList().Count == roles.Length && !h.Shown("LoadingWindow")));
        // The sign-in panel opens after login and is closed before the expression button is
        // clicked.
        h.Do("click RenWuRewardWindow OnClickBack", "click MainWindow OnClickExpression");
        // Tile 60001 appearing is taken as the sign that the grid has been built.
        Assert.True(h.Until(() => h.Shown(Grid + "60001")));
        return a;
    }

    /// <summary>
    /// Names come back in transform child order, which is the order the grid shows, so the sorting
    /// assertions compare whole arrays.
    /// </summary>
    static string[] Tiles(string grid) { return GameObject.Find(grid).transform.Cast<Transform>().Select(t => t.name).ToArray(); }
    /// <summary>
    /// A tile is locked exactly when it has a LockSprite child.
    /// </summary>
    static bool Locked(string tile) { return GameObject.Find(tile + "/LockSprite") != null; }
    /// <summary>
    /// Single() throws unless the object has exactly one UILabel, so a duplicated label fails the
    /// test instead of returning the wrong text.
    /// </summary>
    static string Text(string path) { return GameObject.Find(path).GetComponents<UILabel>().Single().text; }
    static UISprite Sprite(string path) { return GameObject.Find(path).GetComponents<UISprite>().Single(); }
    /// <summary>
    /// Exactly one IRole must sit under the parent; a leftover role from an earlier action would
    /// make this throw.
    /// </summary>
    static IRole Shown(string parent) { return GameObject.Find(parent).GetComponentsInChildren<IRole>().Single(); }
    /// <summary>
    /// Compares the full path hash "Base Layer." + state on layer 0, so callers pass Animator state
    /// names, not clip names.
    /// </summary>
    static bool Playing(IRole role, string state) { return role.GetAnimator().GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer." + state); }

    [Fact]
    public void TheGridListsOwnedThenFavouredThenForSaleAndOpensAnOwnedPack()
    {
        using (var h = new Harness())
        {
            Open(h, "Bob");
            // The five tiles asserted locked below form the tail of this list, so every unlocked
            // tile comes before any locked one.
            Assert.Equal(new[] { "40001", "40004", "60001", "60002", "60019", "40008", "60004", "40002", "40010", "60003" }, Tiles(Grid.TrimEnd('/')));
            Assert.Equal("exp_50002", Sprite(Grid + "60001/FGSprite").spriteName);
            Assert.Equal("bq_icon_png", Sprite(Grid + "40004/isActive").spriteName);     // still pictures only
            Assert.False(Locked(Grid + "40001") || Locked(Grid + "60001"));
            Assert.True(new[] { "40008", "60004", "40002", "40010", "60003" }.All(t => Locked(Grid + t)));
            // Only some locked tiles carry a sale badge: 40008 and 60004 do, and 40002 does not.
            Assert.True(h.Shown(Grid + "40008/sale") && h.Shown(Grid + "60004/sale") && !h.Shown(Grid + "40002/sale"));

            // Clicking a pack tile hides the main grid and fills the second view with that pack's
            // actions.
            h.Do("click " + Grid + "40001");
            Assert.False(h.Shown(W + "mainObject"));
            Assert.Equal(new[] { "60033", "60034", "60036" }, Tiles(W + "secondObject/secondExpScorllView"));
            // Escape from a pack's view goes back to the grid rather than leaving the window.
            h.Do("key Escape");
            Assert.True(h.Shown(Grid + "60001") && !h.Shown(W + "secondObject"));
        }
    }

    [Fact]
    public void AnActionPlaysOnTheSelectedRoleWithItsFaceAndEffectAndFollowsTheRoleSwitch()
    {
        using (var h = new Harness())
        {
            Open(h, "Bob", "Ann");
            h.Do("click " + Grid + "60001");     // wave, smile face, star effect
            // The role is fetched once and kept, so the later waits watch the same object while
            // its face and effects change.
            IRole bob = Shown(W + "shareObject/wholeBodyRoleObject");
            Assert.Equal("Bob", Text(W + "shareObject/roleNameLabel"));
            Assert.False(h.Shown(W + "mainObject"));
            // The face arrives some frames after the click, so it is polled before its sprites are
            // read.
            Assert.True(h.Until(() => bob.face != null && Playing(bob, "wave")));
            Assert.Equal("smile_mouth", bob.face.mouthObject.spriteName);
            // While the expression shows, its mouth sprite is on and the role's own eye object is
            // off; the lines after the 2 s wait check the reverse.
            Assert.True(bob.face.mouthObject.gameObject.activeSelf && !bob.face.leftEyeObject3.gameObject.activeSelf);
            // Only the effect nodes the action uses get sprites; the back node keeps a null atlas.
            Assert.True(bob.frontEffectNode1.atlas != null && bob.frontEffectNode1.spriteName == "star_1" && bob.leftHeadEffectNode1.spriteName == "star_2");
            Assert.Null(bob.backEffectNode1.atlas);
            Assert.True(h.Until(() => !bob.face.mouthObject.gameObject.activeSelf, 4));   // the expression's 2 s, then the own face
            Assert.True(bob.face.leftEyeObject3.gameObject.activeSelf);

            // Paging also moves RoleManager's current selection, and the newly shown role replays
            // the same action with its face.
            h.Do("click " + W + "LeftRoleButtonCollider OnClickLeftPage");
            Assert.Equal("Ann", Text(W + "shareObject/roleNameLabel"));
            Assert.Equal("Ann", RoleManager.sInstance.CurrentSelectRole.Name);
            IRole ann = Shown(W + "shareObject/wholeBodyRoleObject");
            Assert.Same(RoleManager.sInstance.CurrentSelectRole, ann.ThisUserRole);
            Assert.True(h.Until(() => Playing(ann, "wave") && ann.face.mouthObject.gameObject.activeSelf));
            h.Do("click " + W + "RightRoleButtonCollider OnClickRightPage");
            Assert.Equal("Bob", Text(W + "shareObject/roleNameLabel"));
            h.Do("click " + W + "RightRoleButtonCollider OnClickRightPage");     // wraps round
            Assert.Equal("Ann", Text(W + "shareObject/roleNameLabel"));
        }
    }

    [Fact]
    public void AnActionAndPacksAreBoughtWithGoldOrTokensAndJoinTheOwnedOnes()
    {
        using (var h = new Harness())
        {
            // Open returns the server's own Account object, so a.Gold and a.Tokens show the
            // server's balance after each purchase.
            Account a = Open(h, "Bob");
            int gold = a.Gold, tokens = a.Tokens;
            // The buy panel is a clone made under DisplayRolePanelParent each time a locked tile
            // is clicked.
            string panel = W + "DisplayRolePanelParent/DisplayRolePanelPrefab(Clone)/";
            h.Do("click " + Grid + "60003");
            // Action 60003 costs 100 gold, while the window's own money label still shows the
            // unchanged balance.
            Assert.Equal("100", Text(panel + "MoneyPanel/moneyLabel"));
            Assert.Equal(gold.ToString(), Text(W + "MoneyPanel/moneyLabel"));
            h.Do("click " + panel + "moneyBuyButton");
            Assert.True(h.Until(() => h.Shown("PromptBoxWindow") && !h.Shown("LoadingWindow")));
            Assert.Equal("info_0032", Text("PromptBoxWindow/contentLabel"));
            Assert.Equal(gold - 100, a.Gold);
            // Owned entries are "type_id": 14 for actions here, 16 for packs below, and 17 for
            // backgrounds in the main-screen tests.
            Assert.Contains("14_60003", a.Owned);
            Assert.False(Locked(Grid + "60003"));
            // Once bought, 60003 moves ahead of 40002, which is still for sale.
            Assert.True(Array.IndexOf(Tiles(Grid.TrimEnd('/')), "60003") < Array.IndexOf(Tiles(Grid.TrimEnd('/')), "40002"));

            h.Do("click " + Grid + "40002");
            // Pack 40002 costs 200, so after both purchases gold is 500 - 100 - 200 = 200, checked
            // as gold - 300.
            Assert.Equal("200", Text(panel + "MoneyPanel/moneyLabel"));
            h.Do("click " + panel + "moneyBuyButton");
            Assert.True(h.Until(() => !Locked(Grid + "40002")));
            Assert.Equal(gold - 300, a.Gold);
            // The client's cached gold has to match the server's after the purchase.
            Assert.Equal(a.Gold, UserInfo.GetUserInfo.Gold);

            h.Do("click " + Grid + "40010");     // tokens only: the gold button is off
            Assert.Equal("15", Text(panel + "otherMoneyLabel"));
            // The gold buy button's collider is disabled, so a click on it cannot buy.
            Assert.False(GameObject.Find(panel + "moneyBuyButton2").GetComponents<BoxCollider>().Single().enabled);
            h.Do("click " + panel + "otherMoneyBuyButton2");
            Assert.True(h.Until(() => h.Shown(Grid + "40010") && !Locked(Grid + "40010")));
            Assert.Equal(tokens - 15, a.Tokens);
            // The token balance is held in UserInfo's Gold_token.
            Assert.Equal(a.Tokens, UserInfo.GetUserInfo.Gold_token);
            Assert.Contains("16_40010", a.Owned);
            // Clicking the now-owned pack opens its single action 60101 instead of the buy panel.
            h.Do("click " + Grid + "40010");
            Assert.Equal(new[] { "60101" }, Tiles(W + "secondObject/secondExpScorllView"));
        }
    }

    [Fact]
    public void AMovingOrStillPictureIsWrittenSharedAndRewardedAndTheNativeCloseUnlocksTheButtons()
    {
        using (var h = new Harness())
        {
            Account a = Open(h, "Bob");
            int gold = a.Gold, tokens = a.Tokens;
            // Sharing after playing 60001 opens a chooser with one preview role on each side.
            h.Do("click " + Grid + "60001", "click " + W + "ShareButtonCollider OnClickShare");
            Assert.True(h.Shown(W + "shareObject/ShareChoosePanel/ShareRoleParentL/tempWholeRole(Clone)") && h.Shown(W + "shareObject/ShareChoosePanel/ShareRoleParentR/tempWholeRole(Clone)"));
            // The moving-picture choice is made 1.5 s after the chooser opens.
            h.Do("wait 1.5", "click " + W + "shareObject/ShareChoosePanel ShareAGIF");
            Assert.False(h.Shown(W + "shareObject/ShareChoosePanel"));
            // While frames are written, a wait label shows and the back collider is disabled.
            Assert.True(h.Shown(W + "shareObject/WaitInfoLable") && !GameObject.Find(W + "BackButtonCollider").GetComponents<BoxCollider>().Single().enabled);
            string shots = GlobalSetting.GetSaveShotPath();
            IRole role = Shown(W + "shareObject/wholeBodyRoleObject");
            // Frames are written as expressionShotImage0.png, 1.png and so on under the save shot
            // path.
            Assert.True(h.Until(() => File.Exists(shots + "/expressionShotImage0.png")));
            Assert.True(role.GetAnimator().GetCurrentAnimatorStateInfo(0).normalizedTime < 1f);     // the clip played again from its start
            Assert.True(h.Until(() => h.Shown("RenWuRewardWindow")));
            Assert.Equal(10, Directory.GetFiles(shots, "expressionShotImage*.png").Length);     // a 1 s clip, ten frames a second
            Assert.Equal((720, 960), Harness.PngSize(shots + "/expressionShotImage9.png"));     // the share's rectangle in the window's prefab
            // The share line in the log has an empty quoted text followed by the ten frame paths
            // in order, separated by spaces.
            Assert.Contains("share to WeChatMoments: \"\" " + string.Join(" ", Enumerable.Range(0, 10).Select(i => shots + "/expressionShotImage" + i + ".png")) + "\n", h.Log);
            Assert.Equal(gold + 10 + 20, a.Gold);      // the share's reward and mission 3
            Assert.Equal(tokens + 2, a.Tokens);
            Assert.Contains("3", a.MissionsDone);
            // SharesToday counts the shares made today on the server.
            Assert.Equal(1, a.SharesToday);
            Assert.True(h.Shown(W + "shareObject/WaitInfoLable"));     // locked until the share sheet closes
            // The native side's CloseTheLoading message is what lifts the lock on the back and
            // share buttons.
            h.Do("send PisApplication CloseTheLoading 1");
            Assert.False(h.Shown(W + "shareObject/WaitInfoLable"));
            Assert.True(GameObject.Find(W + "BackButtonCollider").GetComponents<BoxCollider>().Single().enabled && GameObject.Find(W + "ShareButtonCollider").GetComponents<BoxCollider>().Single().enabled);

            // Pack 40004 shows still pictures only (the isActive sprite checked in the grid test),
            // so sharing action 60064 skips the chooser.
            h.Do("click RenWuRewardWindow OnClickBack", "key Escape", "click " + Grid + "40004", "click " + W + "secondObject/secondExpScorllView/60064",
                "click " + W + "ShareButtonCollider OnClickShare");     // a still-only pack goes straight to a still
            Assert.False(h.Shown(W + "shareObject/ShareChoosePanel"));
            Assert.True(h.Until(() => a.SharesToday == 2));
            // The second share adds only the 10 share reward; mission 3's 20 is not paid again.
            Assert.Equal(gold + 10 + 20 + 10, a.Gold);
            // The client's gold catches up with the server's some frames after the share.
            Assert.True(h.Until(() => UserInfo.GetUserInfo.Gold == a.Gold));
        }
    }

    // An effect part at pos 25 (the Symbol node) goes when the clip ends, like the others: the
    // action's own clip, not the one playing before it.
    [Fact]
    public void EveryEffectNodeIsClearedAfterTheClip()
    {
        using (var h = new Harness())
        {
            Open(h, "Bob");
            // Escape leaves the expressions window for the main window, where tapping a role plays
            // a random action.
            h.Do("key Escape");
            Assert.True(h.Until(() => h.Shown("MainWindow") && !h.Shown("LoadingWindow")));
            // Adds a star part at position 25 to effect 70001, the effect seen on the Symbol node
            // once the wave plays.
            var part = new IEffectComponent { SpriteName = "star_1", Pos = (EmEffectAnmationPos)25 };
            EffectAnimationConfig.GetEffect(70001).EffectComDic.Add(25, part);
            // With the wave at 2 s and the other clips at 1 s, clearing at 1 s would show the
            // timing comes from another clip, not the action's own.
            AnimationClip.Lengths["wave"] = 2f;     // the other clips last 1 s
            // finally takes the added part and the clip length out again even if an assertion
            // fails.
            try
            {
                IRole role = GameObject.Find("MainWindow").GetComponentsInChildren<IRole>().Single(r => r.ThisUserRole != null && r.ThisUserRole.Name == "Bob");
                // Up to 50 taps, each playing a random action, until the Symbol node gets an
                // atlas, which marks the wave.
                for (int i = 0; i < 50 && role.Symbol.atlas == null; i++) h.Do("click MainWindow OnClickRole");     // a random action till the wave
                Assert.True(role.Symbol.atlas != null && role.frontEffectNode1.atlas != null);
                // Still set after 1.5 s, beyond a 1 s clip, and cleared within 3 s more, which
                // fits the wave's 2 s.
                Assert.False(h.Until(() => role.frontEffectNode1.atlas == null, 1.5f));
                Assert.True(h.Until(() => role.frontEffectNode1.atlas == null, 3));
                Assert.Null(role.Symbol.atlas);
            }
            finally
            {
                EffectAnimationConfig.GetEffect(70001).EffectComDic.Remove(25);
                AnimationClip.Lengths.Remove("wave");
            }
        }
    }

    [Fact]
    public void ThePosedRoleGoesToThePhotoComposerAndBack()
    {
        using (var h = new Harness())
        {
            Open(h, "Bob");
            // another owned pack with its own version of the action: the open pack's version is the one posed
            var other = new IActionAnimation { AnimationId = 60033, AnimationName = "clap", PauseFrames = 0.9f, ExpressionId = 50004 };
            // Pack 40004 now also holds a version of action 60033, with pause point 0.9 instead of
            // the open pack's 0.5.
            AnimationPackage.MyDicAnimationPackage["40004"].AnimationList.Add(other);
            // The extra action is removed right after the clicks, so it exists only while the
            // camera button is handled.
            try { h.Do("click " + Grid + "40001", "click " + W + "secondObject/secondExpScorllView/60033", "click " + W + "CameraButtonCollider OnClickCamera"); }
            finally { AnimationPackage.MyDicAnimationPackage["40004"].AnimationList.Remove(other); }
            Assert.True(h.Until(() => h.Shown("AndroidCutScreenWindow")));
            Assert.False(h.Shown("ExpressionNewWindow"));
            // UserInfo carries the scene id, the action and the pack it was opened from (40001,
            // not 40004), and the play flag to the photo window.
            Assert.Equal(1u, UserInfo.GetUserInfo.theSceneId);
            Assert.Equal(60033u, UserInfo.GetUserInfo.ActionAnimationId);
            Assert.Equal(40001u, UserInfo.GetUserInfo.ActionPackageId);
            Assert.True(UserInfo.GetUserInfo.isPlayPackageAnimation);
            IRole placed = null;
            // placed is set inside the polled lambda to the first role there that is playing clap.
            Assert.True(h.Until(() => (placed = GameObject.Find("AndroidCutScreenWindow").GetComponentsInChildren<IRole>().FirstOrDefault(r => r.GetAnimator() != null && Playing(r, "clap"))) != null));
            Assert.Equal(0f, placed.GetAnimator().speed);     // held still at 40001's pause frame, with its face
            // 0.5 is 40001's pause point; had 40004's version been used, this would read 0.9.
            Assert.Equal(0.5f, placed.GetAnimator().GetCurrentAnimatorStateInfo(0).normalizedTime);
            Assert.Equal("smile_mouth", placed.face.mouthObject.spriteName);
            // Back from the photo window returns to the expressions grid.
            h.Do("click AndroidCutScreenWindow OnClickBack");
            Assert.True(h.Until(() => h.Shown(Grid + "60001")));
        }
    }
}
