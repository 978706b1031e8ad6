/// <summary>
/// Top bar (prefab lay_top): gold, diamond and heart counts and a button to the shop.
/// </summary>
public class ShopBar : UIBase
{
    public bool showshopaddbtn = true;
    public void Init()
    {
        // Removed first, so calling Init again does not register Refresh twice.
        GlobalEvent.RemoveEvent(EnumEvents.Shop.RefShop, Refresh);
        GlobalEvent.AddEvent(EnumEvents.Shop.RefShop, Refresh);
        AddOnClickListener("btn_add", Btn_add);
        SetActive("btn_add", showshopaddbtn);
        Refresh();
    }
    public void Close()
    {
        // Close must run to unhook Refresh from RefShop, which Init registered.
        GlobalEvent.RemoveEvent(EnumEvents.Shop.RefShop, Refresh);
    }
    /// <summary>
    /// args defaults to null, so Init can call Refresh directly as well as through the event.
    /// </summary>
    void Refresh(object[] args = null)
    {
        SetText("txt_gold", Num(PlayerModel.MoneyType.Gold));
        SetText("txt_diamond", Num(PlayerModel.MoneyType.Diamond));
        SetText("txt_heart", Num(PlayerModel.MoneyType.Heart));
    }
    string Num(PlayerModel.MoneyType mt)
    {
        // An item never held shows as 0.
        return PlayerModel.GetInstence().GetItemNum(((int)mt).ToString()).ToString();
    }
    void Btn_add(InputUIOnClickEvent e)
    {
        ApplicationStatusManager.GetStatus<MainMenuStatus>().OpenShopWindow();
    }
}
