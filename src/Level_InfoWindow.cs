/// <summary>
/// Level details before a stage: the level number.
/// </summary>
public class Level_InfoWindow : UIWindowBase
{
    public override void OnOpen()
    {
        AddOnClickListener("btn_go", Btn_go);
        AddOnClickListener("btn_return", Btn_return);
        // The level is the one that NewLevelWindow's item button stored in GameingStatus.curr_lv
        // before opening this window.
        int lv = GameingStatus.curr_lv;
        SetText("txt_lv", lv.ToString());
    }
    void Btn_go(InputUIOnClickEvent e)
    {
        // Starts the same stored level that the window shows.
        ApplicationStatusManager.GetStatus<MainMenuStatus>().StartGame(GameingStatus.curr_lv);
    }
    void Btn_return(InputUIOnClickEvent e)
    {
        ApplicationStatusManager.GetStatus<MainMenuStatus>().CloseLevelInfoWindow();
    }
}
