/// <summary>
/// Ad rewards: the seven-day ad sign and the board ad, refreshed after each reward.
/// </summary>
public class AdWindow : UIWindowBase
{
    /// <summary>
    /// Subscribes Refresh to the Sign model event and draws the current state once, so later reward
    /// changes redraw the count and buttons; OnClose removes the same handler, or a closed window
    /// would still get Sign events.
    /// </summary>
    public override void OnOpen()
    {
        Game.GetInstence().UIAnimMain(gameObject);
        AddOnClickListener("btn_sign", Btn_sign);
        AddOnClickListener("btn_board", Btn_board);
        AddOnClickListener("btn_return", Btn_return);
        GlobalEvent.AddEvent(PlayerModel.ModelEvents.Sign, Refresh);
        Refresh();
    }
    public override void OnClose()
    {
        GlobalEvent.RemoveEvent(PlayerModel.ModelEvents.Sign, Refresh);
    }
    /// <summary>
    /// args defaults to null so the same method serves as the first draw in OnOpen and as the
    /// GlobalEvent handler; it reads the remaining seven-day count and whether each of the two ads
    /// can be played now.
    /// </summary>
    void Refresh(object[] args = null)
    {
        SetText("txt_sign_num", AD.GetInstence().Rem_7Day().ToString());
        SetButtonInteractable("btn_sign", AD.GetInstence().ADCanSign());
        SetButtonInteractable("btn_board", AD.GetInstence().ADCanSign_BOARD());
    }
    void Btn_sign(InputUIOnClickEvent e)
    {
        // The window does not redraw here; the count and buttons change only when a Sign event
        // reaches Refresh.
        AD.GetInstence().ADSign();
    }
    void Btn_board(InputUIOnClickEvent e)
    {
        AD.GetInstence().ADPLAY_BOARD();
    }
    void Btn_return(InputUIOnClickEvent e)
    {
        ApplicationStatusManager.GetStatus<MainMenuStatus>().CloseAdWindow();
    }
}
