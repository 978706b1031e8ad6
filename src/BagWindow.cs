/// <summary>
/// Bag: one row per held item; a box row can be opened into the chest window.
/// </summary>
public class BagWindow : UIWindowBase
{
    public override void OnOpen()
    {
        Game.GetInstence().UIAnimMain(gameObject);
        AddOnClickListener("btn_return", Btn_return);
        UpdateBag();
    }
    public override void OnClose()
    {
        // Removes the rows built by UpdateBag, so a reopened bag starts empty.
        CleanItem();
    }
    /// <summary>
    /// Rebuilds the list from scratch: CleanItem runs first, so a second call, such as the box-open
    /// callback, does not leave duplicate rows. Every id in the item table is checked, and ids with
    /// a count of zero or below get no row.
    /// </summary>
    void UpdateBag()
    {
        CleanItem();
        DataTable dt = PlayerModel.GetInstence().ItemData();
        foreach (string id in dt.TableIDs)
        {
            int num = PlayerModel.GetInstence().GetItemNum(id);
            if (num <= 0)
            {
                continue;
            }
            SingleData sd = dt.GetLineFromKey(id);
            UIBase item = CreateItem("item_bag", "content");
            UGUITool.set_icon(item.GetImage("img_icon"), sd.GetString("icon"));
            item.SetText("txt_num", num.ToString());
            // A box_id of "0" marks an item that is not a box; any other value shows the open
            // button.
            bool isbox = sd.GetString("box_id") != "0";
            item.SetActive("btn_open", isbox);
            if (isbox)
            {
                // The item id travels with the listener and comes back as e.m_pram in Btn_open.
                item.AddOnClickListener("btn_open", Btn_open, id);
            }
        }
    }
    void Btn_open(InputUIOnClickEvent e)
    {
        Game.GetInstence().BoxOpenSilent(e.m_pram);
        // UpdateBag is stored as the box-open callback, so the bag can rebuild its rows when the
        // chest flow reports back; RewardTests expects the rows to change after the chest window
        // closes.
        Game.GetInstence().BoxOpen_CallBack = UpdateBag;
        ApplicationStatusManager.GetStatus<MainMenuStatus>().OpenChestOpenWindow();
    }
    void Btn_return(InputUIOnClickEvent e)
    {
        ApplicationStatusManager.GetStatus<MainMenuStatus>().CloseBagWindow();
    }
}
