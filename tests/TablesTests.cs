using System.Linq;
using Xunit;

public class TablesTests
{
    [Fact]
    public void EachLoaderReadsItsShippedTableAndFindsWhatTheJobsName()
    {
        using (var h = new Harness(server: false))
        {
            ApplicationStateManager.sInstance.Initialization();
            uint[] named = { ItemDefaultId.FEMALE_HAIR_DEFAULT, ItemDefaultId.FEMALE_FACE_DEFAULT, ItemDefaultId.FEMALE_EYE_DEFAULT,
                ItemDefaultId.FEMALE_EYEBROWS_DEFAULT, ItemDefaultId.FEMALE_NOSE_DEFAULT, ItemDefaultId.FEMALE_MOUTH_DEFAULT,
                ItemDefaultId.FEMALE_FEATURES_DEFAULT, ItemDefaultId.FEMALE_UPPERCLOTHES_DEFAULT, ItemDefaultId.FEMALE_LOWERCLOTHES_DEFAULT,
                ItemDefaultId.MALE_HAIR_DEFAULT, ItemDefaultId.MALE_EYE_DEFAULT, ItemDefaultId.MALE_EYEBROWS_DEFAULT,
                ItemDefaultId.MALE_LOWERCLOTHES_DEFAULT, ItemDefaultId.SKIN_COLOR,
                // the tutorial's fixed look (BeginStudyController)
                10001, 11034, 13037, 12034, 14014, 16006, 15015, 17001, 18025, 19027, 20011 };
            foreach (uint id in named) Assert.True((ItemConfig.GetItem(id) ?? ItemConfig.GetSDItem(id)) != null, "item " + id);
            Assert.True(uint.Parse(StartConfig.TheMainBackground) > 0 && ItemConfig.BackGroudItemDic.Count + ItemConfig.SDBackGroudItemDic.Count > 1);

            foreach (string pack in new[] { "40001", "40002", "40004", "40008" })
                foreach (IActionAnimation a in AnimationPackage.DicAnimationPackage[pack].AnimationList)
                    Assert.NotNull(ExpressionAnimationConfig.GetExpressionAnimation(a.ExpressionId));
            foreach (uint action in new uint[] { 60001, 60002, 60019 })
                Assert.NotNull(ExpressionAnimationConfig.GetExpressionAnimation(ActionAnimationConfig.GetActionAnimation(action).ExpressionId));
            Assert.NotNull(ActionAnimationConfig.RandomMainAction());
            Assert.NotNull(EffectAnimationConfig.GetEffect(70001));

            Assert.All(ItemPackage.DicItemPackage.Values, set => Assert.NotEmpty(set.ItemList));
            Assert.True(CameraItems.DicBubbolPackage.Count > 0 && CameraItems.DicDecorationPackage.Count > 0 && CameraItems.DicBackGroundPackage.Count > 0);
        }
    }
}
