/*
 * Shows a message that can close itself after a delay and can count down once a second; SetContent
 * starts both timers, and any close, whether by btn_ok or by the delay, ends in OnClose, which
 * stops the timers and runs the cancel callback a single time.
 */
using System;
using UnityEngine;

/// <summary>
/// Message box: closes after time seconds (when above 0) or on btn_ok. With a backtime above 0,
/// the text shows the countdown as mm:ss where it says [time].
/// </summary>
public class AlterWindow : UIWindowBase
{
    Action _cancel;
    TimerEvent closete, clockte;
    float _backtime;
    string _content;
    public override void OnOpen()
    {
        AddOnClickListener("btn_ok", Btn_ok);
    }
    /// <summary>
    /// cancel runs once, on whatever closes the window.
    /// </summary>
    public override void OnClose()
    {
        StopTimers();
        Action c = _cancel;
        // Cleared before the call, so a second OnClose does not run the callback again.
        _cancel = null;
        if (c != null)
        {
            c();
        }
    }
    void StopTimers()
    {
        if (closete != null)
        {
            Timer.DestroyTimer(closete);
            closete = null;
        }
        if (clockte != null)
        {
            Timer.DestroyTimer(clockte);
            clockte = null;
        }
    }
    void Btn_ok(InputUIOnClickEvent inputEvent)
    {
        UIManager.CloseUIWindow(this);
    }
    public void SetContent(string content, float time, Action cancel, float backtime)
    {
        // A repeated SetContent drops the earlier timers instead of leaving two sets running.
        StopTimers();
        _cancel = cancel;
        SetText("txt_dec", content);
        _content = content;
        _backtime = backtime;
        if (backtime > 0)
        {
            ShowTime();
            clockte = Timer.AddTimer(1, false, -1, "AlterWindow", BackClock);
        }
        if (time > 0)
        {
            closete = Timer.DelayCallBack(time, r =>
            {
                // Cleared first, so the StopTimers run by the close skips the timer that is firing
                // now.
                closete = null;
                UIManager.CloseUIWindow(this);
            });
        }
    }
    void BackClock(object[] args)
    {
        // Starting at 75, SetContent shows 01:15 and each tick shows 01:14, 01:13 and so on; at
        // 00:00 the tick timer is destroyed.
        _backtime = Math.Max(0, _backtime - 1);
        ShowTime();
        if (_backtime <= 0)
        {
            Timer.DestroyTimer(clockte);
            clockte = null;
        }
    }
    void ShowTime()
    {
        string time = string.Format("{0:00}:{1:00}", Mathf.Floor(_backtime / 60), Mathf.Floor(_backtime % 60));
        // Replaces in the kept original text, so each tick finds [time] again; with backtime 0
        // this never runs and the marker stays as written.
        SetText("txt_dec", _content.Replace("[time]", time));
    }
}
