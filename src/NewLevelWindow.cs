/// <summary>
/// Main menu: one item per level, and the buttons to the shop, daily reward, bag, ad and rating
/// windows.
/// </summary>
public class NewLevelWindow : UIWindowBase
{
    public override void OnOpen()
    {
        // Plays the fade and slide entrance each time the menu opens.
        Game.GetInstence().UIAnimMain(gameObject);
        AddOnClickListener("btn_shop", Btn_shop);
        AddOnClickListener("btn_daily", Btn_daily);
        AddOnClickListener("btn_bag", Btn_bag);
        AddOnClickListener("btn_ad", Btn_ad);
        AddOnClickListener("btn_score", Btn_score);
        // Level items are numbered from 1 to the number of maps in the normal map file.
        int num = LevelInfo.GetAllMapNum("allNormalMapInfo");
        for (int lv = 1; lv <= num; lv++)
        {
            // Item prefabs cycle through seven looks: level 1 uses NewLevel_item_00, level 7 uses
            // _06 and level 8 uses _00 again.
            UIBase item = CreateItem("NewLevel_item_0" + ((lv - 1) % 7), "content");
            item.SetText("txt_lv", lv.ToString());
            // The level travels as the click parameter and is read back in Btn_item.
            item.AddOnClickListener("btn_item", Btn_item, lv.ToString());
        }
    }
    public override void OnClose()
    {
        // OnOpen creates the items afresh each time, so they are cleaned on close.
        CleanItem();
    }
    void Btn_item(InputUIOnClickEvent e)
    {
        // Stores the level for Level_InfoWindow, which reads it in its OnOpen, so it is set before
        // that window opens.
        GameingStatus.curr_lv = int.Parse(e.m_pram);
        ApplicationStatusManager.GetStatus<MainMenuStatus>().OpenLevelInfoWindow();
    }
    void Btn_shop(InputUIOnClickEvent e)
    {
        ApplicationStatusManager.GetStatus<MainMenuStatus>().OpenShopWindow();
    }
    void Btn_daily(InputUIOnClickEvent e)
    {
        ApplicationStatusManager.GetStatus<MainMenuStatus>().OpenDailyRewardWindow();
    }
    void Btn_bag(InputUIOnClickEvent e)
    {
        ApplicationStatusManager.GetStatus<MainMenuStatus>().OpenBagWindow();
    }
    void Btn_ad(InputUIOnClickEvent e)
    {
        ApplicationStatusManager.GetStatus<MainMenuStatus>().OpenAdWindow();
    }
    void Btn_score(InputUIOnClickEvent e)
    {
        ApplicationStatusManager.GetStatus<MainMenuStatus>().OpenGetAppleScoreWindow();
    }
}
