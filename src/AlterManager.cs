/*
 * Opens popup windows through UIManager and hands each one its content right after opening. Every
 * caller shares the one static instance returned by GetInstence. All the reward overloads feed
 * GoodsAlterWindow with two parallel string arrays of ids and counts, and the Boxdata overload
 * builds those arrays from a list. ConfirmAlter is the only method that refuses to open while its
 * window already exists.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class AlterManager
{
    /// <summary>
    /// Created once when the class is first used; GetInstence returns this same object every time.
    /// </summary>
    static readonly AlterManager _inst = new AlterManager();
    public static AlterManager GetInstence()
    {
        return _inst;
    }

    /// <summary>
    /// time defaults to 2 and backtime to 0; all four values go to AlterWindow.SetContent
    /// unchanged.
    /// </summary>
    public void Alter(string content, float time = 2, Action cancel=null,float backtime = 0)
    {
        AlterWindow window = UIManager.OpenUIWindow<AlterWindow>();
        window.SetContent(content, time,cancel,backtime);
    }

    /// <summary>
    /// 道具获得警告框
    /// </summary>
    /// <param name="ids">道具id</param>
    /// <param name="nums">数量</param>
    public void GoodsAlter(string[] ids, string[] nums)
    {
        GoodsAlterWindow window = UIManager.OpenUIWindow<GoodsAlterWindow>();
        window.SetContent(ids, nums);
    }
    /// <summary>
    /// 购买弹出框
    /// </summary>
    public void ConfirmAlter(string content, string shopid, Action ok = null, Action cancel = null)
    {
        ConfirmAlterWindow window = UIManager.GetUI<ConfirmAlterWindow>();
        // With a ConfirmAlterWindow already open the call returns at once, so these ok and cancel
        // callbacks are dropped and the open window keeps its own.
        if (window!= null)
        {
            return;
        }
        window = UIManager.OpenUIWindow<ConfirmAlterWindow>();
        window.SetContent(content, shopid, ok, cancel);
    }
    /// <summary>
    /// 带反馈的获得道具提示窗口
    /// </summary>
    public void AwardAlter(float time, Action cancel, string[] ids, string[] nums)
    {
        GoodsAlterWindow window = UIManager.OpenUIWindow<GoodsAlterWindow>();
        window.SetContent(time, cancel, ids, nums);
    }
    /// <summary>
    /// Same as the four-argument form with time 0 and no callback.
    /// </summary>
    public void AwardAlter(string[] ids, string[] nums)
    {
        GoodsAlterWindow window = UIManager.OpenUIWindow<GoodsAlterWindow>();
        window.SetContent(0, null, ids, nums);
    }
    /// <summary>
    /// 通过一系列宝箱构建的获得物品提示窗口
    /// </summary>
    public void AwardAlter(List<Game.Boxdata> gb, Action callback = null)
    {
        // Index i of ids and nums describes the same box; boxes (cfgid "a", num 3) and ("b", num
        // 1) give ids {"a","b"} and nums {"3","1"}. An empty list opens the window with empty
        // arrays.
        int gbc = gb.Count;
        string[] ids = new string[gbc];
        string[] nums = new string[gbc];
        for (int i = 0; i < gbc; i++)
        {
            Game.Boxdata box = gb[i];
            ids[i] = box.cfgid;
            nums[i] = box.num.ToString();
        }
        GoodsAlterWindow window = UIManager.OpenUIWindow<GoodsAlterWindow>();
        window.SetContent(0, callback, ids, nums);
    }
    /// <summary>
    /// 购买不足提示框
    /// </summary>
    public void InsufficientAlter(string itemid, Action ok = null, Action cancel = null)
    {
        InsufficientAlterWindow window = UIManager.OpenUIWindow<InsufficientAlterWindow>();
        window.SetContent(itemid, ok, cancel);
    }
}
