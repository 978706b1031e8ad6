using UnityEngine;
using System.Collections.Generic;
public class ChestOpenWindow : UIWindowBase
{
    List<UIBase> hls = new List<UIBase>();
    public override void OnOpen()
    {
        AddOnClickListener("chest_open", Return);
        InitChestOpen();
    }
    void InitChestOpen()
    {
        // Rows from an earlier opening are destroyed first, so reopening the window does not stack
        // duplicate rows.
        if (hls.Count > 0)
        {
            for (int i = 0; i < hls.Count; i++)
            {
                DestroyItem(hls[i]);
            }
            hls = new List<UIBase>();
        }

        // Builds one row per entry in BoxOpen_res. An empty list leaves the panel with no rows.
        for (int i = 0; i < Game.GetInstence().BoxOpen_res.Count; i++)
        {
            Debug.Log("获得物品A  " + Game.GetInstence().BoxOpen_res[i].cfgid + " " + Game.GetInstence().BoxOpen_res[i].num);

            SingleData _item = PlayerModel.GetInstence().ItemData().GetLineFromKey(Game.GetInstence().BoxOpen_res[i].cfgid.ToString());
            UIBase _io = CreateItem("OneChestItem", "chest_open_list");
            _io.GetImage("OneChesticon").sprite = ResourceManager.Load<Sprite>(_item.GetString("icon"));
            _io.GetText("OneChestnum").text = Game.GetInstence().BoxOpen_res[i].num.ToString();
            hls.Add(_io);
        }
    }
    public override void OnRefresh()
    {

    }
    void Return(InputUIOnClickEvent inputEvent)
    {
        // The window closes before the optional callback runs, so the callback sees it already
        // closed.
        ApplicationStatusManager.GetStatus<MainMenuStatus>().CloseChestOpenWindow();
        if (Game.GetInstence().BoxOpen_CallBack != null)
        {
            Game.GetInstence().BoxOpen_CallBack.Invoke();
        }
    }
}
