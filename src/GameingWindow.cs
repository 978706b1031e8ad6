/*
 * In-game HUD. On open it animates the panel in and subscribes to the clock, monster-death and
 * score events; OnClose removes the same three handlers. NowLiveMonster shows the objective icon
 * and remaining count for the stage's win type. AddScore sets the progress slider and star icons,
 * and Clock prints the elapsed or remaining seconds as mm:ss. The return button is hidden while
 * the guide is running, and Return checks the same flag before opening the pause window.
 */
using UnityEngine;
using System.Collections.Generic;
public class GameingWindow : UIWindowBase
{
    public override void OnOpen()
    {
        GameObject go = GetGameObject("lay_ani");
        AnimSystem.StopAnim(go);
        AnimSystem.UguiAlpha(go, 0, 1, 0.2f);
        AnimSystem.UguiMove(go, Vector3.up * 200, Vector3.zero, 0.3f, 0,InterpType.OutBack);

        AddOnClickListener("btn_return", Return);
        GlobalEvent.AddEvent(BuildWorld.Event4Game.Clock, Clock);
        GlobalEvent.AddEvent(BuildWorld.Event4Game.monsterdie, NowLiveMonster);
        GlobalEvent.AddEvent(BuildWorld.Event4Game.AddScore, AddScore);
        GetGameObject("btn_return").SetActive(!GuideSyetem.Instance.IsStart);

        // Draws score and objective once with the current values instead of waiting for the first
        // event.
        AddScore();
        NowLiveMonster();
    }

    private void NowLiveMonster(object[] args = null)
    {
        SingleData sd=null;
        string key = string.Empty;
        int _num = 0;
        string _icon = string.Empty;
        string _numtext = string.Empty;
        // The Condition and Boxdienum cases read the first key, so p_key must hold at least one
        // entry for those win types.
        List<string> p_key= Game.GetInstence().p_key;
        switch (Game.GetInstence().StageWintype)
        {
            case Game.WinType.Monster:
                _icon = "UI_zhandou_guaiwu";
                _numtext = "X" + Game.GetInstence().NowLiveMonster.ToString();
                break;
            case Game.WinType.Condition:
                key = p_key[0];
                // If the dictionary is null, the icon and text stay empty. A missing key leaves
                // _num at 0, so the text shows "X0".
                if (Game.GetInstence().victorycondition != null)
                {
                    Game.GetInstence().victorycondition.TryGetValue(key, out _num);
                    sd = PlayerModel.GetInstence().ItemData().GetLineFromKey(key);
                    _icon = sd.GetString("icon");
                    _numtext = "X" + _num.ToString();
                }
                break;
            case Game.WinType.Boxdienum:
                key = p_key[0];
                if (Game.GetInstence().boxdienumwin != null)
                {
                    Game.GetInstence().boxdienumwin.TryGetValue(key, out _num);
                    // Box objectives are looked up in the scene object table and use its "pic"
                    // field instead of the item table's "icon".
                    sd = PlayerModel.GetInstence().SceneObjectData().GetLineFromKey(key);
                    _icon = sd.GetString("pic");
                    _numtext = "X" + _num.ToString();
                }
                break;
        }
        UGUITool.set_icon(GetImage("img_icon"), _icon);
        SetText("txt_num", _numtext);
    }


    private void AddScore(object[] args = null)
    {
        GetSlider("sl_info").value = Game.GetInstence().now_score_per;
        // All three stars are hidden first, then the first Star of them are shown. For example,
        // Star 2 turns on img_info_star_00 and img_info_star_01.
        for (int i = 0; i < 3; i++)
        {
            GetGameObject("img_info_star_0" + i).SetActive(false);
        }
        int star = Game.GetInstence().Star - 1;
        if (star > -1)
            for (int i = 0; i <= star; i++)
            {
                GetGameObject("img_info_star_0" + i).SetActive(true);
            }
    }

    public override void OnClose()
    {
        GlobalEvent.RemoveEvent(BuildWorld.Event4Game.Clock, Clock);
        GlobalEvent.RemoveEvent(BuildWorld.Event4Game.monsterdie, NowLiveMonster);
        GlobalEvent.RemoveEvent(BuildWorld.Event4Game.AddScore, AddScore);
    }
    private void Clock(object[] args)
    {
        // args[0] must be a boxed float. For example, 125.7 gives minutes 2 and seconds 5, shown
        // as "02:05".
        float second = (float)args[0];
        float _m = Mathf.Floor(second / 60);
        float _n = Mathf.Floor(second % 60);
        SetText("txt_info_time", string.Format("{0:00}:{1:00}", _m, _n));
    }

    void Return(InputUIOnClickEvent inputEvent)
    {
        if (!GuideSyetem.Instance.IsStart)
        {
            ApplicationStatusManager.GetStatus<GameingStatus>().OpenPauseWindow();
            // Set only when the pause window is actually opened, that is, outside the guide.
            Game.GetInstence().joy_need_init = true;
        }
    }
}
