/// <summary>
/// Stage won: shows the stars; next level, again, or back to the menu.
/// </summary>
public class WinWindow : UIWindowBase
{
    public override void OnOpen()
    {
        AddOnClickListener("btn_next", Btn_next);
        AddOnClickListener("btn_again", Btn_again);
        AddOnClickListener("btn_return", Btn_return);
        int star = Game.GetInstence().Star;
        SetText("txt_star", star.ToString());
        // The loop stops at three images, so any Star above 3 lights all three; with Star 2,
        // img_star_00 and img_star_01 show and img_star_02 is hidden.
        for (int i = 0; i < 3; i++)
        {
            SetActive("img_star_0" + i, i < star);
        }
    }
    void Btn_next(InputUIOnClickEvent e)
    {
        GlobalEvent.DispatchEvent(GameingStatus.GameEvent.Next_lv);
    }
    void Btn_again(InputUIOnClickEvent e)
    {
        GlobalEvent.DispatchEvent(GameingStatus.GameEvent.Retry);
    }
    void Btn_return(InputUIOnClickEvent e)
    {
        // Next and again only dispatch events for other code to handle, while return switches the
        // application status itself.
        ApplicationStatusManager.EnterStatus<MainMenuStatus>();
    }
}
