/*
 * Lists the items from the game's latest box-open result (BoxOpen_res), one row per entry under
 * chest_open_list, each showing the icon looked up in the item table by cfgid and the count.
 * Clicking chest_open closes the window through the main menu status and then runs the stored
 * box-open callback, if one is set.
 */
using UnityEngine;
using System.Collections.Generic;
public class ChestOpenWindow : UIWindowBase
{
    List<UIBase> rows = new List<UIBase>();
    public override void OnOpen()
    {
        AddOnClickListener("chest_open", Return);
        InitChestOpen();
    }
    void InitChestOpen()
    {
        // Rows from an earlier open are destroyed and the list replaced, so opening again never
        // stacks old rows on top of new ones.
        if (rows.Count > 0)
        {
            for (int i = 0; i < rows.Count; i++)
            {
                DestroyItem(rows[i]);
            }
            rows = new List<UIBase>();
        }

        for (int i = 0; i < Game.GetInstence().BoxOpen_res.Count; i++)
        {
            Debug.Log("获得物品A  " + Game.GetInstence().BoxOpen_res[i].cfgid + " " + Game.GetInstence().BoxOpen_res[i].num);

            SingleData _item = PlayerModel.GetInstence().ItemData().GetLineFromKey(Game.GetInstence().BoxOpen_res[i].cfgid);
            UIBase _row = CreateItem("OneChestItem", "chest_open_list");
            _row.GetImage("OneChesticon").sprite = ResourceManager.Load<Sprite>(_item.GetString("icon"));
            _row.GetText("OneChestnum").text = Game.GetInstence().BoxOpen_res[i].num.ToString();
            rows.Add(_row);
        }
    }
    public override void OnRefresh()
    {

    }
    void Return(InputUIOnClickEvent inputEvent)
    {
        ApplicationStatusManager.GetStatus<MainMenuStatus>().CloseChestOpenWindow();
        // The callback runs only after the close request.
        if (Game.GetInstence().BoxOpen_CallBack != null)
        {
            Game.GetInstence().BoxOpen_CallBack.Invoke();
        }
    }
}
