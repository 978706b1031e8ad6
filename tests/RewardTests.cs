/*
 * Checks the reward and prompt windows: the ad sign and board rewards with their cooldown and
 * daily reset, the limit on ad revives, the first notification prompt, daily sign rewards, the
 * timed, confirm, award and insufficient popups, opening a box from the bag, and the rating
 * window. The small helpers read whether a button can be clicked, how many rows a list has, and a
 * text in a list's first row.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class RewardTests
{
    static PlayerModel PM => PlayerModel.GetInstence();

    /// <summary>
    /// Reads Button.interactable, so a greyed-out button gives false even though it is still
    /// active.
    /// </summary>
    static bool On(UIBase ui, string name) => ui.GetGameObject(name).GetComponent<Button>().interactable;

    /// <summary>
    /// Counts only direct children, one per row.
    /// </summary>
    static int Rows(UIBase ui, string name) => ui.GetGameObject(name).transform.childCount;

    /// <summary>
    /// Reads only the first row, so the list must have at least one child.
    /// </summary>
    static string Row(UIBase ui, string list, string text) => Play.Text(ui.GetGameObject(list).transform.GetChild(0).GetComponent<UIBase>(), text);

    [Fact]
    public void Ad_SignAndBoard_GiveShowAndMoveOn()
    {
        Play.Start();
        Play.Click("btn_ad");
        AdWindow ad = Play.Window<AdWindow>();
        // A fresh player has one seven-day sign left.
        Assert.Equal("1", Play.Text(ad, "txt_sign_num"));
        Play.Click("btn_sign");
        // Signing gives 100 of item 3599, lists the same 100 in the goods popup, and moves
        // AD_SIGN_DAY to 2.
        Assert.Equal(100, Play.Item("3599"));
        Assert.Equal("100", Row(Play.Window<GoodsAlterWindow>(), "lay_items", "txt_num"));
        Assert.Equal(2, PM.LoadInfo("AD_SIGN_DAY"));
        Assert.Equal("0", Play.Text(ad, "txt_sign_num"));
        Assert.False(On(ad, "btn_sign"));
        // Once signed, ad 2 is refused because of its count, and the button is greyed out.
        Assert.Equal(AD.ADCanNotPlayType.Count, AD.GetInstence().ADCanPlayInfo(2).ADCanNotPlayType);
        Play.Click("btn_board");
        // The board ad adds 50 (100 to 150) and moves the board counter to 102.
        Assert.Equal(150, Play.Item("3599"));
        Assert.Equal(102, PM.LoadInfo("AD_SIGN_DAY_STAGE_BOARD"));
        Assert.False(On(ad, "btn_board"));
        AD.CanPlayInfo info = AD.GetInstence().ADCanPlayInfo(102);
        Assert.False(info.CanPlay);
        Assert.Equal(AD.ADCanNotPlayType.Time, info.ADCanNotPlayType);
        Assert.Equal(2, info.Count);
        // The next board ad, 102, is blocked by a cooldown with count 2; the range allows for
        // seconds that pass during the test.
        Assert.InRange(info.Time, 58, 60);
    }

    [Fact]
    public void Ad_CooldownOverAndNextDay_PlayAgain()
    {
        Play.Start();
        Play.Click("btn_ad");
        Play.Click("btn_sign");
        Play.Click("btn_board");
        // Clearing the cooldown and day keys and then calling ADInit stands in for the cooldown
        // ending and a new day starting.
        PM.SaveInfo("AD_CD_101", 0);
        PM.SaveInfoString("AD_DAY_1", "0");
        AD.GetInstence().ADInit();
        Assert.True(AD.GetInstence().ADCanPlayInfo(102).CanPlay);
        Assert.Equal(1, AD.GetInstence().Rem_7Day());
        Assert.True(AD.GetInstence().ADCanSign());
    }

    [Fact]
    public void Ad_Revive_GivesHeartUntilCountUsedUp()
    {
        Play.Start();
        int played = 0;
        for (int i = 0; i < 4; i++)
        {
            // Four requests run the callback only three times, and each run gives one 3597.
            AD.GetInstence().ADRevive(() => played++);
        }
        Assert.Equal(3, played);
        Assert.Equal(3, Play.Item("3597"));
        Assert.False(AD.GetInstence().ADCanRevive());
        AD.CanPlayInfo info = AD.GetInstence().ADCanPlayInfo((int)AD.ADType.continuegame);
        Assert.False(info.CanPlay);
        Assert.Equal(AD.ADCanNotPlayType.Count, info.ADCanNotPlayType);
    }

    [Fact]
    public void Ad_SignDay7AndBoard105_WrapAndNoSecondNotifyPrompt()
    {
        Play.Start();
        PM.SaveInfo("AD_SIGN_DAY", 7);
        PM.SaveInfo("AD_SIGN_DAY_STAGE_BOARD", 105);
        // first_notify is already set, so signing should schedule the reminder without showing the
        // prompt.
        PM.SaveInfo("first_notify", 1);
        NotificationInterface.GetInstence().reminder = null;
        Play.Click("btn_ad");
        Play.Click("btn_sign");
        Assert.Equal(1, Play.Item("3400"));
        // Day 7 gives two rewards, one 3400 and 500 of 3599, and the sign day then wraps to 1.
        Assert.Equal(500, Play.Item("3599"));
        Assert.Equal(2, Rows(Play.Window<GoodsAlterWindow>(), "lay_items"));
        Assert.Equal(1, PM.LoadInfo("AD_SIGN_DAY"));
        Assert.Null(Play.Window<GetNotifyWindow>());
        Assert.NotNull(NotificationInterface.GetInstence().reminder);
        Play.Click("btn_board");
        Assert.Equal(5, Play.Item("3598"));
        Assert.Equal(1, Play.Item("3597"));
        // Board stage 105 gives 5 of 3598 and 1 of 3597, and the counter wraps to 101.
        Assert.Equal(101, PM.LoadInfo("AD_SIGN_DAY_STAGE_BOARD"));
    }

    [Theory]
    [InlineData("goto_notify")]
    [InlineData("Btn_exit")]
    public void Notify_FirstSignAd_EitherButtonSchedules(string button)
    {
        Play.Start();
        NotificationInterface.GetInstence().reminder = null;
        Play.Click("btn_ad");
        Play.Click("btn_sign");
        Assert.NotNull(Play.Window<GetNotifyWindow>());
        // On a first sign the prompt opens before any reminder is scheduled; either of its buttons
        // closes it and schedules the reminder.
        Assert.Null(NotificationInterface.GetInstence().reminder);
        Play.Click(button);
        Assert.Null(Play.Window<GetNotifyWindow>());
        Assert.NotNull(NotificationInterface.GetInstence().reminder);
    }

    [Fact]
    public void Daily_Get_GivesTodayGreysButtonsAndRefusesTwice()
    {
        Play.Start();
        Play.Click("btn_daily");
        DailyRewardWindow daily = Play.Window<DailyRewardWindow>();
        Play.Click("btn_get");
        Assert.Equal(100, Play.Item("3599"));
        Assert.Equal("100", Row(Play.Window<GoodsAlterWindow>(), "lay_items", "txt_num"));
        Assert.Equal("100", Row(daily, "lay_top", "txt_gold"));
        // After claiming, both Get and Double are greyed out, and a second click is refused.
        Assert.False(On(daily, "btn_get"));
        Assert.False(On(daily, "btn_double"));
        Assert.False(EventSystem.Click("btn_get"));
        Play.Click("btn_return");
        Play.Click("btn_daily");
        // Reopening the window does not allow Double either: gold stays at 100 and HERO_SIGNDAY
        // stays at 1.
        Assert.False(EventSystem.Click("btn_double"));
        Assert.Equal(100, Play.Item("3599"));
        Assert.Equal(1, PM.LoadInfo("HERO_SIGNDAY"));
    }

    // The player signed `days` days, the last one on an earlier day.
    static void SignedDaysBefore(int days)
    {
        PM.SaveInfo("HERO_SIGNDAY", days);
        PM.SaveInfoString("HERO_SIGNDATE", "01/01/2000");
        // The model is reloaded after the keys are written, so the daily window sees the new sign
        // state.
        PM.InitPlayerModel();
    }

    [Fact]
    public void Daily_NextDayMovesOnAndDay7GivesBox()
    {
        Play.Start();
        SignedDaysBefore(1);
        Play.Click("btn_daily");
        Play.Click("btn_double");
        // Double on the next day leaves item 3599 at 200.
        Assert.Equal(200, Play.Item("3599"));
        Play.Click("btn_return");
        SignedDaysBefore(6);
        Play.Click("btn_daily");
        Play.Click("btn_get");
        Assert.Equal(1, Play.Item("3400"));
        // Day 7 gives box 3400, and the sign day resets to 0.
        Assert.Equal(0, PM.GetSignDay());
    }

    [Fact]
    public void Alter_ClosesAfterItsTime()
    {
        Play.Start();
        int closed = 0;
        AlterManager.GetInstence().Alter("hello", 1, () => closed++);
        Assert.Equal("hello", Play.Text(Play.Window<AlterWindow>(), "txt_dec"));
        // An alter of 1 s is still open at 0.8 s and gone by 1.2 s, and its callback has run
        // exactly once.
        Engine.Wait(0.8f);
        Assert.NotNull(Play.Window<AlterWindow>());
        Engine.Wait(0.4f);
        Assert.Null(Play.Window<AlterWindow>());
        Assert.Equal(1, closed);
    }

    [Fact]
    public void ConfirmAlter_OkCancelAndSecondDropped()
    {
        Play.Start();
        string ran = "";
        // The empty text falls back to Item_3400_des, and "1" shows as "10". The second call, made
        // while a confirm window is open, is dropped, and its callbacks never run.
        AlterManager.GetInstence().ConfirmAlter("", "1", () => ran += "ok", () => ran += "cancel");
        AlterManager.GetInstence().ConfirmAlter("two", "2", () => ran += "ok2", () => ran += "cancel2");
        ConfirmAlterWindow w = Play.Window<ConfirmAlterWindow>();
        Assert.Single(UIManager.OpenWindows.FindAll(x => x is ConfirmAlterWindow));
        Assert.Equal(CfgData.GetLanString("Item_3400_des"), Play.Text(w, "txt_dec"));
        Assert.Equal("10", Play.Text(w, "txt_num"));
        Play.Click("btn_ok");
        Assert.Null(Play.Window<ConfirmAlterWindow>());
        AlterManager.GetInstence().ConfirmAlter("two", "2", () => ran += "ok2", () => ran += "cancel2");
        Assert.Equal("two", Play.Text(Play.Window<ConfirmAlterWindow>(), "txt_dec"));
        Play.Click("btn_cancel");
        // Only the first window's ok and the third call's cancel ran.
        Assert.Equal("okcancel2", ran);
    }

    [Fact]
    public void AwardAlter_RowsCallbackAndTimedClose()
    {
        Play.Start();
        int calls = 0;
        AlterManager.GetInstence().AwardAlter(1, () => calls++, new[] { "3599", "3598" }, new[] { "5", "6" });
        GoodsAlterWindow w = Play.Window<GoodsAlterWindow>();
        Assert.Equal(2, Rows(w, "lay_items"));
        // A one-second award popup closes after 1.1 s and calls back once.
        Engine.Wait(1.1f);
        Assert.Null(Play.Window<GoodsAlterWindow>());
        Assert.Equal(1, calls);
        var list = new List<Game.Boxdata> { new Game.Boxdata { cfgid = "3597", num = 2 } };
        AlterManager.GetInstence().AwardAlter(list, () => calls++);
        Assert.Equal("2", Row(Play.Window<GoodsAlterWindow>(), "lay_items", "txt_num"));
        // Clicking the background closes the list-based popup early, and it still calls back.
        Play.Click("btn_img_bg");
        Assert.Null(Play.Window<GoodsAlterWindow>());
        Assert.Equal(2, calls);
    }

    [Fact]
    public void Insufficient_AdButtonOnlyWithAdId()
    {
        Play.Start();
        AlterManager.GetInstence().InsufficientAlter("3599");
        InsufficientAlterWindow w = Play.Window<InsufficientAlterWindow>();
        Assert.Equal("Not enough gold.\nGo to the shop?", Play.Text(w, "txt_dec"));
        // The gold prompt has no ad button, while the heart prompt offers one that grants one 3597
        // and closes.
        Assert.False(w.GetGameObject("btn_time").activeSelf);
        Play.Click("btn_cancel");
        AlterManager.GetInstence().InsufficientAlter("3597");
        w = Play.Window<InsufficientAlterWindow>();
        Assert.StartsWith("Not enough hearts.\n", Play.Text(w, "txt_dec"));
        Play.Click("btn_time");
        Assert.Equal(1, Play.Item("3597"));
        Assert.Null(Play.Window<InsufficientAlterWindow>());
        AlterManager.GetInstence().InsufficientAlter("3597");
        w = Play.Window<InsufficientAlterWindow>();
        Assert.True(w.GetGameObject("btn_time").activeSelf);
        // Right after an ad, the button is still shown but disabled, with a countdown starting at
        // 0.
        Assert.False(w.GetGameObject("btn_time").GetComponent<Button>().enabled);
        Assert.StartsWith("0", Play.Text(w, "txt_time_num"));
        UIManager.CloseUIWindow(w);
    }

    [Fact]
    public void Bag_BoxOpensIntoChestAndClosingRefreshes()
    {
        Play.Start();
        PM.SetItem("3400", 1);
        Play.Click("btn_bag");
        BagWindow bag = Play.Window<BagWindow>();
        Assert.Equal(1, Rows(bag, "content"));
        Play.Click("btn_open");
        ChestOpenWindow chest = Play.Window<ChestOpenWindow>();
        // Opening the single 3400 box shows two rewards, the first 100, and 3598 already counts
        // 10.
        Assert.Equal(2, Rows(chest, "chest_open_list"));
        Assert.Equal("100", Row(chest, "chest_open_list", "OneChestnum"));
        Assert.Equal(10, Play.Item("3598"));
        Play.Click("chest_open");
        Assert.Null(Play.Window<ChestOpenWindow>());
        // Closing the chest runs UpdateBag: the box is used up, two reward rows remain, and no
        // open button is left.
        Assert.Equal(2, Rows(bag, "content"));
        Assert.False(EventSystem.Click("btn_open"));
    }

    [Fact]
    public void Rating_YesAndNoClose()
    {
        Play.Start();
        Play.Click("btn_score");
        // Both No and Yes close the rating window.
        Play.Click("Btn_no");
        Assert.Null(Play.Window<GetAppleScoreWindow>());
        Play.Click("btn_score");
        Play.Click("Btn_yes");
        Assert.Null(Play.Window<GetAppleScoreWindow>());
    }
}
