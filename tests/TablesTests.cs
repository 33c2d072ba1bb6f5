/*
 * Loads every shipped table through the app's initialisation without a server, then checks that
 * ids other code names resolve in those tables. It then loads two tiny hand-written tables under a
 * decimal-comma culture to show that numbers are read the same way in any locale. The finally
 * block puts the root, culture and expression table back for later tests.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class TablesTests
{
    [Fact]
    public void EachLoaderReadsItsShippedTableAndFindsWhatTheJobsName()
    {
        using (var h = new Harness(server: false))
        {
            // Without a server the start flow is not relied on to load the tables, so
            // initialisation is called directly.
            ApplicationStateManager.sInstance.Initialization();
            uint[] named = { ItemDefaultId.FEMALE_HAIR_DEFAULT, ItemDefaultId.FEMALE_FACE_DEFAULT, ItemDefaultId.FEMALE_EYE_DEFAULT,
                ItemDefaultId.FEMALE_EYEBROWS_DEFAULT, ItemDefaultId.FEMALE_NOSE_DEFAULT, ItemDefaultId.FEMALE_MOUTH_DEFAULT,
                ItemDefaultId.FEMALE_FEATURES_DEFAULT, ItemDefaultId.FEMALE_UPPERCLOTHES_DEFAULT, ItemDefaultId.FEMALE_LOWERCLOTHES_DEFAULT,
                ItemDefaultId.MALE_HAIR_DEFAULT, ItemDefaultId.MALE_EYE_DEFAULT, ItemDefaultId.MALE_EYEBROWS_DEFAULT,
                ItemDefaultId.MALE_LOWERCLOTHES_DEFAULT, ItemDefaultId.SKIN_COLOR,
                // the tutorial's fixed look (BeginStudyController)
                10001, 11034, 13037, 12034, 14014, 16006, 15015, 17001, 18025, 19027, 20011 };
            // An id counts as found in either the normal or the SD item table; the message names
            // the id that failed.
            foreach (uint id in named) Assert.True((ItemConfig.GetItem(id) ?? ItemConfig.GetSDItem(id)) != null, "item " + id);
            Assert.True(uint.Parse(StartConfig.TheMainBackground) > 0 && ItemConfig.BackGroudItemDic.Count + ItemConfig.SDBackGroudItemDic.Count > 1);

            // Each action of these four packs must resolve to an expression.
            foreach (string pack in new[] { "40001", "40002", "40004", "40008" })
                foreach (IActionAnimation a in AnimationPackage.DicAnimationPackage[pack].AnimationList)
                    Assert.NotNull(ExpressionAnimationConfig.GetExpressionAnimation(a.ExpressionId));
            foreach (uint action in new uint[] { 60001, 60002, 60019 })
                Assert.NotNull(ExpressionAnimationConfig.GetExpressionAnimation(ActionAnimationConfig.GetActionAnimation(action).ExpressionId));
            Assert.NotNull(ActionAnimationConfig.RandomMainAction());
            Assert.NotNull(EffectAnimationConfig.GetEffect(70001));

            Assert.All(ItemPackage.DicItemPackage.Values, set => Assert.NotEmpty(set.ItemList));
            Assert.True(CameraItems.DicBubbolPackage.Count > 0 && CameraItems.DicDecorationPackage.Count > 0 && CameraItems.DicBackGroundPackage.Count > 0);

            // Tables written with a decimal point read the same on a phone whose locale writes a decimal comma.
            string root = Player.ResourcesRoot;
            CultureInfo culture = CultureInfo.CurrentCulture;
            File.WriteAllText(Path.Combine(h.Dir, "Expressions.xml"), "<ExpressionAnimations><Expression AnimationId=\"1\" LoopTime=\"1.5\"><Part type=\"0\" pos=\"1\" coordinateX=\"-2.5\" coordinateY=\"0.5\"/></Expression></ExpressionAnimations>");
            File.WriteAllText(Path.Combine(h.Dir, "Items.xml"), "<Items><Item itemId=\"1\" itemType=\"0\" ispackage=\"1\"><Part pos=\"1\" coordinateX=\"-2.5\" coordinateY=\"0.5\"/></Item></Items>");
            try
            {
                Player.ResourcesRoot = h.Dir;
                // In de-DE "." is a group separator, so a culture-sensitive parse would read "1.5"
                // as 15.
                CultureInfo.CurrentCulture = new CultureInfo("de-DE");
                ExpressionAnimationConfig.LoadConfig("Expressions");
                ItemConfig.LoadConfig("Items");
                IExpressionAnimation expression = ExpressionAnimationConfig.GetExpressionAnimation(1);
                Assert.Equal((1.5f, -2.5f, 0.5f), (expression.LoopTime, expression.ExpressionComDic[1].CoordinateX, expression.ExpressionComDic[1].CoordinateY));
                Assert.Equal((-2.5f, 0.5f), (ItemConfig.GetItem(1).ItemComDic[1].CoordinateX, ItemConfig.GetItem(1).ItemComDic[1].CoordinateY));
            }
            finally
            {
                Player.ResourcesRoot = root;
                CultureInfo.CurrentCulture = culture;
                // The test item is removed and the shipped expressions reloaded, so other tests
                // never see the two tiny tables.
                ItemConfig.itemDic.Remove(1);
                ExpressionAnimationConfig.Clear();
                ExpressionAnimationConfig.LoadConfig(ExpressionAnimationConfig.FILE_NAME);
            }
        }
    }
}
