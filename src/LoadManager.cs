/*
 * Singleton that drives the loading window and pool cleanup. ShowLoading shows an existing
 * LoadingWindow again or opens a new one, then hands it the resource names and the callback to run
 * when loading completes. CloseLoadingWindow closes the window only when it is present. UnLoadRes
 * cleans the object pool of each distinct name.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using System.Linq;


public class LoadManager
{
    static readonly LoadManager _inst = new LoadManager();
    public delegate void Resfun();
    public static LoadManager GetInstance()
    {
        return _inst;
        
    }

    public void ShowLoading(List<string> res = null, Resfun rescallback = null, float time = 0, float progress = -1, string dec="Loading", bool isclose=true) {
        LoadingWindow window = UIManager.GetUI <LoadingWindow>();
        // Reusing a present window keeps a second LoadingWindow from being opened.
        if (window != null)
        {
            UIManager.ShowUI(window);
        }
        else
        {
            window = UIManager.OpenUIWindow< LoadingWindow>();
            
        }
        if (window != null)
        {
            window.SetResLoad(res, rescallback, time, dec, isclose);
        }
        
    }
    public void CloseLoadingWindow()
    {
        
        LoadingWindow window = UIManager.GetUI<LoadingWindow>();
        if (window != null)
        {
            UIManager.CloseUIWindow<LoadingWindow>(true);
        }
    }
    public void UnLoadRes(List<string> res)
    {
        // Duplicates are removed first, so ["a","a","b"] cleans two pools. A null list throws
        // here, and the caller's list itself is not changed.
        res = res.Distinct().ToList();
        int length = res.Count;
        for (int i = 0; i < length; i++)
        {
            GameObjectManager.CleanPoolByName(res[i]);
        }
    }
}
