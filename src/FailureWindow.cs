/*
 * Level-failed screen. On open it hides both layers, shows lay_failure, calls StageLoseReal and
 * fades the layer in over 0.8 s. After 2 s it fades the layer out over 0.5 s. When that fade ends,
 * it reveals lay_again_failure with its background, fox image and buttons animating in. Retry sets
 * MainMenuStatus.iscom4agin before entering the main menu; continue only enters it.
 */
using UnityEngine;
public class FailureWindow : UIWindowBase
{
    public override void OnClose()
    {

    }
    public override void OnOpen()
    {
        AddOnClickListener("btn_all_continue", Btn_all_continue);
        AddOnClickListener("btn_again", Btn_again);

        ShowEnd();
    }
    void Btn_again(InputUIOnClickEvent inputEvent)
    {
        MainMenuStatus.iscom4agin = true;
        ApplicationStatusManager.EnterStatus<MainMenuStatus>();

    }
    void Btn_all_continue(InputUIOnClickEvent inputEvent)
    {
        ApplicationStatusManager.EnterStatus<MainMenuStatus>();
    }
    void ClearWindow()
    {
        SetActive("lay_failure", false);
        SetActive("lay_again_failure", false);
    }
    void ShowEnd()
    {
        // Both layers are hidden first, so the failure layer is the only one visible when the
        // sequence starts.
        ClearWindow();
        SetActive("lay_failure", true);
        Game.GetInstence().StageLoseReal();
        GameObject go = GetGameObject("lay_failure");
        AnimSystem.StopAnim(go);
        AnimSystem.UguiAlpha(go, 0, 1, 0.8f);
        Timer.DelayCallBack(2, args =>
        {

            AnimSystem.UguiAlpha(go, 1, 0, 0.5f, 0, InterpType.Default, true, false, RepeatType.Once, -1, ani =>
            {
                SetActive("lay_again_failure", true);
                AnimSystem.UguiAlpha(GetGameObject("img_agin_bg"), 0, 1, 0.3f);
                AnimSystem.UguiAlpha(GetGameObject("img_fox"), 0, 1, 0.5f);
                AnimSystem.Move(GetGameObject("img_fox"), Vector3.left * 500, Vector3.zero, 0, 0.6f, true, InterpType.InOutBack);
                AnimSystem.Move(GetGameObject("lay_btns"), Vector3.down * 500, Vector3.zero, 0, 0.5f, true, InterpType.InOutBack);

            }
            );
        });
    }
}
