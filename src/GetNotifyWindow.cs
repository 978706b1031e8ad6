/*
 * Shows a localized notification prompt. The go-to and exit buttons share one handler, so either
 * one closes the window and then calls EnterGameNotify.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GetNotifyWindow : UIWindowBase
{

    public override void OnClose()
    {

    }
    public override void OnOpen()
    {
        AddOnClickListener("goto_notify", Return);
        AddOnClickListener("Btn_exit", Return);
        GetText("notify_txt").text= CfgData.GetLanString("Message_2");
        GetText("goto_notify_txt").text = CfgData.GetLanString("Message_3");
    }
    void Return(InputUIOnClickEvent inputEvent)
    {
        ApplicationStatusManager.GetStatus<MainMenuStatus>().CloseGetNotifyWindow();
        NotificationInterface.GetInstence().EnterGameNotify();
        
        
    }

    public override void OnRefresh()
    {
        
    }
    
}
