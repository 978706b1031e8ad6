/*
 * Drives the shop the way a player would and checks what each purchase path does to items, daily
 * purchase counts, prompts and timers. Each test starts the game afresh through OpenShop and reads
 * the cards as children of the window's "content" object. Tests that change a shared table row or
 * the store flag put it back in a finally block, because the game's singletons outlive a single
 * test.
 */
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class ShopTests
{
    /// <summary>
    /// A tab of -1 leaves the shop on the tab it opens with; otherwise the tab-th btn_shop_idx
    /// button is clicked, in EventSystem's order.
    /// </summary>
    static ShopWindow OpenShop(int tab = -1)
    {
        Play.Start();
        Play.Click("btn_shop");
        Engine.Wait(1);
        if (tab >= 0)
        {
            Play.Click("btn_shop_idx", tab);
            Engine.Wait(1);
        }
        return Play.Window<ShopWindow>();
    }

    static Transform Content() => Play.Window<ShopWindow>().GetGameObject("content").transform;

    static UIBase Card(int i) => Content().GetChild(i).GetComponent<UIBase>();

    // Clicks the buy button of the i-th card shown, as a player taps it.
    static void Buy(int i)
    {
        // The listener is invoked directly, so unlike Play.Click this skips the Clickable check
        // (interactable, enabled, active in the hierarchy).
        Card(i).GetGameObject("btn_shop").GetComponent<Button>().onClick.Invoke();
        Engine.Wait(0.5f);
    }

    static void CloseTop<T>() where T : UIWindowBase
    {
        UIManager.CloseUIWindow(Play.Window<T>());
        Engine.Wait(0.5f);
    }

    static int ShopTimers()
    {
        // Reads Timer's private static "timers" list by reflection; if that field is renamed,
        // GetField returns null and the test throws.
        var list = (System.Collections.IList)typeof(Timer).GetField("timers", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
        return list.Cast<TimerEvent>().Count(t => t.m_timerName == "ShopWindow");
    }

    [Fact]
    public void Shop_OpensOnTabZero_EachTabShowsItsCardsInIdOrder_ReturnCloses()
    {
        ShopWindow shop = OpenShop();
        Assert.Equal(0, shop.curridx);
        Assert.Equal(5, shop.GetGameObject("lay_ani_btns").transform.childCount);
        UIBase bar = Object.FindObjectsOfType<ShopBar>().Single();
        Assert.False(bar.GetGameObject("btn_add").activeSelf);
        // Expected prefab and card count for tabs 0 to 4, checked in the same order as the tabs
        // are clicked.
        string[] prefabs = { "item_shop_big", "item_shop_pops", "item_shop_sm", "item_shop_sm", "item_shop_sm" };
        int[] counts = { 3, 1, 2, 2, 3 };
        for (int tab = 0; tab < 5; tab++)
        {
            Play.Click("btn_shop_idx", tab);
            Engine.Wait(1);
            Assert.Equal(counts[tab], Content().childCount);
            for (int i = 0; i < counts[tab]; i++)
                Assert.Equal(prefabs[tab], Content().GetChild(i).name);
        }
        // The loop ends on tab 4, so these three cards are that tab's cards.
        Assert.Equal(new[] { "X1", "X5", "X1" }, Enumerable.Range(0, 3).Select(i => Play.Text(Card(i), "txt_own_num")));
        Assert.Equal(new[] { "100", "400", "Free" }, Enumerable.Range(0, 3).Select(i => Play.Text(Card(i), "txt_btn_shop")));
        Play.Click("btn_shop_idx", 0);
        Engine.Wait(1);
        Assert.Equal("Small box", Play.Text(Card(0), "txt_title"));
        Assert.Equal("Role box", Play.Text(Card(2), "txt_title"));
        Play.Click("btn_return");
        Engine.Wait(1);
        Assert.Null(Play.Window<ShopWindow>());
        Assert.NotNull(Play.Window<NewLevelWindow>());
    }

    [Fact]
    public void Shop_BuyBoxWithEnoughDiamonds_SpendsCountsShowsGoodsAndOpensBox()
    {
        ShopWindow shop = OpenShop();
        PlayerModel.GetInstence().SetItem("3598", 35);
        Buy(1);
        // 35 diamonds (item 3598, shown as txt_diamond) less the box's cost of 30 leaves 5; the
        // box grants 300 of item 3599 and 2 of 3597.
        Assert.Equal(5, Play.Item("3598"));
        Assert.Equal(0, Play.Item("3401"));
        Assert.Equal(300, Play.Item("3599"));
        Assert.Equal(2, Play.Item("3597"));
        Assert.Equal(1, ShopModel.GetBuyItemCountFromDay("2"));
        Assert.NotNull(Play.Window<GoodsAlterWindow>());
        UIBase bar = Object.FindObjectsOfType<ShopBar>().Single();
        Assert.Equal("5", Play.Text(bar, "txt_diamond"));
        Assert.Equal("300", Play.Text(bar, "txt_gold"));
    }

    [Fact]
    public void Shop_Shortage_PromptsForPayItem_AndItsBuyButtonJumpsToThatTab()
    {
        ShopWindow shop = OpenShop(3);
        // 5 diamonds fall short for card 0 on tab 3, so the prompt appears and no item or daily
        // count changes.
        PlayerModel.GetInstence().SetItem("3598", 5);
        Buy(0);
        InsufficientAlterWindow prompt = Play.Window<InsufficientAlterWindow>();
        Assert.Contains("diamonds", Play.Text(prompt, "txt_dec"));
        Assert.Equal(5, Play.Item("3598"));
        Assert.Equal(0, Play.Item("3599"));
        Assert.Equal(0, ShopModel.GetBuyItemCountFromDay("30"));
        Play.Click("btn_buy");
        Engine.Wait(1);
        Assert.Null(Play.Window<InsufficientAlterWindow>());
        // The prompt's buy button closes it and switches the shop to the tab numbered by
        // MoneyTips.Diamond.
        Assert.Equal((int)PlayerModel.MoneyTips.Diamond, shop.curridx);
        Assert.Equal("X100", Play.Text(Card(0), "txt_own_num"));
    }

    [Fact]
    public void Shop_CardPastDailyLimit_AlertsAndGivesNothing()
    {
        OpenShop(3);
        // The first buy of card 1 (row "31") costs 20, so 40 becomes 20 and 3000 of item 3599 is
        // granted; the second buy is refused and changes nothing.
        PlayerModel.GetInstence().SetItem("3598", 40);
        Buy(1);
        Assert.Equal(3000, Play.Item("3599"));
        CloseTop<GoodsAlterWindow>();
        Assert.False(Card(1).GetGameObject("txt_btn_shop").activeSelf);
        Buy(1);
        Assert.Equal("You have reached today's purchase limit.", Play.Text(Play.Window<AlterWindow>(), "txt_dec"));
        Assert.Equal(20, Play.Item("3598"));
        Assert.Equal(3000, Play.Item("3599"));
        Assert.Equal(1, ShopModel.GetBuyItemCountFromDay("31"));
    }

    [Fact]
    public void Shop_AdCard_GivesReward_ThenCountsDownWithOneTimer_AndClickTellsTheTime()
    {
        ShopWindow shop = OpenShop(2);
        Buy(1);
        Assert.Contains("TryAdPlay 555", Play.Log.ToString());
        Assert.Equal(10, Play.Item("3598"));
        CloseTop<GoodsAlterWindow>();
        string first = Play.Text(Card(1), "txt_btn_shop");
        // Row 555 has a CD of "600", which is 600 seconds, so the countdown starts at 10:00 or
        // just under it.
        Assert.Matches(@"^(10:00|09:5\d)$", first);
        Thread.Sleep(1100);
        Engine.Wait(1);
        // The MM:SS label is zero-padded to a fixed width, so an ordinal comparison orders the
        // times; for example "09:59" sorts before "10:00".
        Assert.True(string.CompareOrdinal(Play.Text(Card(1), "txt_btn_shop"), first) < 0);
        // Three refreshes must still leave a single ShopWindow timer, and closing the window must
        // remove it.
        for (int i = 0; i < 3; i++) GlobalEvent.DispatchEvent(EnumEvents.Shop.RefShop);
        Assert.Equal(1, ShopTimers());
        Buy(1);
        AlterWindow alert = Play.Window<AlterWindow>();
        Assert.Matches(@"^No ad available now \(0\d:\d\d\)", Play.Text(alert, "txt_dec"));
        Assert.Equal(10, Play.Item("3598"));
        UIManager.CloseUIWindow(shop);
        Assert.Equal(0, ShopTimers());
    }

    [Fact]
    public void Shop_AdCardOutOfPlays_SaysNoneLeft()
    {
        SingleData ad = PlayerModel.GetInstence().SignData().GetLineFromKey("555");
        // A CD of 0 removes the cooldown, so three plays in a row give 3 × 10 = 30 diamonds and a
        // fourth play reports (0).
        ad["CD"] = "0";
        try
        {
            OpenShop(2);
            for (int i = 0; i < 3; i++)
            {
                Buy(1);
                CloseTop<GoodsAlterWindow>();
            }
            Assert.Equal(30, Play.Item("3598"));
            Buy(1);
            Assert.Contains("(0)", Play.Text(Play.Window<AlterWindow>(), "txt_dec"));
            Assert.Equal(30, Play.Item("3598"));
        }
        finally
        {
            ad["CD"] = "600";
        }
    }

    [Fact]
    public void Purchase_CashCard_StoreUnpaid_FailsAndGivesNothing()
    {
        OpenShop(2);
        Buy(0);
        Assert.Contains("Btn_Buy Cash:20", Play.Log.ToString());
        Assert.Equal("Purchase failed", Play.Text(Play.Window<AlterWindow>(), "txt_dec"));
        Assert.Equal(0, Play.Item("3598"));
        Assert.Equal(0, ShopModel.GetBuyItemCountFromDay("20"));
        Assert.Null(Play.Window<GoodsAlterWindow>());
    }

    [Fact]
    public void Purchase_CashCard_StorePays_PayBackGivesRowItemsOnceAndRefreshes()
    {
        ShopWindow shop = OpenShop(2);
        // The flag is set only around the buy and reset in the finally block, so later tests again
        // see a store that does not pay.
        StandInStore.TestPays = true;
        try
        {
            Buy(0);
        }
        finally
        {
            StandInStore.TestPays = false;
        }
        Assert.Equal(100, Play.Item("3598"));
        Assert.Equal(1, ShopModel.GetBuyItemCountFromDay("20"));
        Assert.NotNull(Play.Window<GoodsAlterWindow>());
        Assert.Null(Play.Window<AlterWindow>());
        UIBase bar = Object.FindObjectsOfType<ShopBar>().Single();
        Assert.Equal("100", Play.Text(bar, "txt_diamond"));
    }
}
