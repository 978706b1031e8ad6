/*
 * Popup shown when the player lacks an item. SetContent chooses the description text and an ad id
 * from the item id, then shows the item icon, the buy label and an ad button. While the ad is
 * cooling down, the button is disabled and its label counts down once a second. Buy closes the
 * window and then runs ok. The cancel button closes it and runs cancel. The ad button plays an ad
 * and closes the window from the ad callback without running cancel. OnClose drops the data and
 * stops the countdown.
 */
using UnityEngine;
using System;

public class InsufficientAlterWindow : UIWindowBase
{
    SingleData sd;
    private string _timestr = "InsufficientAlterWindow";
    TimerEvent te = null;
    public float backtime = 0;
    private string timechangetxt=string.Empty;
    public override void OnClose()
    {
        sd = null;
        dt = null;
        // Destroying the timer here stops BackClock from writing to a closed window.
        if (te != null)
        {
            Timer.DestroyTimer(te);
            te = null;
        }
    }
    public override void OnOpen()
    {
        transform.localPosition = new Vector3(0, 0, -1000);
        AddOnClickListener("btn_cancel", Btn_cancel);
        AddOnClickListener("btn_buy", Btn_Buy);
        AddOnClickListener("btn_time", Btn_time);
    }
    /// <summary>
    /// The handler only removes itself, so it fires at most once for each ad button press.
    /// </summary>
    void AdClose(object[] args=null)
    {
        GlobalEvent.RemoveEvent(BuildWorld.Event4Game.AdClose, this.AdClose);
    }
    void Btn_time(InputUIOnClickEvent inputEvent)
    {
        // With no ad id the button does nothing.
        if (adid != 0)
        {
            GlobalEvent.AddEvent(BuildWorld.Event4Game.AdClose, this.AdClose);
            AD.GetInstence().TryAdPlay(adid, () =>
            {
                Debug.Log(string.Format("==========>give me a callback!"));
                // Passing null closes the window without running cancel.
                Btn_cancel(null);
            });
        }
    }
    void Btn_Buy(InputUIOnClickEvent inputEvent)
    {
        // The window is closed before ok runs.
        Btn_cancel(null);
        if (ok != null)
        {
            ok();
        }
    }
    void Btn_cancel(InputUIOnClickEvent inputEvent)
    {
        UIManager.CloseUIWindow(this);
        // Only a real click carries an event, so Btn_Buy and the ad callback, which pass null,
        // never trigger cancel.
        if (inputEvent != null)
        {
            if (cancel != null)
            {
                cancel();
            }
        }
    }
    private Action ok, cancel;
    private DataTable dt;
    int adid = 0;
    internal void SetContent(string itemid, Action _ok, Action _cancel)
    {
        sd = PlayerModel.GetInstence().ItemData().GetLineFromKey(itemid);
        dt = PlayerModel.GetInstence().SetData();
        string content = string.Empty;
        string _buyshopcontent = string.Empty;
        timechangetxt = CfgData.GetLanString("19");
        _buyshopcontent = CfgData.GetLanString("18");
        SetActive("lab", false);
        int _adid = 0;
        // The item id selects the description and the ad id. Ids not listed leave the content
        // empty and the ad id at 0.
        switch (itemid)
        {
            case "3599":
                content = CfgData.GetLanString("1");
                break;
            case "3597":
                content = CfgData.GetLanString("2");
                _adid = (int)AD.ADType.Shop;
                break;
            case "3598":
                content = CfgData.GetLanString("3");
                _adid = 555;
                break;
            case "9100":
            case "9101":
            case "9102":
                _adid = 0;
                content = CfgData.GetLanString("5");
                break;
            case "gameing":
                int needtime = PlayerModel.GetInstence().GetFreeLvRevive(GameingStatus.curr_lv);

                content = CfgData.GetLanString("Fight_7") + "\n" + "<size='56'>"+ CfgData.GetLanString("Fight_9") + "</size>";
                _buyshopcontent = CfgData.GetLanString("Fight_5");
                timechangetxt = CfgData.GetLanString("Fight_11");
                string needtimetxt = needtime.ToString();
                // When no free revive time is left, the label reads "AD" instead of a number.
                if (needtime<1)
                {
                    needtimetxt = "AD";
                }
                SetActive("lab",true);
                SetActive("img_diamo_icon", false);
                SetText("txt_diamo", needtimetxt);
                break;
        }
        ok = _ok;
        cancel = _cancel;
        adid = _adid;

        content = content.Replace("\\n", "\n");
        // With ad id 0 every ad query is skipped: no plays remain, there is no cooldown and the ad
        // cannot play.
        int _times = adid == 0 ? 0 : AD.GetInstence().GetAdPlayRem(adid);
 
        backtime = adid == 0 ? 0 : AD.GetInstence().GetAdCd(adid);

        bool _adok = adid == 0 ? false : AD.GetInstence().ADCanPlay(adid);
        bool timeing = backtime > 0;
        // The ad button shows only when an ad id is set and plays remain, and the ad is either
        // playable or cooling down. While cooling down it stays visible but disabled.
        SetActive("btn_time", adid == 0 ? false : _times <= 0 ? false : _adok || timeing);
        SetEnabeled("btn_time", !timeing);
        SetActive("img_icon", sd != null);
        if (sd != null)
        {
            UGUITool.set_icon(GetImage("img_icon"), sd.GetString("icon"));
        }
        SetText("txt_buy_num", _buyshopcontent);
        SetText("txt_dec", content);
        if (timeing)
        {
            // For example, a backtime of 75 seconds shows "01:15".
            float _m = Mathf.Floor(backtime / 60);
            float _n = Mathf.Floor(backtime % 60);
            SetText("txt_time_num", string.Format("{0:00}:{1:00}", _m, _n));
            te = Timer.AddTimer(1, false, -1, _timestr, BackClock);
        }
        else
        {
            SetText("txt_time_num", timechangetxt);
        }
    }
    private void BackClock(object[] l_objs = null)
    {
        // Each tick removes one second. At zero or below, the timer is destroyed, the label goes
        // back to the ad text and the button is enabled again.
        backtime--;
        if (backtime <= 0)
        {
            Timer.DestroyTimer(te);
            te = null;
            SetText("txt_time_num", timechangetxt);
            SetEnabeled("btn_time", true);
        }
        else
        {
            float _m = Mathf.Floor(backtime / 60);
            float _n = Mathf.Floor(backtime % 60);
            SetText("txt_time_num", string.Format("{0:00}:{1:00}", _m, _n));
        }
    }
}
