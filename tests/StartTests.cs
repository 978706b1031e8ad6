/*
 * Checks startup and main-menu behaviour through Play.Start: sign-in outcomes and saved ids,
 * develop mode, the guide setting, button sounds, reuse of the loading window and pool unloading.
 * Most assertions read the console text that Play captured or look at which windows are open once
 * Start has returned.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void Start_SignInFails_PlaysAsGuestOnMainMenu()
    {
        Play.Start();
        Assert.Contains("OnInitialized", Play.Log.ToString());
        Assert.Contains("OnVideoAdLoaded", Play.Log.ToString());
        Assert.Contains("LoginFaild", Play.Log.ToString());
        Assert.IsType<MainMenuStatus>(ApplicationStatusManager.Current);
        Assert.Null(Play.Window<LoginWindow>());
        Assert.Equal(3, Play.Window<NewLevelWindow>().GetGameObject("content").transform.childCount);
        // No userId is passed, and the failed sign-in is expected to save "0" as the GameCenter
        // id.
        Assert.Equal("0", PlayerModel.GetInstence().LoadInfoString("GameCenter"));
    }

    [Fact]
    public void Start_SignedInPlayer_SavesIdAndReachesMenu()
    {
        Play.Start(userId: "player-7");
        Assert.Equal("player-7", PlayerModel.GetInstence().LoadInfoString("GameCenter"));
        Assert.NotNull(Play.Window<NewLevelWindow>());
    }

    [Fact]
    public void Start_BothAccountsSaved_LogsInWithSavedMid()
    {
        PlayerPrefs.DeleteAll();
        PlayerModel.GetInstence().SaveInfoString("MID", "m1");
        PlayerModel.GetInstence().SaveInfoString("GameCenter", "g1");
        // keepSave stops Start from clearing the two ids saved just above; the log shows that
        // login used MID m1 rather than GameCenter g1.
        Play.Start(keepSave: true);
        Assert.Contains("===login:>MID|m1", Play.Log.ToString());
        Assert.NotNull(Play.Window<NewLevelWindow>());
    }

    [Fact]
    public void Menu_TestWindowOnlyInDevelopMode()
    {
        Play.Start();
        Assert.Null(Play.Window<TestWindow>());
        // The second Start closes the windows of the first, so only develop mode brings back
        // TestWindow.
        Play.Start(develop: true);
        Assert.NotNull(Play.Window<TestWindow>());
    }

    [Fact]
    public void Menu_GuideStartsOnlyWhenSettingIsOn()
    {
        Play.Start();
        Assert.False(GuideSyetem.Instance.IsStart);
        SingleData setting = PlayerModel.GetInstence().SetData().GetLineFromKey("openguide");
        // Play.Start resets IsStart to false, so it turning true on the second Start comes from
        // this shared row, which is put back in finally.
        setting["valBool"] = "true";
        try
        {
            Play.Start();
            Assert.True(GuideSyetem.Instance.IsStart);
        }
        finally
        {
            setting["valBool"] = "false";
        }
    }

    [Fact]
    public void Menu_ButtonSoundsByName()
    {
        Play.Start();
        Play.Click("btn_item");
        Assert.Contains("[sound] Snd_0001", Play.Log.ToString());
        Play.Click("btn_return");
        // Log keeps growing from Start, so each check shows only that the sound was logged at some
        // point since then.
        Assert.Contains("[sound] Snd_0003", Play.Log.ToString());
        Play.Click("btn_item");
        Play.Click("btn_go");
        Assert.Contains("[sound] Snd_0038", Play.Log.ToString());
        Engine.Wait(4);
    }

    [Fact]
    public void ShowLoading_Twice_ReusesWindowAndRunsLatestCallback()
    {
        Play.Start();
        bool first = false, second = false;
        LoadManager.GetInstance().ShowLoading(new List<string> { "a", "b" }, () => first = true, 0, -1, "Loading", true);
        LoadingWindow window = Play.Window<LoadingWindow>();
        // A second call while the first window is open reuses that window; only the latest
        // callback runs, and the window closes afterwards.
        LoadManager.GetInstance().ShowLoading(new List<string> { "c" }, () => second = true, 0, -1, "Loading", true);
        Assert.Same(window, Play.Window<LoadingWindow>());
        Assert.Single(UIManager.OpenWindows.FindAll(w => w is LoadingWindow));
        Engine.Wait(1);
        Assert.True(second);
        Assert.False(first);
        Assert.Null(Play.Window<LoadingWindow>());
    }

    [Fact]
    public void UnLoadRes_CleansEachPoolOnce()
    {
        GameObjectManager.DestroyGameObjectByPool(GameObjectManager.CreateGameObjectByPool("Head_Info"));
        GameObjectManager.DestroyGameObjectByPool(GameObjectManager.CreateGameObjectByPool("MOD_player"));
        Assert.Equal(1, GameObjectManager.PoolCount("Head_Info"));
        // Head_Info is listed twice; the test checks only that both pools end up empty.
        LoadManager.GetInstance().UnLoadRes(new List<string> { "Head_Info", "MOD_player", "Head_Info" });
        Assert.Equal(0, GameObjectManager.PoolCount("Head_Info"));
        Assert.Equal(0, GameObjectManager.PoolCount("MOD_player"));
    }
}
