/*
 * Plays the level flow through the UI, clicking named buttons and advancing time with Engine.Wait.
 * It covers starting a level from the info window or the test field, the intro sequence, the clock
 * and goal display, pausing, reviving when time runs out, the failure and win menus, and the head
 * and billboard pieces. Several tests depend on timing that Go sets up: after Go, four clock
 * seconds have already been used.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class LevelTests
{
    // From the menu as a player: a level item, btn_go, then loading, the intro (3.2 s) and one
    // more clock tick, so the play window shows 00:56 of level 1's 60 s.
    static GameingWindow Go(int lv)
    {
        Play.Start();
        // Level items are picked by zero-based index, so level lv is row lv - 1.
        Play.Click("btn_item", lv - 1);
        Play.Click("btn_go");
        Engine.Wait(5);
        return Play.Window<GameingWindow>();
    }

    /// <summary>
    /// Reads the play window's clock as mm:ss. For example, Go(1) leaves 60 - 4 = 56 s, which shows
    /// as "00:56".
    /// </summary>
    static string Clock() => Play.Text(Play.Window<GameingWindow>(), "txt_info_time");

    [Fact]
    public void LevelInfo_Go_BuildsWorldThenIntroThenPlayWindows()
    {
        Play.Start();
        Play.Click("btn_item");
        Assert.Equal("1", Play.Text(Play.Window<Level_InfoWindow>(), "txt_lv"));
        Play.Click("btn_go");
        // After 1.5 s the status has already switched and the info window has closed, but only the
        // StageGo intro is showing.
        Engine.Wait(1.5f);
        Assert.IsType<GameingStatus>(ApplicationStatusManager.Current);
        Assert.Null(Play.Window<Level_InfoWindow>());
        Assert.NotNull(Play.Window<StageGoWindow>());
        Assert.Equal(new Vector3(1, 0, 1), BuildWorld.GetInstence().GetPlayer().transform.position);
        // The camera eases from above and behind the player, then back to its play position.
        Transform rig = BuildWorld.GetInstence().GetCameras().transform;
        // A range is used because the camera rig is still easing when this is read.
        Assert.InRange(rig.position.y, 10f, 27f);
        HeadInfo[] heads = Object.FindObjectsOfType<HeadInfo>();
        // Level 1 has three heads, and each one hovers one unit above the object that has the same
        // id.
        Assert.Equal(3, heads.Length);
        foreach (HeadInfo h in heads)
            Assert.Equal(h.transform.position, BuildWorld.GetInstence().GetObjectID(h.id).transform.position + Vector3.up);
        // At 2.5 s the goal prompt shows level 1's required count, and the play window is not open
        // yet.
        Engine.Wait(1);
        Assert.Equal("X3", Play.Text(Play.Window<VictoriesRequiredWindow>(), "txt_num"));
        Assert.Null(Play.Window<GameingWindow>());
        // At 4.5 s both intro windows are gone, and the play and control windows are open.
        Engine.Wait(2);
        Assert.Null(Play.Window<VictoriesRequiredWindow>());
        Assert.Null(Play.Window<StageGoWindow>());
        Assert.NotNull(Play.Window<GameingWindow>());
        Assert.NotNull(Play.Window<PlayerControlWindow>());
        // By 12.5 s the camera rig has eased back to the origin.
        Engine.Wait(8);
        Assert.Equal(Vector3.zero, rig.position);
    }

    [Fact]
    public void TestWindow_TypedLevelStarts_EmptyFieldDoesNothing()
    {
        Play.Start(develop: true);
        // Typing an empty string is accepted, but btn_test with an empty field leaves the game in
        // the menu status.
        Assert.True(EventSystem.Type("inp_test", ""));
        Play.Click("btn_test");
        Engine.Wait(1);
        Assert.IsType<MainMenuStatus>(ApplicationStatusManager.Current);
        EventSystem.Type("inp_test", "2");
        Play.Click("btn_test");
        Engine.Wait(5);
        Assert.Equal(2, GameingStatus.curr_lv);
        // Level 2 places the player at (1.5, 0, 1), while level 1 places it at (1, 0, 1).
        Assert.Equal(new Vector3(1.5f, 0, 1), BuildWorld.GetInstence().GetPlayer().transform.position);
        Assert.NotNull(Play.Window<GameingWindow>());
    }

    [Fact]
    public void PlayWindow_ClockGoalPerWinTypeAndStars()
    {
        string[] icons = { "UI_zhandou_guaiwu", "UI_item_apple", "UI_obj_box" };
        string[] nums = { "X3", "X2", "X2" };
        for (int lv = 1; lv <= 3; lv++)
        {
            // Each pass restarts from the menu through Go, so the assertions check the goal icon
            // and count for each win type on its own.
            GameingWindow w = Go(lv);
            Assert.Equal(icons[lv - 1], w.GetImage("img_icon").sprite.name);
            Assert.Equal(nums[lv - 1], Play.Text(w, "txt_num"));
        }
        // This reads level 3's clock, the last one run. It shows 120 - 4 = 116 s, or "01:56", so
        // this level has two minutes.
        Assert.Equal("01:56", Clock());
        Game.GetInstence().Star = 2;
        // AddScore redraws the stars from Game.Star; the test expects a value of 2 to show star 01
        // and leave star 02 hidden.
        GlobalEvent.DispatchEvent(BuildWorld.Event4Game.AddScore);
        GameingWindow gw = Play.Window<GameingWindow>();
        Assert.True(gw.GetGameObject("img_info_star_01").activeSelf);
        Assert.False(gw.GetGameObject("img_info_star_02").activeSelf);
    }

    [Fact]
    public void Pause_StopsClock_ContinueAgainAndMenu()
    {
        Go(1);
        Assert.Equal("00:56", Clock());
        // In the play window btn_return opens the pause menu; during the three seconds with
        // timeScale 0 the clock must not move.
        Play.Click("btn_return");
        Assert.NotNull(Play.Window<PauseWindow>());
        Engine.Wait(3);
        Assert.Equal("00:56", Clock());
        Play.Click("btn_continue");
        Assert.Null(Play.Window<PauseWindow>());
        Assert.Equal(1, Time.timeScale);
        Engine.Wait(1);
        // After Continue, one second of real time moves the clock from 00:56 to 00:55.
        Assert.Equal("00:55", Clock());
        Play.Click("btn_return");
        Play.Click("btn_again");
        // Again sends Retry and goes through loading; five seconds later the clock reads 00:56
        // again, the same as a fresh start.
        Assert.NotNull(Play.Window<LoadingWindow>());
        Engine.Wait(5);
        Assert.Equal("00:56", Clock());
        Play.Click("btn_return");
        // The second btn_return is the pause menu's own button, which enters the main menu status.
        Play.Click("btn_return");
        Engine.Wait(1);
        Assert.IsType<MainMenuStatus>(ApplicationStatusManager.Current);
        // timeScale must be 1 again after leaving for the menu; in this code only
        // PauseWindow.OnClose sets it back.
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void Guide_HidesPlayWindowBackButton()
    {
        Play.Start();
        // The guide flag is on a static instance, so it is set before the level starts and cleared
        // at the end to keep it out of other tests.
        GuideSyetem.Instance.IsStart = true;
        Play.Click("btn_item");
        Play.Click("btn_go");
        Engine.Wait(5);
        // Click returns false when no clickable btn_return exists, so no pause menu can be opened
        // during the guide.
        Assert.False(EventSystem.Click("btn_return"));
        Assert.Null(Play.Window<PauseWindow>());
        GuideSyetem.Instance.IsStart = false;
    }

    [Fact]
    public void TimeUp_RevivePrompt_HeartRevivesAndIsSpent()
    {
        Play.Start();
        PlayerModel.GetInstence().SetItem("3597", 1);
        Play.Click("btn_item");
        Play.Click("btn_go");
        // 61 s after btn_go, 60 clock seconds have run out, which matches Go's 5 s giving 4 s, and
        // the revive prompt shows the single heart held.
        Engine.Wait(61);
        InsufficientAlterWindow prompt = Play.Window<InsufficientAlterWindow>();
        Assert.Equal("1", Play.Text(prompt, "txt_diamo"));
        Play.Click("btn_buy");
        Assert.Null(Play.Window<InsufficientAlterWindow>());
        // Buying spends that heart, and the revived clock restarts at the full 60 s, so one second
        // later it reads 00:59.
        Assert.Equal(0, Play.Item("3597"));
        Engine.Wait(1);
        Assert.Equal("00:59", Clock());
    }

    [Fact]
    public void Revive_ThroughAdThenNoneLeft_ShopTab4_AsksAgain_CancelFails()
    {
        Go(1);
        for (int i = 0; i < 3; i++)
        {
            // Each pass lets the clock run out, revives through an ad, and checks that the
            // remaining ad count falls 2, 1, 0 while no heart is left over.
            Engine.Wait(60);
            Assert.Equal("AD", Play.Text(Play.Window<InsufficientAlterWindow>(), "txt_diamo"));
            Play.Click("btn_buy");
            Assert.Equal(2 - i, AD.GetInstence().GetAdPlayRem((int)AD.ADType.continuegame));
            Assert.Equal(0, Play.Item("3597"));
            Engine.Wait(1);
            Assert.Equal("00:59", Clock());
        }
        // From 00:59, 59 more seconds end the time once more; with no ad revives left, buy opens
        // the shop on the heart tab instead.
        Engine.Wait(59);
        Play.Click("btn_buy");
        Assert.Equal((int)PlayerModel.MoneyTips.Heart, Play.Window<ShopWindow>().curridx);
        Assert.Null(Play.Window<InsufficientAlterWindow>());
        Play.Click("btn_return");
        Assert.Null(Play.Window<ShopWindow>());
        // Closing the shop brings the revive prompt back, and cancelling it leads to the failure
        // window.
        Play.Click("btn_cancel");
        Assert.NotNull(Play.Window<FailureWindow>());
    }

    [Fact]
    public void Failure_AgainOpensLevelInfo_AllContinueOpensMenu()
    {
        Go(1);
        // Go leaves 56 s, so waiting 56 s runs the clock out.
        Engine.Wait(56);
        Play.Click("btn_cancel");
        Play.Click("btn_again");
        Engine.Wait(1);
        Assert.IsType<MainMenuStatus>(ApplicationStatusManager.Current);
        // Again on the failure window returns to the menu status, with NewLevelWindow open.
        Assert.NotNull(Play.Window<NewLevelWindow>());
        Play.Click("btn_go");
        // Here 61 s covers both loading and the full 60 s, so cancel is already on the failure
        // window.
        Engine.Wait(61);
        Play.Click("btn_cancel");
        Play.Click("btn_all_continue");
        Engine.Wait(1);
        Assert.NotNull(Play.Window<NewLevelWindow>());
        // All-continue also ends in the menu with NewLevelWindow open, and Level_InfoWindow is not
        // shown.
        Assert.Null(Play.Window<Level_InfoWindow>());
    }

    [Fact]
    public void Win_AgainNextAndLastLevelHasNoNext()
    {
        Go(2);
        // The clock is saved so it can be compared after Again replays level 2.
        string clock = Clock();
        Game.GetInstence().Star = 2;
        GlobalEvent.DispatchEvent(GameingStatus.GameEvent.Win);
        WinWindow win = Play.Window<WinWindow>();
        Assert.Equal("2", Play.Text(win, "txt_star"));
        // With Star at 2 the win window shows "2", and the test expects img_star_02 hidden.
        Assert.False(win.GetGameObject("img_star_02").activeSelf);
        Play.Click("btn_again");
        Engine.Wait(5);
        Assert.Null(Play.Window<WinWindow>());
        Assert.Equal(clock, Clock());
        GlobalEvent.DispatchEvent(GameingStatus.GameEvent.Win);
        Play.Click("btn_next");
        Engine.Wait(5);
        Assert.Equal(3, GameingStatus.curr_lv);
        Assert.Equal("01:56", Clock());
        GlobalEvent.DispatchEvent(GameingStatus.GameEvent.Win);
        // Level 3 is the last level, so Next does nothing: the win window stays, no loading
        // starts, and curr_lv stays 3.
        Play.Click("btn_next");
        Engine.Wait(1);
        Assert.NotNull(Play.Window<WinWindow>());
        Assert.Null(Play.Window<LoadingWindow>());
        Assert.Equal(3, GameingStatus.curr_lv);
    }

    [Fact]
    public void ScenePieces_HeadLives_SuperInfo_Sprite2D()
    {
        Go(1);
        HeadInfo head = Object.FindObjectsOfType<HeadInfo>()[0];
        // With three lives, hp_3 is shown and hp_4 is hidden, and hp_1 sits at x = -0.5 for both
        // three and six lives.
        head.SetLive(3);
        Assert.True(head.GetGameObject("hp_3").activeSelf);
        Assert.False(head.GetGameObject("hp_4").activeSelf);
        Assert.Equal(-0.5f, head.GetGameObject("hp_1").transform.localPosition.x, 3);
        head.SetLive(6);
        Assert.True(head.GetGameObject("hp_5").activeSelf);
        Assert.Equal(-0.5f, head.GetGameObject("hp_1").transform.localPosition.x, 3);
        head.SetLive(1);
        // The test expects one life to hide hp_1.
        Assert.False(head.GetGameObject("hp_1").activeSelf);

        Transform cam = Camera.main.transform;
        // Points the main camera straight down so that the billboard pieces have a known direction
        // to face.
        cam.forward = Vector3.down;
        Super_info info = GameObjectManager.CreateGameObjectByPool("Super_info").GetComponent<Super_info>();
        // Doit returns 1.0, and the piece is expected 20 units below the camera, which is straight
        // ahead of it here.
        Assert.Equal(1.0f, info.Doit(), 3);
        Assert.Equal(cam.position + Vector3.down * 20, info.transform.position);
        Assert.NotNull(info.GetGameObject("spr_img").GetComponent<SpriteRenderer>().sprite);
        GameObject sprite = new GameObject("sprite");
        sprite.AddComponent<Sprite2D>();
        Engine.Wait(1.1f);
        // After 1.1 s, past the 1.0 returned by Doit, the info piece is inactive; the new sprite
        // and the head both face the camera's forward direction.
        Assert.False(info.gameObject.activeSelf);
        Assert.Equal(Vector3.down, sprite.transform.forward);
        Assert.Equal(Vector3.down, head.transform.forward);
        // Restores the camera direction and removes the test sprite so later tests start with the
        // usual scene.
        Object.Destroy(sprite);
        cam.forward = Vector3.forward;
    }
}
