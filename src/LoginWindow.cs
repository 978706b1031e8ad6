/// <summary>
/// Sign-in screen: leaves for the main menu once a login (a saved account, or "0" for a guest)
/// is dispatched.
/// </summary>
public class LoginWindow : UIWindowBase
{
    public override void OnOpen()
    {
        GlobalEvent.AddEvent(EnumEvents.Login.Logining, Logining);
    }
    public override void OnClose()
    {
        GlobalEvent.RemoveEvent(EnumEvents.Login.Logining, Logining);
    }
    void Logining(object[] args)
    {
        ApplicationStatusManager.EnterStatus<MainMenuStatus>();
    }
}
