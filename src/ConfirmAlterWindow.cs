/*
 * Confirmation dialog for a shop purchase. SetContent stores the ok and cancel actions, looks up
 * the shop row, the item it sells and the item it is paid with, and shows both icons, the cost and
 * a description. It then slides and fades the lay_al panel in. Each button runs its stored action,
 * if any, and then closes the window.
 */
using UnityEngine;
using System;

public class ConfirmAlterWindow : UIWindowBase
{
    Action _cancel,_ok;
    public override void OnOpen()
    {
        AddOnClickListener("btn_cancel", Btn_cancel);
        AddOnClickListener("btn_ok", Btn_ok);
    }
    void Btn_ok(InputUIOnClickEvent inputEvent)
    {
        if (_ok != null)
        {
            _ok();
        }
        UIManager.CloseUIWindow(this);
    }
    void Btn_cancel(InputUIOnClickEvent inputEvent)
    {
        if (_cancel != null)
        {
            _cancel();
        }
        UIManager.CloseUIWindow(this);
    }
    internal void SetContent(string content, string shopid, Action ok, Action cancel)
    {
        _cancel = cancel;
        _ok = ok;

        SingleData _sd = PlayerModel.GetInstence().ShopData().GetLineFromKey(shopid);
        SingleData _item = PlayerModel.GetInstence().ItemData().GetLineFromKey(_sd.GetString("item_id"));

        SingleData _paysd = PlayerModel.GetInstence().ItemData().GetLineFromKey(_sd.GetString("pay"));

        UGUITool.set_icon(GetImage("img_ok_icon"), _paysd.GetString("icon"));

        UGUITool.set_icon(GetImage("img_icon"), _item.GetString("icon"));

        float _need = _sd.GetFloat("cost");
        SetText("txt_num", _need.ToString());

        string contenttext = CfgData.GetLanString(_item.GetString("language_des"));
        // An empty content keeps the item's localized description; any other text replaces it.
        if (content != string.Empty)
        {
            contenttext = content;
        }
        // Escaped "\n" sequences in the text become real line breaks, so "a\\nb" shows on two
        // lines.
        contenttext = contenttext.Replace("\\n", "\n");
        SetText("txt_dec", contenttext);

        GameObject go = GetGameObject("lay_al");
        AnimSystem.Move(go, Vector3.down * 120, Vector3.zero, 0, 0.2f, true, InterpType.OutBack, true);
        AnimSystem.UguiAlpha(go, 0.1f, 1, 0.1f, 0, InterpType.Default, true, true);
    }
}
