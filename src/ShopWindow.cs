/*
 * Runs the shop screen. OnOpen builds one tab button per comma-separated entry in the "page" field
 * of shop row "0", subscribes to ad and shop-refresh events, and opens the tab in defindx, or tab
 * 0 when it is -1. ShowIndex rebuilds the grid of cards for a tab and keeps them in cards, keyed
 * by shop id. UpdateItem and CheckTime then reread that dictionary to show purchase limits and ad
 * countdowns. While an ad item waits on a time cooldown, a timer keeps calling UpdateItem.
 * Btn_shop either plays an ad or buys through PlayerModel, and a successful buy raises RefShop,
 * which refreshes the open cards.
 */
using DataSpace;
using System.Collections.Generic;
using UnityEngine;

public class ShopWindow : UIWindowBase
{
    /// <summary>
    /// Tab to open on the next OnOpen. When it is -1, tab 0 opens instead, and OnClose resets it to
    /// -1.
    /// </summary>
    public static int defindx = -1;
    /// <summary>
    /// Index of the tab on show. Because it is -1 on open and after close, the first ShowIndex call
    /// never returns early.
    /// </summary>
    public int curridx = -1;
    /// <summary>
    /// Cards on show, keyed by shop row id. UpdateItem and CheckTime look each key up again in
    /// ShopData, so every key must be a valid shop id.
    /// </summary>
    Dictionary<string, UIBase> cards = new Dictionary<string, UIBase>();

    string _timestr = "ShopWindow";
    /// <summary>
    /// Countdown timer from CheckTime. It is non-null only while some card's ad is blocked by time.
    /// </summary>
    TimerEvent clocktime;
    ShopBar shopbar;
    /// <summary>
    /// Undoes OnOpen: it drops the timer, removes the same three handlers added there, and resets
    /// both indices. It also sets showshopaddbtn back to true before closing the shared top bar,
    /// since OnOpen hid that button.
    /// </summary>
    public override void OnClose()
    {
        if (clocktime != null)
        {
            Timer.DestroyTimer(clocktime);
            clocktime = null;
        }
        GlobalEvent.DispatchEvent(GameingStatus.GameEvent.Lose);
        GlobalEvent.RemoveEvent(EnumEvents.AD.ADComplete, UpdateAD);
        GlobalEvent.RemoveEvent(EnumEvents.Shop.RefShop, UpdateItem);
        GlobalEvent.RemoveEvent(EnumEvents.Shop.RefShop, ShowTimer);
        defindx = -1;
        curridx = -1;
        RemoveAllListener();
        CleanItem();
        tabs = null;
        // OnOpen set this to false, so it is restored here before the bar closes.
        shopbar.showshopaddbtn = true;
        shopbar.Close();
        shopbar = null;
    }
    string itemtxt1 = string.Empty;
    string itemtxt2 = string.Empty;
    string itemtxt3 = string.Empty;

    List<UIBase> tabs;
    UnityEngine.UI.GridLayoutGroup gl;
    UnityEngine.UI.ScrollRect sr;
    public override void OnOpen()
    {
        GlobalEvent.AddEvent(EnumEvents.AD.ADComplete, UpdateAD);
        GlobalEvent.AddEvent(EnumEvents.Shop.RefShop, UpdateItem);
        GlobalEvent.AddEvent(EnumEvents.Shop.RefShop, ShowTimer);


        // Creates the top bar with the add button hidden. Init runs after the flag is set so the
        // bar is built without it.
        shopbar = CreateItem("lay_top", "lay_top") as ShopBar;
        shopbar.showshopaddbtn = false;
        shopbar.Init();

        Game.GetInstence().UIAnimMain(gameObject);
        AddOnClickListener("btn_return", Btn_return);
        gl = GetGameObject("content").GetComponent<UnityEngine.UI.GridLayoutGroup>();
        sr = GetScrollRect("sr_msk");

        // Shop row "0" carries the "page" list. Only its entry count is used, to decide how many
        // tabs to create.
        SingleData sdshop = PlayerModel.GetInstence().ShopData().GetLineFromKey("0");

        string strpage = sdshop.GetString("page");

        // For example, a "page" value of "a,b,c" gives three tabs named "0", "1" and "2", labelled
        // with Shop_1, Shop_2 and Shop_3.
        string[] spage = strpage.Split(',');
        int l = spage.Length;

        tabs = new List<UIBase>();
        for (int i = 0; i < l; i++)
        {
            UIBase item = CreateItem("btn_shop_idx", "lay_ani_btns");//创建的指定UI
            item.SetPosition("btn_shop_idx", 0, 0, 0);
            item.SetScale("btn_shop_idx", 1, 1, 1);
            item.RemoveAllListener();
            // The click parameter is the tab index as a string, which Btn_indx parses back into an
            // int.
            item.AddOnClickListener("btn_shop_idx", Btn_indx, i.ToString());
            item.SetText("txt_idx", CfgData.GetLanString("Shop_" + (i + 1)));

            // UpdateAD finds tabs by this name, so tab names must stay equal to their indices.
            item.name = i.ToString();
            int ij = i + 1;
            // Each later tab gets a longer animation and starts 60 px further up per step, so the
            // buttons arrive in a staggered row.
            AnimSystem.UguiAlpha(item.GetGameObject("lay_ani"), 0, 1, 0.1f * ij);
            AnimSystem.UguiMove(item.GetGameObject("lay_ani"), Vector3.up * 60 * ij, Vector3.zero, 0.1f * ij);
     
            tabs.Add(item);
        }
        // ShowIndex must run after tabs is filled, because it toggles the tab highlights.
        if (defindx != -1)
        {
            ShowIndex(defindx);
        }
        else
        {
            ShowIndex(0);
        }
        UpdateAD();
    }
    void ShowTimer(object[] args)
    {
        CheckTime();
    }
    /// <summary>
    /// Red dots on tabs named "4" and "2" follow whether the shop ad and ad 555 can play now; other
    /// tabs are left unchanged.
    /// </summary>
    void UpdateAD(object[] args = null)
    {
        int l = tabs.Count;
        for (int i = 0; i < l; i++)
        {
            UIBase tab = tabs[i];
            if (tab.name == "4")
            {
                tab.SetActive("img_red_point", AD.GetInstence().ADCanPlay((int)AD.ADType.Shop));
            }
            if (tab.name == "2")
            {
                tab.SetActive("img_red_point", AD.GetInstence().ADCanPlay(555));
            }
        }
    }
    /// <summary>
    /// Forces a rebuild of the current tab even though the index has not changed.
    /// </summary>
    void RefShop(object[] args)
    {
        ShowIndex(curridx, true);
    }

    void Btn_return(InputUIOnClickEvent inputEvent)
    {
        // Closing goes through MainMenuStatus rather than calling Close here.
        ApplicationStatusManager.GetStatus<MainMenuStatus>().CloseShopWindow();
    }
    void Btn_indx(InputUIOnClickEvent e)
    {
        int idx = int.Parse(e.m_pram);
        ShowIndex(idx);
    }

    /// <summary>
    /// Destroys every current card and starts a new empty dictionary.
    /// </summary>
    void RemoveItem()
    {
        foreach (var item in cards)
        {
            DestroyItem(item.Value);
        }
        cards = new Dictionary<string, UIBase>();
    }
    /// <summary>
    /// Rebuilds the card list for tab idx. Returns early when the tab is already shown unless
    /// forceupdate is set, which also skips the entrance animation.
    /// </summary>
    void ShowIndex(int idx = 0, bool forceupdate = false)
    {
        if (curridx == idx&& !forceupdate)
        {
            return;
        }
        curridx = idx;
        // Normalized (0,1) puts the scroll view at the top, so a new tab always starts at its
        // first card.
        sr.normalizedPosition = Vector3.up;
        //清理掉上层数据
        RemoveItem();
        // Each tab type has its own grid geometry matching the card prefab chosen below: tab 0
        // uses "item_shop_big", tab 1 uses "item_shop_pops", and all later tabs use
        // "item_shop_sm". Changing a prefab's size needs the matching values here.
        if (idx == 0)
        {
            gl.padding = new RectOffset(0, 0, -120, 100);
            gl.cellSize = new Vector3(511, 680);
            gl.spacing = new Vector2(1, 100);
        }
        else if (idx == 1)
        {
            gl.padding = new RectOffset(45, 0, -56, 100);
            gl.cellSize = new Vector3(406, 448);
            gl.spacing = new Vector2(-11, 29);
        }
        else
        {
            gl.padding = new RectOffset(0, 0, 0, 100);
            gl.cellSize = new Vector3(511, 370);
            gl.spacing = new Vector2(1, 100);
        }
        int l = tabs.Count;
        int i = 0;
        // Shows the pressed highlight only on the tab whose list position equals idx.
        for (i = 0; i < l; i++)
        {
            UIBase tab = tabs[i];
            tab.SetActive("img_btn_idx_down", idx == i);

        }


        // Keeps only the shop rows whose "page" field equals idx.
        List<SingleData> lssole = PlayerModel.GetInstence().GetShopFilter((page) =>
        {
            return page == idx;
        }, "page");
         // Sorts cards by ascending numeric "id". Without this sort, card order follows the order
         // the rows come back from GetShopFilter.
         lssole.Sort((a, b) =>
        {
            int _aid = a.GetInt("id");
            int _bid = b.GetInt("id");
            if (_aid > _bid)
            {
                return 1;
            }
            else if (_aid == _bid)
            {
                return 0;
            }
            else
            {
                return -1;
            }
        });

        l = lssole.Count;
        i = 0;
        for (i = 0; i < l; i++)
        {
            SingleData solesd = lssole[i];
            SingleData itemsd = PlayerModel.GetInstence().ItemData().GetLineFromKey(solesd.GetString("item_id"));
            SingleData paysd = PlayerModel.GetInstence().ItemData().GetLineFromKey(solesd.GetString("pay"));
            string itempre = "item_shop_big";

            // For idx 0 the prefab stays "item_shop_big". For idx 1 it is first set to
            // "item_shop_sm" and then overwritten with "item_shop_pops". For idx 2 and above it
            // stays "item_shop_sm".
            if (idx != 0)
            {
                itempre = "item_shop_sm";
            }
            if (idx == 1)
            {
                itempre = "item_shop_pops";
            }
            UIBase item = CreateItem(itempre, "content");//创建的指定UI
            item.SetPosition(itempre, 0, 0, 0);
            item.SetScale(itempre, 1, 1, 1);
            item.RemoveAllListener();

            // Tab 0 cards show a localized title and corner labels. The other tabs show an "X"
            // count instead, for example "X5" for item_num 5.
            if (idx == 0)
            {
                string sname = CfgData.GetLanString(itemsd.GetString("language_name"));
                item.SetText("txt_title", sname);

                string spicname = itemsd.GetString("icon");
                UGUITool.set_icon(item.GetImage("img_shop_icon"), spicname, true);
                ShowShopBox(itemsd, item);
            }
            else
            {
                int itemnum = solesd.GetInt("item_num");
                item.SetText("txt_own_num", "X" + itemnum.ToString());

                string spicname = itemsd.GetString("icon");
                UGUITool.set_icon(item.GetImage("img_shop_icon"), spicname, true);
            }

            if (idx > 1)
            {
                // Pages after 1 pick their background by whether the row's "ad" field is anything
                // other than "0".
                bool isad = solesd.GetString("ad") != "0";
                string bupic = isad ? "UI_shop_di07" : "UI_shop_di05";
                UGUITool.set_icon(item.GetImage("img_shop_bg"), bupic, false);
            }

            string costnum = solesd.GetString("cost");
            // A cost of "0" is shown as the localized Fight_11 text instead of a number.
            costnum = costnum == "0" ? CfgData.GetLanString("Fight_11") : costnum;
            item.SetText("txt_btn_shop", costnum);

            string paypicname = paysd.GetString("icon");
            UGUITool.set_icon(item.GetImage("img_shop_own_icon"), paypicname, false);
            // Dictionary.Add throws if two rows on one page share an id.
            cards.Add(solesd.GetString("id"), item);
            // A forced refresh skips the entrance animation and rebuilds the cards in place.
            if(forceupdate)
            {
                continue;
            }
            // Only the first eight cards animate. Each later one takes longer and starts 80 px
            // further right.
            if (i < 8)
            {
                int s = i + 1;
                AnimSystem.UguiAlpha(item.GetGameObject("lay_ani"), 0, 1, 0.1f * s);
                AnimSystem.UguiMove(item.GetGameObject("lay_ani"), Vector3.right * 80 * s, Vector3.zero, 0.06f * s);
            }

        };
        UpdateItem();
        CheckTime();
    }
    /// <summary>
    /// Starts the countdown only when at least one card pays by ad and that ad is blocked by a time
    /// cooldown. A cooldown by play count does not start it. Any existing timer is destroyed before
    /// a new one is added, so two timers never run at once.
    /// </summary>
    void CheckTime()
    {
        bool needshowtimer = false;
        foreach (var item in cards)
        {
            SingleData solesd = PlayerModel.GetInstence().ShopData().GetLineFromKey(item.Key);
            string shoptype = solesd.GetString("pay");
            // The "pay" string must match a MoneyType name, or Enum.Parse throws.
            PlayerModel.MoneyType mt = (PlayerModel.MoneyType)System.Enum.Parse(typeof(PlayerModel.MoneyType), shoptype);
            if (mt == (PlayerModel.MoneyType.Ad))
            {
                bool haveshow = AD.GetInstence().ADCanPlay(solesd.GetInt("ad"));
                if (!haveshow)
                {
                    AD.CanPlayInfo a = AD.GetInstence().ADCanPlayInfo(solesd.GetInt("ad"));
                    if (a != null)
                    {
                        if (a.ADCanNotPlayType == AD.ADCanNotPlayType.Time)
                        {
                            needshowtimer = true;
                            break;
                        }
                    }
                }
            }
        }
        if (needshowtimer)
        {
            if (clocktime != null)
            {
                Timer.DestroyTimer(clocktime);
            }
            // Calls UpdateItem repeatedly so the mm:ss text on ad buttons counts down.
            clocktime = Timer.AddTimer(1, true, -1, _timestr, UpdateItem);
        }
        else
        {
            if (clocktime != null)
            {
                Timer.DestroyTimer(clocktime);
                clocktime = null;
            }
        }
    }
    /// <summary>
    /// Refreshes each card from the shop row and today's purchase count. A limitnum of -1 means
    /// unlimited. Otherwise the item is sold out once today's count reaches the limit: with
    /// limitnum 3 and 3 bought, the price and pay icon hide and the sold-out marker and txt_des
    /// show. The click listener is removed and added again on every call, so repeated refreshes
    /// leave one Btn_shop handler per card.
    /// </summary>
    void UpdateItem(object[] args=null)
    {
        foreach (var item in cards)
        {
            SingleData solesd = PlayerModel.GetInstence().ShopData().GetLineFromKey(item.Key);
            SingleData itemsd = PlayerModel.GetInstence().ItemData().GetLineFromKey(solesd.GetString("item_id"));
            SingleData paysd = PlayerModel.GetInstence().ItemData().GetLineFromKey(solesd.GetString("pay"));
            UIBase shopitem = item.Value;

            int limitnum = solesd.GetInt("limitnum");
            int havebought = ShopModel.GetBuyItemCountFromDay(solesd.GetString("id"));
            

            bool havebuylimit = havebought >= limitnum && limitnum != -1;
            if (shopitem.HaveObject("img_head"))
            {
                // The header, when the card has one, shows only for limited items and holds the
                // Shop_6 text filled with the limit.
                shopitem.SetActive("img_head", limitnum != -1);
                if (limitnum != -1){
                    shopitem.SetText("txt_head", string.Format(CfgData.GetLanString("Shop_6"), limitnum));
                }
            }
            if (shopitem.HaveObject("img_shop_own"))
            {
                shopitem.SetActive("img_shop_own", havebuylimit);
            }
            shopitem.SetActive("txt_btn_shop", !havebuylimit);
            shopitem.SetActive("img_shop_own_icon", !havebuylimit);
            if (shopitem.HaveObject("txt_des"))
            {
                shopitem.SetActive("txt_des", false);
            }
            shopitem.RemoveAllListener();
            shopitem.AddOnClickListener("btn_shop", Btn_shop, solesd.GetString("id"));
            if (havebuylimit)
            {
                if(shopitem.HaveObject("txt_des"))
                {
                    shopitem.SetActive("txt_des", true);
                    shopitem.SetText("txt_des", CfgData.GetLanString("11"));
                }
            }
            else
            {
                // The price text is refreshed only for limited items; unlimited ones keep the text
                // set in ShowIndex.
                if (limitnum != -1)
                {
                    float timers = 0;
                    string shoptype = solesd.GetString("pay");
                    PlayerModel.MoneyType mt = (PlayerModel.MoneyType)System.Enum.Parse(typeof(PlayerModel.MoneyType), shoptype);
                    if (mt == (PlayerModel.MoneyType.Ad))
                    {
                        bool haveshow = AD.GetInstence().ADCanPlay(solesd.GetInt("ad"));
                        if (!haveshow)
                        {
                            AD.CanPlayInfo a = AD.GetInstence().ADCanPlayInfo(solesd.GetInt("ad"));
                            if (a != null)
                            {
                                if (a.ADCanNotPlayType == AD.ADCanNotPlayType.Time)
                                {
                                    // The remaining cooldown in seconds is kept only when the ad
                                    // is blocked by time.
                                    timers = a.Time;
                                }
                            }
                        }
                    }
                    if (timers > 0)
                    {
                        // For example, 125 seconds gives minutes 2 and seconds 5, shown as
                        // "02:05".
                        float minutes = Mathf.Floor(timers / 60);
                        float seconds = Mathf.Floor(timers % 60);
                        shopitem.SetText("txt_btn_shop", string.Format("{0:00}:{1:00}", minutes, seconds));
                    }
                    else
                    {
                        string costnum = solesd.GetString("cost");
                        costnum = costnum == "0" ? CfgData.GetLanString("Fight_11") : costnum;
                        shopitem.SetText("txt_btn_shop", costnum);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Chooses corner labels for tab 0 cards by the item's "ID": 3402 shows corners 1 and 2, 3400
    /// shows corner 1, and 3401 shows corner 3. The text fields are written afterwards for all
    /// three corners.
    /// </summary>
    void ShowShopBox(SingleData itemsd,UIBase item)
    {
        string id = itemsd.GetString("ID");
        if(id=="3402")
        {
            //角色
            itemtxt1 = CfgData.GetLanString("Shop_7");
            // The language string holds a literal backslash-n, which is turned into a real line
            // break here.
            itemtxt2 = CfgData.GetLanString("Shop_8").Replace(@"\n", "\n");
            item.SetActive("txt_corner1", true);
            item.SetActive("txt_corner2", true);
            item.SetActive("txt_corner3", false);
        }
        else if (id == "3400")
        {
            //皮肤
            itemtxt1 = CfgData.GetLanString("Shop_9");
            item.SetActive("txt_corner1", true);
            item.SetActive("txt_corner2", false);
            item.SetActive("txt_corner3", false);
        }
        else if (id == "3401")
        {
            //限时抢购
            itemtxt3 = CfgData.GetLanString("Shop_10");
            item.SetActive("txt_corner1", false);
            item.SetActive("txt_corner2", false);
            item.SetActive("txt_corner3", true);
        }
        item.SetText("txt_corner1", itemtxt1);
        item.SetText("txt_corner2", itemtxt2);
        item.SetText("txt_corner3", itemtxt3);
    }
    /// <summary>
    /// Handles a card click. It first rejects items already at today's limit. Ad-paid items either
    /// start the ad or show why the ad cannot play, and the method returns without calling Buy.
    /// </summary>
    void Btn_shop(InputUIOnClickEvent e)
    {
        string id = e.m_pram;
        SingleData sdata = PlayerModel.GetInstence().ShopData().GetLineFromKey(id);
        int limitnum = sdata.GetInt("limitnum");
        int havebought = ShopModel.GetBuyItemCountFromDay(id);
        if (limitnum != -1 && havebought >= limitnum)
        {
            AlterManager.GetInstence().Alter(CfgData.GetLanString("8"));
            return;
        }
        string[] itemids;
        string[] itemnums;
        // Reads the reward ids and counts before buying, and the success callback uses them for
        // the goods popup.
        PlayerModel.GetInstence().GetAwardListNum(PlayerModel.DataType.shop, id, out itemids, out itemnums);
        
        string shoptype = sdata.GetString("pay");
        PlayerModel.MoneyType mt = (PlayerModel.MoneyType)System.Enum.Parse(typeof(PlayerModel.MoneyType), shoptype);
        if (mt == (PlayerModel.MoneyType.Ad))
        {
            bool haveshow = AD.GetInstence().ADCanPlay(sdata.GetInt("ad"));
            if (!haveshow)
            {
                AD.CanPlayInfo a = AD.GetInstence().ADCanPlayInfo(sdata.GetInt("ad"));
                if (a != null)
                {
                    if (a.ADCanNotPlayType == AD.ADCanNotPlayType.Count)
                    {
                        AlterManager.GetInstence().Alter(CfgData.GetLanString("9").Replace("[time]", a.Count.ToString()));
                        return;
                    }
                    else if (a.ADCanNotPlayType == AD.ADCanNotPlayType.Time)
                    {
                        AlterManager.GetInstence().Alter(CfgData.GetLanString("9"), 0, null, a.Time);
                        return;
                    }
                }
            }
            else
            {
                AD.GetInstence().TryAdPlay(sdata.GetInt("ad"));
            }
            return;
        }
        // Buy takes three callbacks: one for success, one for insufficient currency, and one for a
        // cash payment that goes to IOSPurchasing.
        PlayerModel.GetInstence().Buy(id, (_shopid, _mt) =>
        {
            // Records the purchase for today's limit before raising RefShop, so the refresh sees
            // the new count.
            ShopModel.SetBuyItemCountFromDay(_shopid);
            AlterManager.GetInstence().GoodsAlter(itemids, itemnums);
            int indx = int.Parse(id);
            // Shop ids below 4 also open the bought item's box silently.
            if (indx < 4)
            {
                SingleData sd = PlayerModel.GetInstence().ShopData().GetLineFromKey(id);
                Game.GetInstence().BoxOpenSilent(sd.GetString("item_id"));
            }

            GlobalEvent.DispatchEvent(EnumEvents.Shop.RefShop);
        }, (_shopid, _mt) =>
        {
            AlterManager.GetInstence().InsufficientAlter(((int)_mt).ToString(), () =>
            {
                // Maps the missing currency to a tab by reading the MoneyTips value that has the
                // same name as the MoneyType, then switches to that tab when the alert's callback
                // runs.
                int defsort = (int)(PlayerModel.MoneyTips)System.Enum.Parse(typeof(PlayerModel.MoneyTips), _mt.ToString());
                ShowIndex(defsort);
            });
        }, (_shopid, _mt) =>
        {
            Debug.Log(string.Format("==>Btn_Buy Cash:{0}", _shopid));
            IOSPurchasing.GetInstence().Pay(_shopid);
        });
    }
}
