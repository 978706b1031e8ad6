// Stand-in for the UI framework's timers and tween system. There is no renderer: a tween applies its
// end position or scale when its time is up and then calls back; alpha tweens only wait.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public delegate void TimerCallBack(object[] objs);

public class TimerEvent
{
    public string m_timerName;
    internal float space;
    internal bool ignoreTimeScale;
    internal int count;
    internal TimerCallBack callBack;
    internal object[] objs;
    internal double elapsed;
    internal bool destroyed;
}

public static class Timer
{
    static readonly List<TimerEvent> timers = new List<TimerEvent>();

    public static TimerEvent DelayCallBack(float delayTime, TimerCallBack callBack, params object[] objs)
        => AddTimer(delayTime, false, 1, "", callBack, objs);

    public static TimerEvent AddTimer(float spaceTime, bool isIgnoreTimeScale, int callBackCount, string timerName, TimerCallBack callBack, params object[] objs)
    {
        var te = new TimerEvent { m_timerName = timerName, space = spaceTime, ignoreTimeScale = isIgnoreTimeScale, count = callBackCount, callBack = callBack, objs = objs };
        timers.Add(te);
        return te;
    }

    public static void DestroyTimer(TimerEvent te)
    {
        if (te == null) return;
        te.destroyed = true;
        timers.Remove(te);
    }

    internal static void Tick(float seconds)
    {
        foreach (var te in timers.ToList())
        {
            if (te.destroyed) continue;
            te.elapsed += te.ignoreTimeScale ? seconds : seconds * Time.timeScale;
            while (!te.destroyed && te.elapsed + 1e-4 >= te.space)
            {
                te.elapsed -= te.space;
                if (te.count > 0 && --te.count == 0) DestroyTimer(te);
                te.callBack(te.objs);
                if (te.space <= 0) break;
            }
        }
    }
}

public enum InterpType { Default, OutBack, InOutBack, OutQuad }
public enum RepeatType { Once }
public delegate void AnimCallBack(object[] arg);

public static class AnimSystem
{
    static readonly Dictionary<GameObject, List<TimerEvent>> running = new Dictionary<GameObject, List<TimerEvent>>();

    static void Play(GameObject go, float delayTime, float time, bool isIgnoreTimeScale, System.Action apply, AnimCallBack callBack, object[] objs)
    {
        if (!running.TryGetValue(go, out var list)) running[go] = list = new List<TimerEvent>();
        TimerEvent te = null;
        te = Timer.AddTimer(delayTime + time, isIgnoreTimeScale, 1, "AnimSystem", o =>
        {
            list.Remove(te);
            if (go == null) return;
            apply?.Invoke();
            callBack?.Invoke(objs);
        });
        list.Add(te);
    }

    public static void StopAnim(GameObject go)
    {
        if (!running.TryGetValue(go, out var list)) return;
        foreach (var te in list) Timer.DestroyTimer(te);
        running.Remove(go);
    }

    public static void Move(GameObject go, Vector3? from, Vector3 to, float delayTime = 0, float time = 0.5f, bool isLocal = true, InterpType interp = InterpType.Default,
        bool isIgnoreTimeScale = false, RepeatType repeatType = RepeatType.Once, int repeatCount = -1, AnimCallBack callBack = null, params object[] objs)
        => Play(go, delayTime, time, isIgnoreTimeScale, () => { if (isLocal) go.transform.localPosition = to; else go.transform.position = to; }, callBack, objs);

    public static void UguiMove(GameObject go, Vector3? from, Vector3 to, float time = 0.5f, float delayTime = 0, InterpType interp = InterpType.Default,
        bool isIgnoreTimeScale = false, RepeatType repeatType = RepeatType.Once, int repeatCount = -1, AnimCallBack callBack = null, params object[] objs)
        => Play(go, delayTime, time, isIgnoreTimeScale, () => go.transform.localPosition = to, callBack, objs);

    public static void Scale(GameObject go, Vector3? from, Vector3 to, float time = 0.5f, InterpType interp = InterpType.Default,
        bool isIgnoreTimeScale = false, RepeatType repeatType = RepeatType.Once, int repeatCount = -1, AnimCallBack callBack = null, params object[] objs)
        => Play(go, 0, time, isIgnoreTimeScale, () => go.transform.localScale = to, callBack, objs);

    public static void UguiAlpha(GameObject go, float? from, float to, float time = 0.5f, float delayTime = 0, InterpType interp = InterpType.Default, bool isChild = true,
        bool isIgnoreTimeScale = false, RepeatType repeatType = RepeatType.Once, int repeatCount = -1, AnimCallBack callBack = null, params object[] objs)
        => Play(go, delayTime, time, isIgnoreTimeScale, null, callBack, objs);

    public static void AlphaTo(GameObject go, float? from, float to, float time = 0.5f, float delayTime = 0, InterpType interp = InterpType.Default, bool isChild = true,
        bool isIgnoreTimeScale = false, RepeatType repeatType = RepeatType.Once, int repeatCount = -1, AnimCallBack callBack = null, params object[] objs)
        => Play(go, delayTime, time, isIgnoreTimeScale, null, callBack, objs);
}
