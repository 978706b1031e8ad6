// Stand-in for the UI framework's application statuses, app mode and global events.
using System;
using System.Collections.Generic;
using System.Linq;

public enum GameMode { DEVELOP, RELEASE }

public static class ApplicationManager
{
    public static GameMode AppMode = GameMode.RELEASE;
}

public abstract class IApplicationStatus
{
    readonly List<UIWindowBase> opened = new List<UIWindowBase>();

    public abstract void OnEnterStatus();
    public abstract void OnExitStatus();

    public T OpenUI<T>() where T : UIWindowBase
    {
        var window = UIManager.OpenUIWindow<T>();
        opened.Add(window);
        return window;
    }

    public void CloseUI<T>(bool isPlayAnim = true) where T : UIWindowBase => UIManager.CloseUIWindow<T>(isPlayAnim);

    internal void CloseAllUI()
    {
        foreach (var w in opened.ToList()) UIManager.CloseUIWindow(w);
        opened.Clear();
    }
}

public static class ApplicationStatusManager
{
    static readonly Dictionary<Type, IApplicationStatus> statuses = new Dictionary<Type, IApplicationStatus>();
    public static IApplicationStatus Current { get; private set; }

    public static T GetStatus<T>() where T : IApplicationStatus, new()
    {
        if (!statuses.TryGetValue(typeof(T), out var s)) statuses[typeof(T)] = s = new T();
        return (T)s;
    }

    public static void EnterStatus<T>() where T : IApplicationStatus, new()
    {
        var old = Current;
        if (old != null)
        {
            old.OnExitStatus();
            old.CloseAllUI();
        }
        Current = GetStatus<T>();
        Current.OnEnterStatus();
    }
}

public delegate void EventHandle(params object[] args);

public static class GlobalEvent
{
    static readonly Dictionary<Enum, List<EventHandle>> events = new Dictionary<Enum, List<EventHandle>>();

    public static void AddEvent(Enum type, EventHandle handle)
    {
        if (!events.TryGetValue(type, out var list)) events[type] = list = new List<EventHandle>();
        list.Add(handle);
    }

    public static void RemoveEvent(Enum type, EventHandle handle)
    {
        if (events.TryGetValue(type, out var list)) list.Remove(handle);
    }

    public static void DispatchEvent(Enum type, params object[] args)
    {
        if (events.TryGetValue(type, out var list))
            foreach (var h in list.ToList()) h(args);
    }
}
