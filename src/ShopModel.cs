/// <summary>
/// Result of a store purchase.
/// </summary>
public class PayData
{
    public bool isOK;
    public string buyid;
}

/// <summary>
/// Store purchases and the per-day buy counts of shop rows.
/// </summary>
public static class ShopModel
{
    /// <summary>
    /// Gives the items of the shop row whose google_pay_id (lower case) is data.buyid.
    /// </summary>
    public static void PayBack(PayData data)
    {
        if (!data.isOK)
        {
            return;
        }
        PlayerModel pm = PlayerModel.GetInstence();
        DataTable dt = pm.ShopData();
        foreach (string id in dt.TableIDs)
        {
            if (dt[id].GetString("google_pay_id").ToLower() != data.buyid)
            {
                continue;
            }
            string[] ids, nums;
            pm.GetAwardListNum(PlayerModel.DataType.shop, id, out ids, out nums);
            pm.GiveItems(dt[id].GetString("item_id"), dt[id].GetString("item_num"));
            SetBuyItemCountFromDay(id);
            AlterManager.GetInstence().GoodsAlter(ids, nums);
            GlobalEvent.DispatchEvent(EnumEvents.Shop.RefShop);
            return;
        }
    }

    public static int GetBuyItemCountFromDay(string id)
    {
        PlayerModel pm = PlayerModel.GetInstence();
        return pm.LoadInfoString("SHOP_DAY_" + id) == PlayerModel.Today() ? pm.LoadInfo("SHOP_BUY_" + id) : 0;
    }

    public static void SetBuyItemCountFromDay(string id)
    {
        PlayerModel pm = PlayerModel.GetInstence();
        int n = GetBuyItemCountFromDay(id) + 1;
        pm.SaveInfoString("SHOP_DAY_" + id, PlayerModel.Today());
        pm.SaveInfo("SHOP_BUY_" + id, n);
    }
}
