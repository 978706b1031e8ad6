/*
 * Test window: it fills inp_test with 100000 and starts a game at the level typed into
 * txt_test_level.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestWindow : UIWindowBase
{
    public TestWindow() : base()
    {
    }

    public override void OnClose()
    {
    }

    public override void OnOpen()
    {
        SetInputText("inp_test", "100000");
        AddOnClickListener("btn_test", Btn_test);
    }

    void Btn_test(InputUIOnClickEvent e)
    {
        // Empty text does nothing. Text that is not a whole number makes int.Parse throw.
        string levelstr = GetText("txt_test_level").text;
        if (string.IsNullOrEmpty(levelstr))
        {
            return;
        }
        int level = int.Parse(levelstr);

        Debug.Log(string.Format("==>{0}", level));
        ApplicationStatusManager.GetStatus<MainMenuStatus>().StartGame(level);
    }
}
