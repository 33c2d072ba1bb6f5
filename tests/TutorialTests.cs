/*
 * Takes a first start with empty settings through the tutorial, swiping page by page while
 * checking each page's roles, poses and animations. The last page's button then leads to login and
 * stores isFirstPlay as "1", so a restart goes straight to the login screen. Page reads the
 * current page from which indicator dot is active.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class TutorialTests
{
    /// <summary>
    /// Reads the sprite name on the role's named child; Single fails if that child does not have
    /// exactly one UISprite.
    /// </summary>
    static string Sprite(IRole role, string part) { return role.transform.Find(part).gameObject.GetComponents<UISprite>().Single().spriteName; }

    [Fact]
    public void FirstStartSwipesThroughTheTutorialToLoginAndLaterStartsGoStraightToLogin()
    {
        using (var h = new Harness(settings: ""))
        {
            Assert.True(h.Until(() => h.Shown("BeginPanelWindow")));
            Assert.False(h.Shown("CreateAccountWindow"));
            BeginStudyController tutorial = GameObject.Find("BeginPanelWindow").GetComponents<BeginStudyController>().Single();
            // Returns -1 while no dot is active.
            int Page() { return tutorial.pointList.FindIndex(p => p.activeSelf); }
            Assert.True(h.Until(() => tutorial.pointList.Count(p => p.activeSelf) == 1));
            Assert.Equal(0, Page());

            // page 1: the first role is dressed again and again
            var looks = new HashSet<string>();
            // Samples the first role's look on each poll until three different combinations have
            // been seen; the assertion after it reports the looks collected.
            h.Until(() => { looks.Add(string.Join(",", new[] { "glassesObject", "upperClothesObject", "lowerClothesObject", "leftShoesObject" }.Select(p => Sprite(tutorial.firstCloneRoleList[0], p)))); return looks.Count > 2; }, 3);
            Assert.True(looks.Count > 2, string.Join(" | ", looks));
            Assert.All(tutorial.firstCloneRoleList, r => Assert.NotEqual("", Sprite(r, "faceObject")));

            // One drag runs left to right and the other is short; neither may turn the page.
            h.Do("drag 300 900 900 900", "drag 900 900 700 900");   // left to right, too short: no page turn
            h.Do("wait 0.5");
            Assert.Equal(0, Page());

            // page 2: nine roles in the fixed look, each posing in its pack's action
            h.Do("drag 900 900 300 900");
            Assert.True(h.Until(() => Page() == 1));
            // Pages are 800 apart, so page index 1 sits at -800 and index 3 at -2400.
            Assert.Equal(-800f, tutorial.scrollPanel.transform.localPosition.x);
            // Expected pack and action for each of the nine roles, in list order.
            var poses = new[] { ("40001", 60033u), ("40001", 60034u), ("40001", 60036u), ("40002", 60043u), ("40002", 60044u), ("40004", 60060u), ("40004", 60064u), ("40004", 60065u), ("40008", 60093u) };
            for (int i = 0; i < 9; i++)
            {
                IRole role = tutorial.secondCloneRoleList[i];
                Assert.Equal("11034_1", Sprite(role, "forntHairObject"));
                Assert.Equal("18025_1", Sprite(role, "upperClothesObject"));
                // The clip playing on layer 0 must be the animation named by that pack and action.
                Assert.Equal(AnimationPackage.GetAnimationByID(poses[i].Item1, poses[i].Item2).AnimationName,
                    role.gameObject.GetComponents<Animator>().Single().GetCurrentAnimationClipState(0)[0].clip.name);
            }

            // page 3: its two figures slide in; page 4: the first of them goes
            h.Do("drag 900 900 300 900");
            Assert.True(h.Until(() => Page() == 2));
            Assert.True(tutorial.third1.GetComponents<TweenPosition>().Single().enabled && tutorial.third2.GetComponents<TweenPosition>().Single().enabled);
            h.Do("drag 900 900 300 900");
            Assert.True(h.Until(() => Page() == 3));
            Assert.Equal(-2400f, tutorial.scrollPanel.transform.localPosition.x);
            Assert.False(tutorial.third1.activeSelf);
            // A further swipe on the last page leaves it in place.
            h.Do("drag 900 900 300 900", "wait 0.5");
            Assert.Equal(3, Page());

            h.Do("click BeginPanelWindow OnLastButtonClick");
            Assert.True(h.Until(() => h.Shown("CreateAccountWindow")));
            Assert.False(h.Shown("BeginPanelWindow"));
            Assert.Equal("1", StartConfig.GetStartData("isFirstPlay"));

            h.Restart();
            Assert.True(h.Until(() => h.Shown("CreateAccountWindow")));
            Assert.False(h.Shown("BeginPanelWindow"));
        }
    }
}
