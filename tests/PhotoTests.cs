/*
 * Drives the photo composer end to end through a test harness: each test logs in a new player with
 * roles placed on the server, opens the composer from the main screen and then checks the live
 * screen dump, components found by path, the server's account and the written files. Open is the
 * shared entry point: it seeds the server, logs in, waits for the first role to stand in the
 * composer and returns the harness for the test to dispose. The small helpers use Single, so each
 * one also asserts that exactly one matching component sits on the object.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using GameServer;
using Xunit;

// The photo composer (AndroidCutScreenWindow) from the main screen's camera button, and the share-picture screen.
public class PhotoTests
{
    /// <summary>
    /// Root path prefix of the composer window, joined to child names to build the scene paths that
    /// the tests look up.
    /// </summary>
    const string W = "AndroidCutScreenWindow/";
    /// <summary>
    /// Key=value part settings that give every seeded role one look; each entry is split on '='
    /// into a dictionary entry, so a repeated key would make ToDictionary throw.
    /// </summary>
    static readonly string[] Female = { "material_face_id=10002", "material_hair_id=11011", "material_eyebrow_id=12015", "material_eye_id=13011",
        "material_nose_id=14002", "material_mouth_id=15014", "material_skincolor=21001", "material_feature_id=16002", "material_glasses_id=17000",
        "material_upper_clothes_id=18021", "material_lower_clothes_id=19021", "material_shoes_id=20001" };

    // A new player (a guest, or a QQ account) with the named roles on the server taps the main screen's camera button.
    // The server's first account is 10001.
    static Harness Open(bool qq, params string[] roles)
    {
        // The settings text goes to the harness before startup, so the client starts as a
        // first-time player.
        Harness h = new Harness("isFirstPlay=1\nisFirstLogin=1\nisfirstYindao=1\n");
        // Server tables are changed under the server's lock. Ids are built by concatenation, so
        // role 1 gets "80000" + 1 = "800001".
        lock (h.Server)
            for (int i = 0; i < roles.Length; i++)
                h.Server.Roles["80000" + i] = new Role { Id = "80000" + i, Owner = "10001", Name = roles[i], Sex = "0",
                    Parts = Female.ToDictionary(p => p.Split('=')[0], p => p.Split('=')[1]) };
        // The login buttons are only clicked once the client knows its work server's address.
        Assert.True(h.Until(() => UserInfo.GetUserInfo.WorkServerIP != ""));
        if (qq) h.Do("click CreateAccountWindow OnClickQQLogin");
        else h.Do("click CreateAccountWindow OnClickFastLoginButton", "click MessageBoxWindow OnClickOk");
        // Both the role count and the main screen are required, so the seeded roles have reached
        // the client before the camera is opened.
        Assert.True(h.Until(() => RoleManager.sInstance.GetRoleList().Count == roles.Length && h.Shown("MainWindow")));
        // Confirms that the single new account got id 10001, the owner given to the seeded roles,
        // so those roles are really this player's.
        Assert.Equal("10001", h.Server.Accounts.Values.Single().AuthorizeId);
        if (qq)
        {
            // Only the QQ login shows the reward window here, and it has to be closed before the
            // main screen takes clicks.
            Assert.True(h.Until(() => h.Shown("RenWuRewardWindow")));
            h.Do("click RenWuRewardWindow OnClickBack");
        }
        h.Do("click MainWindow OnClickTakePhoto");
        // The composer is ready once the first role's clone stands in slot 0; the short wait that
        // follows lets its start-up finish.
        Assert.True(h.Until(() => h.Shown(W + "DisplayRoleParentList0/cloneRole(Clone)")));
        h.Do("wait 0.2");
        return h;
    }

    /// <summary>
    /// Finds a scene object by its full path.
    /// </summary>
    static GameObject Go(string path) { return App.Find(path); }
    /// <summary>
    /// Single makes the lookup fail if the object has no component of type T or more than one.
    /// </summary>
    static T One<T>(string path) where T : Component { return Go(path).GetComponents<T>().Single(); }
    /// <summary>
    /// Name of the first clip playing on animator layer 0 of the role's model, used to read its
    /// current pose.
    /// </summary>
    static string Pose(string role) { return One<Animator>(role + "/TempInstantiateRole").GetCurrentAnimationClipState(0)[0].clip.name; }
    /// <summary>
    /// Panel depth sets draw order in NGUI: the higher depth is drawn on top.
    /// </summary>
    static int Depth(string path) { return One<UIPanel>(path).depth; }
    // A press on a bubble or sticker (NGUI's OnPress down, bound by the composer).
    static void Press(string path) { GameObject go = Go(path); go.GetComponents<UIEventListener>().Single().onPress(go, true); }
    /// <summary>
    /// Yields null when the video texture shows something other than a webcam feed.
    /// </summary>
    static WebCamTexture Feed() { return One<UITexture>(W + "videoTexture").mainTexture as WebCamTexture; }

    [Fact]
    public void TheCameraFeedShowsTheBackCameraAndSwitchesToTheFront()
    {
        using (var h = Open(false, "Amy"))
        {
            // The feed starts on camera 0, the back camera.
            Assert.Contains("videoTexture texture:Camera 0", h.Screen());
            WebCamTexture back = Feed();
            Assert.True(back.isPlaying);
            // Switching makes a new feed for camera 1. The old texture object kept in back must
            // then stop, so the two feeds never run together.
            h.Do("click AndroidCutScreenWindow OnClickChangeCamera", "wait 0.2");
            Assert.Contains("videoTexture texture:Camera 1", h.Screen());
            Assert.True(Feed().isPlaying);
            Assert.False(back.isPlaying);
        }
    }

    [Fact]
    public void AColourBackgroundCoversTheCameraAndAnImageFrameLiesOverIt()
    {
        using (var h = Open(false, "Amy"))
        {
            // Picks entry 450012 in colour background group 45001.
            h.Do("click AndroidCutScreenWindow OnClickBGMenu", "click " + W + "MenuParent/MenuParent/45001/Grid/450012");
            Assert.Contains("BackgroundTexture sprite:4x4", h.Screen());
            // The sprite colour must equal the second entry of group 45001's list.
            Assert.Equal(CameraItems.MyDicBackGroundPackage["45001"].list[1].color, One<UISprite>(W + "BackgroundTexture").color);
            // A colour background hides the video and stops the camera rather than just covering
            // it.
            Assert.False(h.Shown(W + "videoTexture"));
            Assert.False(Feed().isPlaying);

            // Group 45002 holds image frames: one is drawn as BackgroundTexture2 over the video,
            // the colour background goes and the camera plays again.
            h.Do("click AndroidCutScreenWindow OnClickBGMenu", "click " + W + "MenuParent/MenuParent/45002", "click " + W + "MenuParent/MenuParent/45002/Grid/450022", "wait 0.2");
            string screen = h.Screen();
            Assert.Contains("BackgroundTexture2 sprite:frame_02", screen);
            Assert.DoesNotContain("    BackgroundTexture sprite:", screen);
            Assert.True(Feed().isPlaying);

            // Closing the background removes the frame and leaves the camera running.
            h.Do("click AndroidCutScreenWindow OnClickBGMenu", "click " + W + "MenuParent/MenuParent/CloseBackground", "wait 0.2");
            Assert.DoesNotContain("BackgroundTexture2", h.Screen());
            Assert.True(Feed().isPlaying);
        }
    }

    [Fact]
    public void APhotoFromTheAlbumBecomesTheBackground()
    {
        using (var h = Open(false, "Amy"))
        {
            // The composer loads selectionpicture.png from the shot folder. The path sent
            // afterwards (beach.png) differs, yet the texture shown is named selectionpicture, so
            // that file is what gets shown.
            File.WriteAllBytes(GlobalSetting.GetSaveShotPath() + "/selectionpicture.png", new Texture2D(400, 300).EncodeToPNG());
            // OnStartLoadingPicture puts up the loading window, and it must go again once the
            // picture has been chosen.
            h.Do("click AndroidCutScreenWindow OnClickBGMenu", "click " + W + "MenuParent/MenuParent/ChooseImageToBackground",
                "send PisApplication OnStartLoadingPicture");
            Assert.True(h.Shown("LoadingWindow"));
            h.Do("send PisApplication OnSelectedPicturePath /sdcard/DCIM/beach.png");
            Assert.True(h.Until(() => h.Screen().Contains("FreeBackgroundTexture texture:selectionpicture")));
            Assert.False(h.Shown("LoadingWindow"));
            Assert.False(h.Shown(W + "videoTexture"));
            // The texture keeps the picture's shape: 400 / 300 ≈ 1.333.
            Assert.Equal(400f / 300f, One<UITexture>(W + "FreeBackgroundTexture").aspectRatio);
            // a second pick releases the first picture
            Texture first = One<UITexture>(W + "FreeBackgroundTexture").mainTexture;
            h.Do("click AndroidCutScreenWindow OnClickBGMenu", "click " + W + "MenuParent/MenuParent/ChooseImageToBackground",
                "send PisApplication OnStartLoadingPicture", "send PisApplication OnSelectedPicturePath /sdcard/DCIM/sea.png");
            // ReferenceEquals compares object identity and skips Unity's overloaded ==, so the
            // wait ends once a different texture is shown.
            Assert.True(h.Until(() => !ReferenceEquals(One<UITexture>(W + "FreeBackgroundTexture").mainTexture, first)));
            h.Do("wait 0.2");
            // Unity's == reports a destroyed object as null, so this checks that the first picture
            // was destroyed, not just replaced.
            Assert.True(first == null);
            Assert.True(One<UITexture>(W + "FreeBackgroundTexture").mainTexture != null);
        }
    }

    [Fact]
    public void UpToThreeRolesStandInTheirOwnPlacesWithTheChosenPoses()
    {
        using (var h = Open(false, "Amy", "Bea"))
        {
            // Slots 0 to 2 are the three places where a role can stand.
            string r0 = W + "DisplayRoleParentList0/cloneRole(Clone)", r1 = W + "DisplayRoleParentList1/cloneRole(Clone)", r2 = W + "DisplayRoleParentList2/cloneRole(Clone)";
            Assert.Equal("stand", Pose(r0));
            // The wait lets the role-choice panel finish opening. It shows exactly one role
            // preview in its temporary panel.
            h.Do("click AndroidCutScreenWindow OnClickChange", "wait 1.2");
            Assert.True(h.Shown(W + "showRoleAndButtomParentPanel"));
            Assert.Equal(1, Go(W + "tempRoleParentPanel").transform.childCount);
            // Right switches the preview to the next role, Bea. Expression 60002 gives her the
            // jump pose, and she takes slot 1.
            h.Do("click AndroidCutScreenWindow OnClickChangeRightRole", "click " + W + "theExpressionGrid/60002", "wait 0.2", "click AndroidCutScreenWindow OnClickSureRole", "wait 0.2");
            Assert.Equal("jump", Pose(r1));
            Assert.Equal("Bea", Go(r1 + "/TempInstantiateRole").GetComponent<IRole>().ThisUserRole.Name);
            h.Do("click AndroidCutScreenWindow OnClickChange", "wait 1.2", "click " + W + "theExpressionGrid/40001", "click " + W + "theExpressionGrid/60034",
                "wait 0.2", "click AndroidCutScreenWindow OnClickSureRole", "wait 0.2");
            // The pose is looked up from group 40001 plus expression 60034, which must match what
            // slot 2 plays.
            Assert.Equal(AnimationPackage.GetAnimationByID("40001", 60034).AnimationName, Pose(r2));
            // With all three slots taken, the add button is hidden.
            Assert.False(h.Shown(W + "AddRoleButton"));

            // the first role goes; a new one takes its free place, not a taken one
            h.Do("click " + r0 + " CleanOtherRoleLine", "click AndroidCutScreenWindow OnClickDelete", "wait 0.2");
            Assert.True(h.Shown(W + "AddRoleButton"));
            h.Do("click AndroidCutScreenWindow OnClickChange", "wait 1.2", "click AndroidCutScreenWindow OnClickSureRole", "wait 0.2");
            // The new role filled the empty slot 0, so each slot again holds exactly one child.
            Assert.Equal(new[] { 1, 1, 1 }, Enumerable.Range(0, 3).Select(i => Go(W + "DisplayRoleParentList" + i).transform.childCount));
        }
    }

    [Fact]
    public void BubblesAndStickersArePlacedSelectedBroughtToTheFrontAndDeleted()
    {
        using (var h = Open(false, "Amy", "Bea"))
        {
            string r0 = W + "DisplayRoleParentList0/cloneRole(Clone)", r1 = W + "DisplayRoleParentList1/cloneRole(Clone)";
            string bubble = W + "toolsParent/460012", sticker = W + "toolsParent/470013";
            // Bubble 460012 from group 46001 is drawn with two sprites, its text bubble and a
            // background.
            h.Do("click AndroidCutScreenWindow OnClickTitleMenu", "click " + W + "MenuParent/MenuParent/46001/Grid/460012");
            Assert.Contains("Bubble sprite:bubble_460012", h.Screen());
            Assert.Contains("background sprite:bubble_460012_bg", h.Screen());
            h.Do("click AndroidCutScreenWindow OnClickExpMenu", "click " + W + "MenuParent/MenuParent/47001/Grid/470013");
            Assert.Contains("Bubble sprite:deco_470013", h.Screen());
            // Each newly placed item gets a higher depth than anything already there: sticker over
            // bubble over role 0.
            Assert.True(Depth(sticker) > Depth(bubble) && Depth(bubble) > Depth(r0));

            // Tapping a role brings it to the top.
            h.Do("click " + r0 + " CleanOtherRoleLine");
            Assert.True(Depth(r0) > Depth(sticker) && Depth(sticker) > Depth(bubble));
            // a role added now stands behind the others, and stays there when something else comes to the front
            h.Do("click AndroidCutScreenWindow OnClickChange", "wait 1.2", "click AndroidCutScreenWindow OnClickSureRole", "wait 0.2");
            // Pressing the sticker brings it over role 0, and the other items keep their order
            // below it. The role added last, r1, stays at the bottom.
            Press(sticker + "/Bubble");
            Assert.True(Depth(sticker) > Depth(r0) && Depth(r0) > Depth(bubble) && Depth(bubble) > Depth(r1));

            // Delete removes the item selected last, here the sticker that was just pressed.
            h.Do("click AndroidCutScreenWindow OnClickDelete", "wait 0.2");
            Assert.False(h.Shown(sticker));
            Assert.True(h.Shown(bubble) && h.Shown(r0) && h.Shown(r1) && h.Shown(W + "DeleteRoleButton"));
            // with the roles deleted, Delete takes the bubble left
            h.Do("click " + r0 + " CleanOtherRoleLine", "click AndroidCutScreenWindow OnClickDelete", "wait 0.2", "click AndroidCutScreenWindow OnClickDelete", "wait 0.2",
                "click AndroidCutScreenWindow OnClickDelete", "wait 0.2");
            Assert.False(h.Shown(bubble) || h.Shown(r0) || h.Shown(r1) || h.Shown(W + "DeleteRoleButton"));
        }
    }

    [Fact]
    public void TappingAPlacedRolePlaysARandomAction()
    {
        using (var h = Open(false, "Amy"))
        {
            string r0 = W + "DisplayRoleParentList0/cloneRole(Clone)";
            // The role must be selected first; tapping it then plays an action.
            h.Do("click " + r0 + " CleanOtherRoleLine", "click " + r0 + " OnClickRole");
            Assert.NotEqual("stand", Pose(r0));
            // The action drawn at random must be one of those in the action animation config.
            Assert.Contains(Pose(r0), ActionAnimationConfig.GetActionAnimationDic().Values.Select(a => a.AnimationName));
        }
    }

    [Fact]
    public void LockedBubbleAndFavouredStickerPacksAreBoughtAtTheShownPrice()
    {
        using (var h = Open(false, "Amy"))
        {
            h.Do("click AndroidCutScreenWindow OnClickTitleMenu");
            // The locked pack shows a lock icon on its menu tile.
            Assert.Contains("NowState sprite:ty_lock", h.Screen());
            h.Do("click " + W + "MenuParent/MenuParent/46002");
            // Tapping the locked pack 46002 opens a buy panel that shows its price, 50.
            Assert.Contains("moneyLabel label:\"50\"", h.Screen());
            h.Do("click " + W + "parentTransform/ShowRolePrefab(Clone)/moneyBuyButton");
            Assert.True(h.Until(() => h.Screen().Contains("info_0032")));
            Account a = h.Server.Accounts.Values.Single();
            // The shown 50 comes off the server's account and the client's gold alike, and the
            // pack is recorded as owned under the key "18_46002".
            Assert.Equal(450, a.Gold);
            Assert.Contains("18_46002", a.Owned);
            Assert.Equal(450, UserInfo.GetUserInfo.Gold);
            // Once bought, the lock icon is gone and the pack's bubbles can be placed.
            Assert.DoesNotContain("ty_lock", h.Screen());
            h.Do("click " + W + "MenuParent/MenuParent/46002", "click " + W + "MenuParent/MenuParent/46002/Grid/460021");
            Assert.True(h.Shown(W + "toolsParent/460021"));
            // a favoured sticker pack costs what the composer shows
            h.Do("click AndroidCutScreenWindow OnClickExpMenu", "click " + W + "MenuParent/MenuParent/47002");
            Assert.Contains("moneyLabel label:\"50\"", h.Screen());
            h.Do("click " + W + "parentTransform/ShowRolePrefab(Clone)/moneyBuyButton");
            // The sticker pack's shown 50 takes the gold from 450 down to 400.
            Assert.True(h.Until(() => UserInfo.GetUserInfo.Gold == 400));
            Assert.Equal(400, a.Gold);
        }
    }

    [Fact]
    public void TheShotIsShownToTitleRetakeAndAddAnother()
    {
        using (var h = Open(false, "Amy"))
        {
            string shots = GlobalSetting.GetSaveShotPath();
            // The typed title goes with the shot to the share screen.
            h.Do("type " + W + "titleLabel Beach day", "click AndroidCutScreenWindow OnClickCutImage");
            Assert.True(h.Until(() => h.Shown("AndroidSharePictureWindow")));
            // Saved shots are numbered from 0 in the shot folder.
            Assert.Equal((1080, 1920), Harness.PngSize(shots + "/mianCameraShotImage0.png"));     // the band between the anchors at the screen's corners
            Assert.True(h.Until(() => h.Screen().Contains("BackgroundTexture texture:mianCameraShotImage0")));
            Assert.Contains("titleLabel label:\"Beach day\"", h.Screen());

            // A title edited on the share screen is carried back to the composer by BackCamera.
            h.Do("type AndroidSharePictureWindow/titleLabel Sea day", "click AndroidSharePictureWindow BackCamera");
            Assert.True(h.Until(() => h.Shown(W + "DisplayRoleParentList0/cloneRole(Clone)")));
            Assert.Contains("titleLabel label:\"Sea day\"", h.Screen());
            // Retaking after BackCamera writes shot 0 again rather than adding a new file.
            h.Do("click AndroidCutScreenWindow OnClickCutImage");
            Assert.True(h.Until(() => h.Screen().Contains("BackgroundTexture texture:mianCameraShotImage0")));

            // AddCamera goes back for one more shot, and the next shot is numbered 1.
            h.Do("click AndroidSharePictureWindow AddCamera");
            Assert.True(h.Until(() => h.Shown(W + "DisplayRoleParentList0/cloneRole(Clone)")));
            h.Do("click AndroidCutScreenWindow OnClickCutImage");
            Assert.True(h.Until(() => h.Screen().Contains("BackgroundTexture texture:mianCameraShotImage1")));
            // Exactly two shot files must exist, compared in sorted order.
            Assert.Equal(new[] { "mianCameraShotImage0.png", "mianCameraShotImage1.png" }, Directory.GetFiles(shots, "mianCameraShotImage*").Select(Path.GetFileName).OrderBy(x => x));
            Assert.Contains("titleLabel label:\"Sea day\"", h.Screen());
        }
    }

    [Fact]
    public void SharingThePicturesPaysTheShareRewardAndCompletesThePhotoMission()
    {
        // A QQ player is used here; the guest case is checked in the next test.
        using (var h = Open(true, "Amy"))
        {
            Account a = h.Server.Accounts.Values.Single();
            int gold = a.Gold, tokens = a.Tokens;
            h.Do("type " + W + "titleLabel Beach day", "click AndroidCutScreenWindow OnClickCutImage");
            Assert.True(h.Until(() => h.Shown("AndroidSharePictureWindow")));
            h.Do("click AndroidSharePictureWindow AddCamera");
            Assert.True(h.Until(() => h.Shown(W + "DisplayRoleParentList0/cloneRole(Clone)")));
            h.Do("click AndroidCutScreenWindow OnClickCutImage");
            Assert.True(h.Until(() => h.Screen().Contains("BackgroundTexture texture:mianCameraShotImage1")));
            h.Do("click AndroidSharePictureWindow BackShare");
            Assert.True(h.Until(() => h.Shown("RenWuRewardWindow")));
            // The reward window must show the done mark before the account is read.
            Assert.True(h.Until(() => h.Screen().Contains("GouFour")));
            // The account is read under the server's lock so that its fields are checked as one
            // consistent state.
            lock (h.Server)
            {
                Assert.Equal(1, a.SharesToday);
                Assert.Contains("4", a.MissionsDone);
                // Besides the share reward, 20 gold and 2 tokens are asserted together with
                // mission "4" being done.
                Assert.Equal(gold + Server.ShareReward + 20, a.Gold);
                Assert.Equal(tokens + 2, a.Tokens);
            }
            string shots = GlobalSetting.GetSaveShotPath();
            // The log line names the target and the quoted title, then both shot paths in shot
            // order, and ends with a newline.
            Assert.Contains("share to WeChatMoments: \"Beach day\" " + shots + "/mianCameraShotImage0.png " + shots + "/mianCameraShotImage1.png\n", h.Log);
        }
    }

    [Fact]
    public void AGuestsSharedPictureIsRewardedWithoutADailyMission()
    {
        using (var h = Open(false, "Amy"))
        {
            h.Do("click AndroidCutScreenWindow OnClickCutImage");
            Assert.True(h.Until(() => h.Shown("AndroidSharePictureWindow")));
            h.Do("click AndroidSharePictureWindow BackShare");
            Account a = h.Server.Accounts.Values.Single();
            // A guest still gets the share reward, counted from the starting gold.
            Assert.True(h.Until(() => UserInfo.GetUserInfo.Gold == Server.StartGold + Server.ShareReward));
            // The pause gives any mission reward time to arrive before the test checks that none
            // did.
            h.Do("wait 0.5");
            Assert.Empty(a.MissionsDone);
            Assert.False(h.Shown("RenWuRewardWindow"));
        }
    }

    [Fact]
    public void BackFromTheComposerAndFromTheSharePictureGoesToTheMainScreen()
    {
        using (var h = Open(false, "Amy"))
        {
            // The feed is kept before leaving, because after Back it can no longer be found
            // through the window.
            WebCamTexture feed = Feed();
            h.Do("click AndroidCutScreenWindow OnClickBack");
            Assert.True(h.Until(() => h.Shown("MainWindow") && !h.Shown("AndroidCutScreenWindow")));
            Assert.False(feed.isPlaying);
            h.Do("click MainWindow OnClickTakePhoto");
            Assert.True(h.Until(() => h.Shown(W + "DisplayRoleParentList0/cloneRole(Clone)")));
            h.Do("click AndroidCutScreenWindow OnClickCutImage");
            Assert.True(h.Until(() => h.Shown("AndroidSharePictureWindow")));
            // The Escape key acts as Back on the share screen.
            h.Do("key Escape");
            Assert.True(h.Until(() => h.Shown("MainWindow") && !h.Shown("AndroidSharePictureWindow")));
        }
    }
}
