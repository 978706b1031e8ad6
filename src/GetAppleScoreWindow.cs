/*
 * Shows a localized prompt (Message_4) with yes and no buttons labelled from Message_5 and
 * Message_6. Neither button does anything beyond asking the main menu status to close this window.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GetAppleScoreWindow : UIWindowBase
{

    public override void OnClose()
    {

    }
    public override void OnOpen()
    {
        AddOnClickListener("Btn_yes", Return_yes);
        AddOnClickListener("Btn_no", Return_no);
        GetText("info_txt").text = CfgData.GetLanString("Message_4");
        GetText("Btn_yes_txt").text = CfgData.GetLanString("Message_5");
        GetText("Btn_no_txt").text = CfgData.GetLanString("Message_6");
    }
    public override void OnRefresh()
    {

    }
    /// <summary>
    /// Both buttons close the window.
    /// </summary>
    void Return_yes(InputUIOnClickEvent inputEvent)
    {
        ApplicationStatusManager.GetStatus<MainMenuStatus>().CloseGetAppleScoreWindow();
    }
    void Return_no(InputUIOnClickEvent inputEvent)
    {
        ApplicationStatusManager.GetStatus<MainMenuStatus>().CloseGetAppleScoreWindow();
    }
}
