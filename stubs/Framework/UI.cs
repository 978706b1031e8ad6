// Stand-in for the UI framework's windows, items and input events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class IInputEventBase { }

public class InputUIOnClickEvent : IInputEventBase
{
    public string m_compName;
    public string m_pram;
}

public delegate void InputEventHandle<T>(T inputEvent);
public delegate void InputEventCallBack(string eventName, IInputEventBase inputEvent);

public static class InputManager
{
    static readonly Dictionary<string, List<InputEventCallBack>> all = new Dictionary<string, List<InputEventCallBack>>();

    static List<InputEventCallBack> Listeners(string eventName)
    {
        if (!all.TryGetValue(eventName, out var list)) all[eventName] = list = new List<InputEventCallBack>();
        return list;
    }
    public static void AddAllEventListener(string eventName, InputEventCallBack callBack) => Listeners(eventName).Add(callBack);
    public static void RemoveAllEventListener(string eventName, InputEventCallBack callBack) => Listeners(eventName).Remove(callBack);
    internal static void Dispatch(string eventName, IInputEventBase e)
    {
        foreach (var l in Listeners(eventName).ToList()) l(eventName, e);
    }
}

public class UIBase : MonoBehaviour
{
    public string UIName;
    readonly Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>();
    readonly List<Button> buttons = new List<Button>();
    readonly List<UIBase> items = new List<UIBase>();

    // Registers the object and everything below it by name (prefab objects are found this way).
    internal void Register(GameObject go)
    {
        objects[go.name] = go;
        foreach (var child in go.transform.children) Register(child.gameObject);
    }

    public bool HaveObject(string name) => objects.TryGetValue(name, out var go) && go != null;

    public GameObject GetGameObject(string name)
    {
        if (HaveObject(name)) return objects[name];
        if (name == gameObject.name || name == UIName) return gameObject;
        var created = new GameObject(name);
        created.transform.SetParent(transform);
        return objects[name] = created;
    }

    T Get<T>(string name) where T : Component, new()
    {
        var go = GetGameObject(name);
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }
    public Text GetText(string name) => Get<Text>(name);
    public Image GetImage(string name) => Get<Image>(name);
    public Slider GetSlider(string name) => Get<Slider>(name);
    public ScrollRect GetScrollRect(string name) => Get<ScrollRect>(name);

    public void SetText(string name, string text) => GetText(name).text = text;
    public void SetActive(string name, bool active) => GetGameObject(name).SetActive(active);
    public void SetInputText(string name, string text) => Get<InputField>(name).text = text;
    public void SetMeshText(string name, string text) => Get<TextMesh>(name).text = text;
    public void SetButtonInteractable(string name, bool on) => Get<Button>(name).interactable = on;
    public void SetEnabeled(string name, bool on) => Get<Button>(name).enabled = on;
    public void SetScale(string name, float x, float y, float z) => GetGameObject(name).transform.localScale = new Vector3(x, y, z);
    public void SetPosition(string name, float x, float y, float z, bool isLocal = false)
    {
        var t = GetGameObject(name).transform;
        if (isLocal) t.localPosition = new Vector3(x, y, z);
        else t.position = new Vector3(x, y, z);
    }

    public void AddOnClickListener(string compName, InputEventHandle<InputUIOnClickEvent> callback, string parm = null)
    {
        var button = Get<Button>(compName);
        button.listenerName = compName;
        button.onClick.AddListener(() =>
        {
            var e = new InputUIOnClickEvent { m_compName = compName, m_pram = parm };
            InputManager.Dispatch("InputUIOnClickEvent", e);
            callback(e);
        });
        if (!buttons.Contains(button)) buttons.Add(button);
    }

    public void RemoveAllListener()
    {
        foreach (var b in buttons) b.onClick.RemoveAllListeners();
    }

    public UIBase CreateItem(string itemName, string fatherName)
    {
        var go = GameObjectManager.CreateGameObjectByPool(itemName, GetGameObject(fatherName));
        var item = go.GetComponent<UIBase>() ?? go.AddComponent<UIBase>();
        item.UIName = itemName;
        item.Register(go);
        item.RemoveAllListener();
        items.Add(item);
        return item;
    }

    public void DestroyItem(UIBase item)
    {
        items.Remove(item);
        GameObjectManager.DestroyGameObjectByPool(item.gameObject);
    }

    public void CleanItem()
    {
        foreach (var item in items.ToList()) DestroyItem(item);
    }
}

public delegate void UICallBack(UIWindowBase window, params object[] objs);
public delegate void UIAnimCallBack(UIWindowBase window, UICallBack callBack, params object[] objs);

public class UIWindowBase : UIBase
{
    public virtual void OnOpen() { }
    public virtual void OnClose() { }
    public virtual void OnRefresh() { }

    public virtual IEnumerator EnterAnim(UIAnimCallBack l_animComplete, UICallBack l_callBack, params object[] objs)
    {
        l_animComplete?.Invoke(this, l_callBack, objs);
        yield break;
    }
}

public static class UIManager
{
    // Open windows in order, topmost last.
    public static readonly List<UIWindowBase> OpenWindows = new List<UIWindowBase>();

    public static T OpenUIWindow<T>() where T : UIWindowBase
    {
        var go = ResourceManager.Instantiate(typeof(T).Name);
        var window = go.GetComponent<T>() ?? (T)go.AddComponent(typeof(T));
        window.UIName = typeof(T).Name;
        window.Register(go);
        OpenWindows.Add(window);
        window.OnOpen();
        window.StartCoroutine(window.EnterAnim((w, cb, objs) => cb?.Invoke(w, objs), null));
        return window;
    }

    public static T GetUI<T>() where T : UIWindowBase => OpenWindows.OfType<T>().LastOrDefault();

    public static void CloseUIWindow(UIWindowBase window)
    {
        if (!OpenWindows.Remove(window)) return;
        window.OnClose();
        UnityEngine.Object.Destroy(window.gameObject);
    }

    public static void CloseUIWindow<T>(bool isPlayAnim = true) where T : UIWindowBase
    {
        var window = GetUI<T>();
        if (window != null) CloseUIWindow(window);
    }

    public static void ShowUI(UIWindowBase window)
    {
        window.gameObject.SetActive(true);
        if (OpenWindows.Remove(window)) OpenWindows.Add(window);
    }
}
