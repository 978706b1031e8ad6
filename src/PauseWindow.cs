/*
 * Stops game time while the pause menu is open and restores it on close; the buttons resume play,
 * send a Retry event, or go to the main menu.
 */
using UnityEngine;

/// <summary>
/// Pause menu: the game time stands still while it is open.
/// </summary>
public class PauseWindow : UIWindowBase
{
    public override void OnOpen()
    {
        Time.timeScale = 0;
        AddOnClickListener("btn_continue", Btn_continue);
        AddOnClickListener("btn_again", Btn_again);
        AddOnClickListener("btn_return", Btn_return);
    }
    public override void OnClose()
    {
        // Always sets 1, not the value in use before the pause, so any other time scale is not
        // restored.
        Time.timeScale = 1;
    }
    void Btn_continue(InputUIOnClickEvent e)
    {
        ApplicationStatusManager.GetStatus<GameingStatus>().ClosePauseWindow();
    }
    void Btn_again(InputUIOnClickEvent e)
    {
        GlobalEvent.DispatchEvent(GameingStatus.GameEvent.Retry);
    }
    void Btn_return(InputUIOnClickEvent e)
    {
        ApplicationStatusManager.EnterStatus<MainMenuStatus>();
    }
}
