// The host: does what the engine does for a player. It loads the scene's one object (the camera
// rig), starts the game in LoginStatus and then reads commands from standard input:
//   click NAME [N]   type NAME TEXT   wait SECONDS   show   quit
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

var rig = new GameObject("Cameras");
rig.AddComponent<CameraMove>();
var camera = new GameObject("Main Camera");
camera.AddComponent<Camera>();
camera.transform.SetParent(rig.transform);

ApplicationManager.AppMode = Array.IndexOf(args, "develop") >= 0 ? GameMode.DEVELOP : GameMode.RELEASE;
ApplicationStatusManager.EnterStatus<LoginStatus>();
Engine.Frame(0.05f);

string line;
while ((line = Console.ReadLine()) != null)
{
    var parts = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
    if (parts.Length == 0) continue;
    switch (parts[0])
    {
        case "quit":
            return;
        case "click":
            if (!EventSystem.Click(parts[1], parts.Length > 2 ? int.Parse(parts[2]) : 0))
                Console.WriteLine("> nothing to click: " + parts[1]);
            break;
        case "type":
            if (!EventSystem.Type(parts[1], parts.Length > 2 ? parts[2] : ""))
                Console.WriteLine("> no field: " + parts[1]);
            break;
        case "wait":
            Engine.Wait(float.Parse(parts[1], CultureInfo.InvariantCulture));
            break;
        case "show":
            foreach (var window in UIManager.OpenWindows)
            {
                Console.WriteLine("== " + window.UIName + (window.gameObject.activeSelf ? "" : " (hidden)"));
                Show(window.transform, 1);
            }
            break;
        default:
            Console.WriteLine("> commands: click NAME [N], type NAME TEXT, wait SECONDS, show, quit");
            break;
    }
    Engine.Frame(0.05f);
}

// Prints the active objects below t that show something: texts, fields, images and buttons.
static void Show(Transform t, int depth)
{
    for (int i = 0; i < t.childCount; i++)
    {
        var go = t.GetChild(i).gameObject;
        if (!go.activeSelf) continue;
        var text = go.GetComponent<Text>();
        var field = go.GetComponent<InputField>();
        var button = go.GetComponent<Button>();
        var image = go.GetComponent<Image>();
        string shown = (button != null && button.listenerName != null ? $" [{button.listenerName}{(button.interactable && button.enabled ? "" : " off")}]" : "")
            + (field != null ? $" <{field.text}>" : text != null && text.text != "" ? $" \"{text.text}\"" : "")
            + (image != null && image.sprite != null ? $" {{{image.sprite.name}}}" : "");
        bool listed = shown != "" || go.GetComponent<UIBase>() != null;
        if (listed)
            Console.WriteLine(new string(' ', depth * 2) + go.name + ":" + shown);
        Show(go.transform, listed ? depth + 1 : depth);
    }
}
