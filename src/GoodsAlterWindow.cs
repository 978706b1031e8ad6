/*
 * Popup listing awarded goods. SetContent(ids, nums) clears old rows, plays a pooled box effect
 * that goes back to the pool after 1 s, and animates the panel in. It then adds one animated row
 * per id with its icon and count. The timed overload also stores a cancel action and, for a
 * positive time, schedules an automatic close. Clicking the background closes the window. On close
 * the rows are cleaned, the timer is destroyed and cancel runs.
 */
using UnityEngine;
using System;

public class GoodsAlterWindow : UIWindowBase
{
    public override void OnClose()
    {
        CleanItem();
        Timer.DestroyTimer(closetimer);
        // The field is cleared before the call, so the stored action runs at most once per
        // SetContent even if OnClose runs again.
        Action call = cancel;
        cancel = null;
        if (call != null)
        {
            call();
        }
    }
    Action cancel;
    TimerEvent closetimer;
    /// <summary>
    /// The rows as in SetContent(ids, nums); closes by itself after time when above 0 and runs
    /// cancel once when it closes.
    /// </summary>
    internal void SetContent(float time, Action cancel, string[] ids, string[] nums)
    {
        // Rows are drawn first; the previous cancel is simply overwritten.
        SetContent(ids, nums);
        this.cancel = cancel;
        if (time > 0)
        {
            closetimer = Timer.DelayCallBack(time, o => UIManager.CloseUIWindow(this));
        }
    }
    public override void OnOpen()
    {
        AddOnClickListener("btn_img_bg", Btn_cancel);
    }
    void Btn_cancel(InputUIOnClickEvent inputEvent)
    {
        UIManager.CloseUIWindow(this);
    }
    internal void SetContent(string[] ids, string[] nums)
    {
        CleanItem();
        GameObject go_ani = GameObjectManager.CreateGameObjectByPool("EFX_res_hezi", GetGameObject("ani_efx"));

        // Switching it off and on makes an object reused from the pool go through activation
        // again.
        go_ani.SetActive(false);
        go_ani.SetActive(true);

        go_ani.transform.localPosition = Vector3.zero;
        go_ani.transform.localScale = Vector3.one;
        GameObjectManager.DestroyGameObjectByPool(go_ani, 1);
        GameObject bg = GetGameObject("btn_img_bg");
        GameObject go = GetGameObject("lay_al");
        AnimSystem.UguiAlpha(bg, 0.1f, 1, 0.3f);
        AnimSystem.Move(go, Vector3.up * 150, Vector3.zero, 0, 0.2f, true, InterpType.OutBack);
        AnimSystem.UguiAlpha(go, 0.1f, 1, 0.1f);
        
        DataTable dt = PlayerModel.GetInstence().ItemData(); 
        // nums is read with the same index, so it must be at least as long as ids.
        for (int i = 0, length = ids.Length; i < length; i++)
        {
            string id = ids[i];
 
            SingleData sd = dt.GetLineFromKey(id);
            UIBase item = CreateItem("item_goods", "lay_items");
            item.SetPosition("item_goods", 0, 0, 0, true);

            item.SetText("txt_num", nums[i]);
            UGUITool.set_icon(item.GetImage("img_icon"), sd.GetString("icon"));
            AnimSystem.Move(item.GetGameObject("lay_ani"), Vector3.down * 150, Vector3.zero, 0, 0.5f, true, InterpType.OutBack);
            AnimSystem.UguiAlpha(item.GetGameObject("lay_ani"), 0.1f, 1, 0.1f);
        }

    }
}
