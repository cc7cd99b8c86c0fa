// Issue 15: the remaining files' jobs: the main screen's level backgrounds and the older level list.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static LevelBuilder;

/// <summary>
/// Opens the main screen's background list and the older level-select list through their widgets,
/// then checks what each cell shows and which requests a tap sends. A nested Requests observer
/// records the arguments of scene-load and pay-list events. Each tap's result can then be read from
/// that list in arrival order.
/// </summary>
public class RemainingTests : TestHost
{
    // The scene loads and pay lists the game asks for.
    public class Requests : BaseObserver
    {
        /// <summary>
        /// Arguments in arrival order; the tests read the last entry and the count.
        /// </summary>
        public readonly List<object> args = new List<object>();

        private void Awake()
        {
            SubscribeEvent(ActionEventDefine.EVENT_ID_SCENE_LOAD, e => { args.Add(e.Args); return false; });
            SubscribeEvent(ActionEventDefine.EVENT_ID_OPEN_SHOPLIST, e => { args.Add(e.Args); return false; });
        }
    }

    readonly Requests requests;

    public RemainingTests()
    {
        StartApp();
        requests = BaseObserver.GetSingleton<Requests>();
    }

    static List<LevelInfo> Levels => LevelManager.GetSingleton().Levels;

    /// <summary>
    /// Inactive objects under the list content are left out.
    /// </summary>
    static T[] Items<T>(IUIWidget ui, string list) where T : Component =>
        ui.GetChildComponent<ScrollRect>(list).content.GetComponentsInChildren<T>().Where(i => i.gameObject.activeSelf).ToArray();

    static void Click(Component target) => Click(target.gameObject);

    [Fact]
    public void MainScreenShowsEachLevelsBackgroundAndAReusedCellSwapsIt()
    {
        UIMain main = UI.LoadWidget<UIMain>("UI/UI_Main", string.Empty);
        // Cells fill in over several frames, so up to 120 steps are allowed.
        Assert.True(RunUntil(() => Items<ItemLevelBg>(main, "BgList").Length == Levels.Count, 120));

        ItemLevelBg[] cells = Items<ItemLevelBg>(main, "BgList");
        for (int i = 0; i < cells.Length; i++)
            Assert.Equal(Levels[i].menuItemBg.Split('/').Last() + "(Clone)", cells[i].BgImage.name);

        // Telling cell 0 to show level 1 must destroy the old background and put level 1's in its
        // place, leaving one child.
        GameObject old = cells[0].BgImage;
        cells[0].onUpdateItem(1);
        // One step lets the old object's destruction take effect before the null check.
        PlayerLoop.Step();
        Assert.True(old == null);
        Assert.Equal(Levels[1].menuItemBg.Split('/').Last() + "(Clone)", cells[0].BgImage.name);
        Assert.Single(cells[0].transform.Cast<Transform>());
    }

    [Fact]
    public void OlderLevelListLoadedByItsPathStartsTheTappedLevelOrOpensThePayListWithoutVitality()
    {
        UISelectLevel ui = UI.LoadWidget<UISelectLevel>(ResourceDef.UI_SELECT_LEVEL);
        PlayerLoop.Run(2);
        ItemSelectLevel[] items = Items<ItemSelectLevel>(ui, "LevelList");
        Assert.Equal(Levels.Select(l => l.title), items.Select(i => i.PlayBtn.GetComponentInChildren<Text>().text));

        // With all vitality spent, a tap opens the vitality pay list instead of starting a level.
        User.UserInfo.CostVitality(User.UserInfo.vitality);
        Click(items[1].PlayBtn);
        Assert.Equal(PayType.VITALITY, Assert.IsType<OpenPayListArg>(Assert.Single(requests.args)).shoptype);
        Assert.Null(LevelManager.GetSingleton().GetCurStartLevel());

        // One point back is enough to start a level.
        User.UserInfo.RecoveryVitality(1, false);
        // A cell told another index drops its old handler: one tap starts only the new level.
        items[1].onUpdateItem(0);
        Click(items[1].PlayBtn);
        Assert.Equal(Levels[0].sceneName, Assert.IsType<SceneLoadArg>(requests.args.Last()).sceneName);
        // Only the pay-list request and this scene load are recorded, so the handler for the old
        // index did not fire as well.
        Assert.Equal(2, requests.args.Count);
        Assert.Same(Levels[0], LevelManager.GetSingleton().GetCurStartLevel());

        // The test button loads the test level scene directly.
        Click(ui.GetChildComponent<Button>("btnTest"));
        Assert.Equal(ResourceDef.SCENE_LEVEL_TEST, Assert.IsType<SceneLoadArg>(requests.args.Last()).sceneName);
    }

}
