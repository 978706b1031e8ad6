using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Loads a list of resources, one a frame, then closes (if asked) and calls back once time
/// seconds have passed.
/// </summary>
public class LoadingWindow : UIWindowBase
{
    /// <summary>
    /// Each SetResLoad (or a close) starts a new load id; an older load stops at its next step.
    /// </summary>
    int loadid;
    public override void OnClose()
    {
        loadid++;
    }
    public void SetResLoad(List<string> res, LoadManager.Resfun callback, float time, string dec, bool isclose)
    {
        loadid++;
        // A name listed twice is one resource, loaded once.
        StartCoroutine(Load(loadid, res == null ? new List<string>() : res.Distinct().ToList(), callback, Time.time + time, dec, isclose));
    }
    IEnumerator Load(int id, List<string> res, LoadManager.Resfun callback, float endtime, string dec, bool isclose)
    {
        for (int i = 0; i < res.Count; i++)
        {
            SetText("txt_dec", string.Format("{0} {1}%", dec, i * 100 / res.Count));
            ResourceManager.Load<UnityEngine.Object>(res[i]);
            yield return null;
            if (id != loadid)
            {
                yield break;
            }
        }
        SetText("txt_dec", string.Format("{0} 100%", dec));
        while (Time.time < endtime)
        {
            yield return null;
            if (id != loadid)
            {
                yield break;
            }
        }
        if (isclose)
        {
            UIManager.CloseUIWindow(this);
        }
        if (callback != null)
        {
            callback();
        }
    }
}
