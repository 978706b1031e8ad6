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
        int c3 = 100000;
        SetInputText("inp_test", c3.ToString());
        AddOnClickListener("btn_test", Btn_test);
    }

    /// <summary>
    /// Starts the level typed in the test field; an empty field does nothing and non-numeric text
    /// makes int.Parse throw.
    /// </summary>
    void Btn_test(InputUIOnClickEvent e)
    {
        string potstr = GetText("txt_test_level").text;
        if (string.IsNullOrEmpty(potstr))
        {
            return;
        }
        int p = int.Parse(potstr);

        Debug.Log(string.Format("==>{0}", p));
        ApplicationStatusManager.GetStatus<MainMenuStatus>().StartGame(p);
    }
}
