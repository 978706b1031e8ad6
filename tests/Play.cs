/*
 * Resets the game's shared state and starts it in LoginStatus as the host would, then gives tests
 * short helpers for clicks, open windows, labels and item counts. Start closes every open window
 * and clears saves unless keepSave is set. It also resets the player model, the sign-in id and the
 * guide flag. Click fails the test when EventSystem finds no clickable button with that name.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

// The tests share the game's singletons, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the game as the host does: the scene's camera rig, LoginStatus, clicks and frames.
/// </summary>
static class Play
{
    public static StringWriter Log;

    public static void Start(bool develop = false, string userId = null, bool keepSave = false)
    {
        foreach (var w in UIManager.OpenWindows.ToList()) UIManager.CloseUIWindow(w);
        Engine.Wait(4);
        Time.timeScale = 1;
        if (!keepSave) PlayerPrefs.DeleteAll();
        PlayerModel.GetInstence().InitPlayerModel();
        GameCenter.userId = userId;
        GuideSyetem.Instance.IsStart = false;
        // The rig is found by name, so it is built once and reused by later Starts.
        if (GameObject.Find("Cameras") == null)
        {
            var rig = new GameObject("Cameras");
            rig.AddComponent<CameraMove>();
            new GameObject("Main Camera").AddComponent<Camera>().transform.SetParent(rig.transform);
        }
        ApplicationManager.AppMode = develop ? GameMode.DEVELOP : GameMode.RELEASE;
        // Each Start makes a new writer, so Log holds only console output written since the latest
        // Start.
        Log = new StringWriter();
        Console.SetOut(Log);
        ApplicationStatusManager.EnterStatus<LoginStatus>();
        Engine.Wait(2);
    }

    public static void Click(string name, int index = 0) => Assert.True(EventSystem.Click(name, index), "nothing to click: " + name);

    public static T Window<T>() where T : UIWindowBase => UIManager.GetUI<T>();

    public static string Text(UIBase ui, string name) => ui.GetText(name).text;

    public static int Item(string id) => PlayerModel.GetInstence().GetItemNum(id);
}
