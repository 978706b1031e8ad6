/*
 * Shows a seven-day sign-in page. On open it loads every sign row through a filter that accepts
 * all ids and draws the page. It also creates the top shop bar, which OnClose closes and drops.
 * UpdateItems derives the current week and slot from the player's sign day and marks each slot as
 * claimed, claimable or pending. It puts a pooled highlight effect on the claimable slot. Both
 * sign buttons claim the current slot's reward, record the sign, redraw and show the award alert.
 */
using UnityEngine;
using System.Collections.Generic;

public class DailyRewardWindow : UIWindowBase
{
    private ShopBar shopbar;
    private int nowpage;
    private int signindex;
    private List<SingleData> daylist;
    private GameObject signefx;
    public override void OnClose()
    {
        shopbar.Close();
        shopbar = null;
    }
    public override void OnOpen()
    {
        Game.GetInstence().UIAnimMain(gameObject);
        AddOnClickListener("btn_return", Return);
        AddOnClickListener("btn_get", Btn_Sign, "-1");
        AddOnClickListener("btn_double", Btn_Sign, "-2");
        SetContent();
        shopbar = CreateItem("lay_top", "lay_top") as ShopBar;
        shopbar.Init();
    }
    /// <summary>
    /// Kept static so one delegate accepting every id is shared by all instances.
    /// </summary>
    private static PlayerModel.MFilterFun acceptall = delegate (int id) { return true; };
    void SetContent()
    {
        daylist = PlayerModel.GetInstence().GetSingleFilter(acceptall, "id");
        UpdateItems(true);
    }
    void UpdateItems(bool isinit = false)
    {
        int nowday = PlayerModel.GetInstence().GetSignDay();
        bool cansign = PlayerModel.GetInstence().GetCanSign();
        // Integer division gives the first index of the current week. For example, sign day 9
        // gives nowpage 7 and signindex 2, the third slot of the second week.
        nowpage = nowday / 7 * 7;
        signindex = nowday % 7;
        // The previous highlight is returned to the pool before the redraw, so at most one
        // highlight exists.
        if (signefx != null)
        {
            GameObjectManager.DestroyGameObjectByPool(signefx);
            signefx = null;
        }
        for (int i = 0; i < 7; i++)
        {
            string _gokey = string.Format("item_0{0}", i);
            string _bgkey = string.Format("img_bg_day_0{0}", i);
            string _iconkey = string.Format("img_icon_day_0{0}", i);
            string _txtdaykey = string.Format("txt_day_0{0}", i);
            string _txtnamekey = string.Format("txt_name_day_0{0}", i);
            string _btnkey = string.Format("btn_day_0{0}", i);
            string _blackkey = string.Format("img_black_day_0{0}", i);
            string _hockkey = string.Format("img_hock_day_0{0}", i);
            

            // daylist must hold at least nowpage + 7 rows for this index to be valid.
            SingleData sd = daylist[nowpage + i];
            int _id = sd.GetInt("id");
            string _itemid = sd.GetString("item_id");

            if (isinit)
            {
                // Day labels never change, so they are written only on the first draw.
                SetText(_txtdaykey, string.Format("Day{0}", i + 1));
            }

            // Slots before signindex count as claimed. The slot at signindex is claimable only
            // while the player can still sign. Both also need the row's id to be no lower than the
            // week start.
            bool _get = signindex > i && _id >= nowpage;
            bool _cansign = _id >= nowpage && signindex == i && cansign;
            SetButtonInteractable("btn_get", cansign);
            SetButtonInteractable("btn_double", cansign);
            SetActive(_blackkey, _get);
            SetActive(_hockkey, _get);
            SetActive(_btnkey, _cansign);
            if (_cansign)
            {
                signefx = GameObjectManager.CreateGameObjectByPool("EFX_ui_day", GetGameObject(_gokey));
                signefx.transform.localPosition = Vector3.zero;
                signefx.transform.localScale = Vector3.one;
            }

            // Normal days use di or di01 and day 7 uses di03 or di02. The second name in each pair
            // is used when the slot is claimed or claimable.
            string _bg = "UI_jiangli_di";
            if (_get || _cansign)
            {
                _bg = "UI_jiangli_di01";
            }

            if (i == 6)
            {
                _bg = "UI_jiangli_di03";
            }
            if (_get || _cansign)
            {
                if (i == 6)
                {
                    _bg = "UI_jiangli_di02";
                }
            }

            SingleData sditem = PlayerModel.GetInstence().ItemData().GetLineFromKey(_itemid);
            SetText(_txtnamekey, sd.GetString("item_num"));
            UGUITool.set_icon(GetImage(_iconkey), sditem.GetString("icon"),i==6);
            UGUITool.set_icon(GetImage(_bgkey), _bg, true);
        }
    }
    void Btn_Sign(InputUIOnClickEvent e)
    {
        // If signing is no longer allowed, the page is only redrawn so the buttons and slots match
        // the current state.
        bool cansign = PlayerModel.GetInstence().GetCanSign();
        if (cansign == false)
        {
            UpdateItems();
            return;
        }
        // Both buttons pass negative parameters, "-1" and "-2", so getindex falls back to
        // signindex for either button.
        int getindex = int.Parse(e.m_pram);
        if (getindex < 0)
        {
            getindex = signindex;
        }
        SingleData sd = daylist[nowpage + getindex];
        // The row is picked before SetSign and the redraw, because UpdateItems recomputes nowpage
        // and signindex.
        PlayerModel.GetInstence().SetSign();
        UpdateItems();
        string[] ids;
        string[] nums;
        PlayerModel.GetInstence().GetAwardListNum(PlayerModel.DataType.sign, sd.GetString("id"), out ids, out nums);
        AlterManager.GetInstence().AwardAlter(ids, nums);
    }
    void Return(InputUIOnClickEvent inputEvent)
    {
        ApplicationStatusManager.GetStatus<MainMenuStatus>().CloseDailyRewardWindow();
    }
}
