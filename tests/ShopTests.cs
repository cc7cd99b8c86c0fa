// Issue 10: the shop tab, skins, goods panels, the pay list, and purchases with notes, money and ads.
using System.Linq;
using hawk;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;
using static LevelBuilder;
using Object = UnityEngine.Object;

/// <summary>
/// Each test starts the app anew through the constructor. The assertions treat the starting profile
/// as 100 notes, the first skin equipped and item 3002 not owned, so every balance below is worked
/// from 100.
/// </summary>
public class ShopTests : TestHost
{
    /// <summary>
    /// The currency id for notes; every balance check reads it. For example, 100 starting notes
    /// plus 400 added, less a 300-note skin, leaves 200.
    /// </summary>
    const int NOTE = 2000;

    public ShopTests() { StartApp(); }

    static UserInfo Info => User.UserInfo;

    /// <summary>
    /// Hides TestHost.Click so that every tap in these tests also runs two frames. The click
    /// handlers and any dialog they open then take effect before the next assertion.
    /// </summary>
    new static void Click(GameObject target)
    {
        TestHost.Click(target);
        PlayerLoop.Run(2);
    }

    // The main menu's Shop button, as a player opens the shop.
    static UIShop OpenShop()
    {
        // The main menu gets three frames to build its children before its ShopBtn is looked up.
        UIMain main = UI.LoadWidget<UIMain>("UI/UI_Main", string.Empty);
        PlayerLoop.Run(3);
        Click(main.Child["ShopBtn"]);
        // Waits up to ten frames for both the shop widget and at least one skin item, because the
        // carousel items appear after the widget itself.
        Assert.True(RunUntil(() => UI.getWidgetByClass<UIShop>() && Object.FindObjectsOfType<UIShopSkinItem>().Length > 0, 10));
        return UI.getWidgetByClass<UIShop>();
    }

    /// <summary>
    /// Single throws unless exactly one panel of type T has this ShopType, so every lookup also
    /// checks that there is one panel per shop.
    /// </summary>
    static T Panel<T>(int shopType) where T : UIShopBase =>
        Object.FindObjectsOfType<T>().Single(p => p.ShopType == shopType);

    // The goods rows a panel or pay list shows (the hidden template aside), by good id.
    static UIShopNormalItem Row(Component list, int goodsTypeId) =>
        list.GetComponentsInChildren<UIShopNormalItem>().Single(r => r.gameObject.activeSelf && r.goodsInfo.typeId == goodsTypeId);

    /// <summary>
    /// Uses the same active-only filter as Row, so the template row never appears. The order is the
    /// order in which GetComponentsInChildren returns the rows.
    /// </summary>
    static int[] Rows(Component list) =>
        list.GetComponentsInChildren<UIShopNormalItem>().Where(r => r.gameObject.activeSelf).Select(r => r.goodsInfo.typeId).ToArray();

    static void Buy(UIShopNormalItem row) => Click(row.Child["Button_Buy"]);

    /// <summary>
    /// Reads the description text of every open yes/no dialog; an empty array means no dialog
    /// opened.
    /// </summary>
    static string[] Dialogs() =>
        Object.FindObjectsOfType<UIYesNo>().Select(d => d.GetChildComponent<Text>(UIYesNo.DESC_TEXT).text).ToArray();

    /// <summary>
    /// Sorting by sibling index makes index 0 the first skin of the carousel, whatever order
    /// FindObjectsOfType returns.
    /// </summary>
    static UIShopSkinItem[] SkinItems() =>
        Object.FindObjectsOfType<UIShopSkinItem>().OrderBy(i => i.transform.GetSiblingIndex()).ToArray();

    static string Price(UIShopSkinItem item) => item.GetChildComponent<Text>("Text_Price").text;

    // Centres a skin by tapping it and waits for the carousel to settle.
    static void SelectSkin(int index)
    {
        // The 40 frames give the carousel time to move the tapped item to the centre. The panel's
        // mask price and buy button follow the centred skin.
        Click(SkinItems()[index].Child["Button_Role"]);
        PlayerLoop.Run(40);
    }

    /// <summary>
    /// Reads the profile file named by User.name plus uid, so the check sees what was written to
    /// disk rather than the in-memory Info.
    /// </summary>
    static UserInfo SavedProfile() =>
        new UserInfo(FileUtils.LoadProtoFile<UserPlayerInfo>(User.name + Info.uid));

    [Fact]
    public void ShopShowsOnePanelPerShopAndEverySkinWithItsPrice()
    {
        UIShop shop = OpenShop();

        Transform content = shop.GetChildComponent<ScrollRect>("ScrollRect_Shop").content;
        // The scroll content's children carry shop types 1, 2, 4 and 5 in that order; there is no
        // panel of type 3.
        Assert.Equal(new[] { 1, 2, 4, 5 }, Enumerable.Range(0, content.childCount).Select(i => content.GetChild(i).GetComponent<UIShopBase>().ShopType));
        // Shop 2 holds the single good 201, which the money tests request as runner.noads.
        Assert.Equal(new[] { 201 }, Rows(Panel<UIShopNormal>(2)));
        Assert.Equal(new[] { 401, 402, 403 }, Rows(Panel<UIShopNormal>(4)));
        // Good 401 is sold for 50 notes and gives 5 vitality. In
        // VitalityBoughtWithNotesAddsVitality this takes 2 vitality to 7 and 100 notes to 50.
        Assert.Equal("5 vitality", Row(Panel<UIShopNormal>(4), 401).GetChildComponent<Text>("goodsName").text);
        Assert.Equal("50", Row(Panel<UIShopNormal>(4), 401).Child["Button_Buy"].GetComponentInChildren<Text>().text);
        // Good 402's buy button carries a GoodsPriceIconAD clone;
        // AdGoodsSayTheAdFailedAndGrantNothing taps it.
        Assert.NotNull(Row(Panel<UIShopNormal>(4), 402).Child["Button_Buy"].transform.Find("GoodsPriceIconAD(Clone)"));

        UIShopSkinItem[] skins = SkinItems();
        Assert.Equal(new[] { "Runner", "Dancer", "Coming soon" }, skins.Select(s => s.textName.text));
        // The skin equipped at start shows Equipped instead of a number, and the second skin costs
        // 300 notes.
        Assert.Equal(new[] { "Equipped", "300" }, skins.Take(2).Select(Price));
        // No skin has been tapped, so the centred skin is the first one and the mask price matches
        // its Equipped label.
        Assert.Equal("Equipped", Panel<UIShopSkin>(1).GetChildComponent<Text>("Text_MaskPrice").text);
    }

    [Fact]
    public void BuyingASkinWithNotesSpendsThemEquipsItAndAllOfItIsKeptAfterQuitting()
    {
        // 100 starting notes plus 400 makes 500, which is enough for the 300-note skin.
        Info.AddCurrency(NOTE, 400);
        OpenShop();
        UIShopSkin panel = Panel<UIShopSkin>(1);
        // Centres skin index 1, which is good 102 of shop 1 and grants item 3002.
        SelectSkin(1);
        Assert.Equal("300", panel.GetChildComponent<Text>("Text_MaskPrice").text);

        // One tap both buys and equips: 500 - 300 leaves 200 notes, item 3002 is added and becomes
        // the last skin, and a completion dialog opens.
        Click(panel.Child["Button_BuySkin"]);
        Assert.Equal(200, Info.GetCurrency(NOTE));
        Assert.NotNull(Info.GetItem(3002));
        Assert.Equal(3002, User.GetLastSkin());
        Assert.Equal(new[] { "Purchase complete" }, Dialogs());
        // The Equipped label moves from the first skin to the one just bought.
        Assert.Equal(new[] { "Not equipped", "Equipped" }, SkinItems().Take(2).Select(Price));

        // A buy-once good is sold once.
        BaseObserver.GetSingleton<ShopManager>().BuyGoods(BaseObserver.GetSingleton<ShopManager>().getGoodsByShopType(1)[1]);
        // Buys the same good a second time through ShopManager, without the panel; two frames let
        // the refusal dialog open.
        PlayerLoop.Run(2);
        Assert.Contains("Already bought", Dialogs());
        // The refused second purchase leaves the balance at 200.
        Assert.Equal(200, Info.GetCurrency(NOTE));

        // Quits through the back-key prompt and starts a new app, so the reads that follow come
        // from the saved profile.
        QuitAndStartAgain();
        Assert.Equal(200, Info.GetCurrency(NOTE));
        Assert.NotNull(Info.GetItem(3002));
        Assert.Equal(3002, User.GetLastSkin());
        // The buy-once record for shop 1, good 102, also survives the restart.
        Assert.True(Info.IsAlreadyBuy(1, 102));
    }

    [Fact]
    public void EquippingAnOwnedSkinMakesTheNextRunUseItsRole()
    {
        // Owning item 3002 without buying it makes the centred skin's button read Equip instead of
        // a price.
        Info.AddItem(3002, 1);
        OpenShop();
        SelectSkin(1);
        Assert.Equal("Equip", Panel<UIShopSkin>(1).GetChildComponent<Text>("Text_MaskPrice").text);

        // Equipping costs nothing, so the balance stays at the starting 100, and it opens no
        // dialog.
        Click(Panel<UIShopSkin>(1).Child["Button_BuySkin"]);
        Assert.Equal(3002, User.GetLastSkin());
        Assert.Equal(100, Info.GetCurrency(NOTE));
        Assert.Empty(Dialogs());
        Assert.Equal(new[] { "Not equipped", "Equipped" }, SkinItems().Take(2).Select(Price));

        // A one-piece level is loaded after equipping 3002, and the runner's object name is
        // checked to start with Role2.
        Load(b => b.Piece<NormalAction>("RoadRun", 50f, 50f));
        Assert.StartsWith("Role2", Runner.name);
    }

    [Fact]
    public void ATapAndADragEndBeforeThePreviewLoadsLeaveOneRoleOnShow()
    {
        OpenShop();
        UIShopSkin panel = Panel<UIShopSkin>(1);
        // TestHost.Click runs no frames, so the drag end below arrives in the same frame as the
        // tap, before the centred skin's preview has loaded.
        TestHost.Click(SkinItems()[1].Child["Button_Role"]);
        // An end-drag on the skin list asks the carousel to settle, which is a second request to
        // show a role.
        ExecuteEvents.Execute(panel.Child["ScrollRect_Skin"], new PointerEventData(EventSystem.current), ExecuteEvents.endDragHandler);
        PlayerLoop.Run(40);
        // After 40 frames RoleRoot holds exactly one child, even though two requests came in the
        // same frame.
        Assert.Equal(1, panel.Child["RoleRoot"].transform.childCount);
    }

    [Fact]
    public void TooFewNotesOpensTheNotesPayListWithItsGoods()
    {
        // No notes are added here, so the starting 100 are short of the 300-note skin.
        OpenShop();
        UIShopSkin panel = Panel<UIShopSkin>(1);
        SelectSkin(1);
        Click(panel.Child["Button_BuySkin"]);
        // Instead of buying, the tap opens the pay list; up to five frames are allowed for it to
        // appear.
        Assert.True(RunUntil(() => UI.getWidgetByClass<UIPaying>(), 5));

        UIPaying paying = UI.getWidgetByClass<UIPaying>();
        // The list shows the notes goods 501 and 502, the same ids as shop 5's panel.
        Assert.Equal(new[] { 501, 502 }, Rows(paying));
        Assert.Equal("500 notes", Row(paying, 501).GetChildComponent<Text>("goodsName").text);
        // Nothing is spent or granted while the pay list is open.
        Assert.Equal(100, Info.GetCurrency(NOTE));
        Assert.Null(Info.GetItem(3002));

        // Close plays the trigger it was opened with; the widget goes when that clip ends.
        Assert.True(paying.Anim.GetBool("openRight"));
        Click(paying.Child["Button_Close"]);
        Assert.True(paying.Anim.GetBool("closeRight"));
        // The widget is still present after the tap, because the close clip has only started.
        Assert.True(UI.getWidgetByClass<UIPaying>());
        // Sends the AnimateFinish message that the end of the close clip would send; two frames
        // later the widget is gone.
        paying.SendMessage("AnimateFinish");
        PlayerLoop.Run(2);
        Assert.Null(UI.getWidgetByClass<UIPaying>());
    }

    [Fact]
    public void PayListRowsKeepTheNotesCheckAndTooFewNotesTurnItIntoTheNotesList()
    {
        // Spends 60 of the starting 100 notes, leaving 40, which is less than the 50 that good 401
        // costs.
        Info.CastCurrency(NOTE, 60);
        // Opens the vitality pay list by event, without going through the shop.
        new OpenPayListArg(PayType.VITALITY).SendEvent();
        Assert.True(RunUntil(() => UI.getWidgetByClass<UIPaying>(), 5));
        UIPaying paying = UI.getWidgetByClass<UIPaying>();
        // The vitality list shows the same goods as shop 4's panel.
        Assert.Equal(new[] { 401, 402, 403 }, Rows(paying));

        // Buying 401 for 50 with only 40 notes keeps the same UIPaying instance open; it switches
        // its rows to the notes goods 501 and 502, and the balance stays at 40.
        Buy(Row(paying, 401));
        Assert.Same(paying, UI.getWidgetByClass<UIPaying>());
        Assert.Equal(new[] { 501, 502 }, Rows(paying));
        Assert.Equal(40, Info.GetCurrency(NOTE));
        // The list opened on the right, so closing uses closeRight and not closeLeft, even though
        // its rows changed.
        Click(paying.Child["Button_Close"]);
        Assert.True(paying.Anim.GetBool("closeRight"));
        Assert.False(paying.Anim.GetBool("closeLeft"));
    }

    [Fact]
    public void ASkinBoughtAfterTheShopWasReopenedUpdatesTheOpenCarousel()
    {
        // 100 + 400 notes covers the 300-note skin.
        Info.AddCurrency(NOTE, 400);
        UIShop first = OpenShop();
        // The home button closes the first shop. AnimateFinish ends its close clip, and three
        // frames later the destroyed widget tests false.
        Click(UI.getWidgetByClass<UIMain>().Child["HomeBtn"]);
        first.SendMessage("AnimateFinish");
        PlayerLoop.Run(3);
        Assert.False(first);
        // Opens a second shop. The wait checks that the carousel holds exactly three items, so no
        // items from the first shop are counted.
        Click(UI.getWidgetByClass<UIMain>().Child["ShopBtn"]);
        Assert.True(RunUntil(() => SkinItems().Length == 3, 10));
        // Marks the current end of the log so that only lines written during the purchase are
        // searched.
        int lines = Debug.logLines.Count;

        SelectSkin(1);
        Click(Panel<UIShopSkin>(1).Child["Button_BuySkin"]);
        Assert.Equal(3002, User.GetLastSkin());
        Assert.Equal(new[] { "Not equipped", "Equipped" }, SkinItems().Take(2).Select(Price));
        // No line logged after the mark may start with Exception.
        Assert.DoesNotContain(Debug.logLines.Skip(lines), l => l.StartsWith("Exception"));
    }

    [Fact]
    public void VitalityBoughtWithNotesAddsVitality()
    {
        // Starting at 2 vitality, the 5 from good 401 gives 7.
        Info.vitality = 2;
        OpenShop();
        Buy(Row(Panel<UIShopNormal>(4), 401));
        Assert.Equal(7, Info.vitality);
        Assert.Equal(50, Info.GetCurrency(NOTE));
    }

    // The store stand-in set to initialise, then the init command as the loading screen sends it.
    static void InitStore()
    {
        // Makes StandInStore report a successful initialise, so the init command below leaves
        // IAPObserver initialised.
        StandInStore.initialiseSucceeds = true;
        ScriptableSingleton<GameEngine>.GetSingleton().SendEvent(new IEvent(ActionEventDefine.CMD_INIT_PURCHASE));
        PlayerLoop.Run(2);
        Assert.True(BaseObserver.GetSingleton<IAPObserver>().IsInitialized());
    }

    [Fact]
    public void MoneyGoodsAreOnlyRequestedAndNothingIsGranted()
    {
        InitStore();
        OpenShop();
        // Taps a notes pack and then the no-ads good; both are money goods.
        Buy(Row(Panel<UIShopNormal>(5), 501));
        Buy(Row(Panel<UIShopNormal>(2), 201));

        // StandInStore.requested lists the product ids in the order of the taps.
        Assert.Equal(new[] { "runner.notes.500", "runner.noads" }, StandInStore.requested);
        // Until the store completes a purchase nothing changes: notes stay at 100, no-ads stays
        // off, and neither a dialog nor the pay list opens.
        Assert.Equal(100, Info.GetCurrency(NOTE));
        Assert.False(User.HasNoAd());
        Assert.Empty(Dialogs());
        Assert.Null(UI.getWidgetByClass<UIPaying>());
    }

    [Fact]
    public void AMoneyGoodTheStoreCompletesIsDeliveredAndSaved()
    {
        InitStore();
        OpenShop();
        Buy(Row(Panel<UIShopNormal>(5), 501));
        Assert.Equal(100, Info.GetCurrency(NOTE));

        // The store reports the purchase complete, and two frames deliver it: 100 + 500 makes 600
        // notes, and a completion dialog opens.
        StandInStore.CompletePurchase("runner.notes.500");
        PlayerLoop.Run(2);
        Assert.Equal(600, Info.GetCurrency(NOTE));
        Assert.Equal(new[] { "Purchase complete" }, Dialogs());
        // The profile read back from disk already holds 600, so delivery also saved the file.
        Assert.Equal(600, SavedProfile().GetCurrency(NOTE));
    }

    [Fact]
    public void AfterBuyingNoAdsTheNextStartShowsNoAdBox()
    {
        InitStore();
        OpenShop();
        Buy(Row(Panel<UIShopNormal>(2), 201));
        StandInStore.CompletePurchase("runner.noads");
        PlayerLoop.Run(2);
        Assert.True(User.HasNoAd());

        // Quits and starts from the Splash scene, so after the restart the no-ads flag can only
        // come from saved data.
        Quit();
        StartSplash();
        // Waits in real time for up to 3000 frames for the main menu with the loading screen gone,
        // because loading involves downloads and worker threads.
        Assert.True(RunUntilInRealTime(() => UI.getWidgetByClass<UIMain>() && UI.getWidgetByClass<UILoading>() == null, 3000));
        // Sixty more frames give any ad box time to open before the dialogs are read.
        PlayerLoop.Run(60);
        // The data server is not reachable here, so its error box may show; the ad's never does.
        Assert.DoesNotContain("The video could not be played", Dialogs());
    }

    [Fact]
    public void AdGoodsSayTheAdFailedAndGrantNothing()
    {
        // Starts at 2 vitality to show that the ad good grants none.
        Info.vitality = 2;
        OpenShop();
        // Taps 402. The only result is the failure dialog; vitality and notes are unchanged.
        Buy(Row(Panel<UIShopNormal>(4), 402));
        Assert.Equal(new[] { "The video could not be played" }, Dialogs());
        Assert.Equal(2, Info.vitality);
        Assert.Equal(100, Info.GetCurrency(NOTE));
    }
}
