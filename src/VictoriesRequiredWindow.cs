/*
 * Shows the stage's win target as an icon and an "X" count: live monsters for Monster stages, or
 * for Condition and Boxdienum stages the count stored for the first key in p_key. It then fades
 * lay_ani in and slides it up from 150 px below.
 */
using System.Collections.Generic;
using UnityEngine;

public class VictoriesRequiredWindow : UIWindowBase
{
    public VictoriesRequiredWindow() : base()
    {
    }
    /// <summary>
    /// Makes a second OnOpen without a close in between do nothing, so the panel does not rebuild
    /// or restart its animation.
    /// </summary>
    bool isopen;
    public override void OnClose()
    {
        isopen = false;
    }

    public override void OnOpen()
    {
        if (isopen)
        {
            return;
        }
        isopen = true;
        SingleData sd=null;
        string key = string.Empty;

        int num = 0;
        string icon = string.Empty;
        string numtext = string.Empty;
        List<string> keys = Game.GetInstence().p_key;
        switch (Game.GetInstence().StageWintype)
        {
            case Game.WinType.Monster:
                icon = "UI_zhandou_guaiwu";
                numtext = "X" + Game.GetInstence().NowLiveMonster.ToString();
                break;
            case Game.WinType.Condition:
                // Needs at least one entry in p_key. If the key is missing from the dictionary,
                // num stays 0 and the text is "X0".
                key = keys[0];
                // If the dictionary is null, icon and numtext stay empty. The same is true for
                // other win types.
                if (Game.GetInstence().victorycondition != null)
                {
                    Game.GetInstence().victorycondition.TryGetValue(key, out num);
                    sd = PlayerModel.GetInstence().ItemData().GetLineFromKey(key);
                    icon = sd.GetString("icon");
                    numtext = "X" + num.ToString();
                }
                break;
            case Game.WinType.Boxdienum:
                key = keys[0];
                if (Game.GetInstence().boxdienumwin != null)
                {
                    Game.GetInstence().boxdienumwin.TryGetValue(key, out num);
                    sd = PlayerModel.GetInstence().SceneObjectData().GetLineFromKey(key);
                    icon = sd.GetString("pic");
                    numtext = "X" + num.ToString();
                }
                break;
            default:
                break;
        }
        UGUITool.set_icon(GetImage("img_icon"), icon);
        SetText("txt_dec", CfgData.GetLanString("Fight_1"));
        SetText("txt_num", numtext);
        GameObject lyani = GetGameObject("lay_ani");
        // Stops earlier animations on lay_ani before the fade and slide start again.
        AnimSystem.StopAnim(lyani);
        AnimSystem.UguiAlpha(lyani, 0, 1, 0.2f);
        AnimSystem.UguiMove(lyani, Vector3.down*150, Vector3.zero,0.3f, 0, InterpType.OutBack);
    }
}
