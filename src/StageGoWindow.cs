/*
 * Hides the go image for one second, then shows it, scales the window from 0.01 up to 1.2 over 0.4
 * s and back to 1.0 over 0.3 s, and finally asks MainMenuStatus to close the window, about 1.7 s
 * after opening.
 */
using UnityEngine;
using System.Collections;

public class StageGoWindow : UIWindowBase
{
    /// <summary>
    /// Each duration is used both as an animation length and as the delay before the next step, so
    /// each stage starts as the previous one ends.
    /// </summary>
    float time_0to120 = 0.4f;
    float time_120to100 = 0.3f;

    public StageGoWindow() 
	{
	}

    public override void OnOpen()
    {
        GetGameObject("go_img").SetActive(false);

        Timer.DelayCallBack(1.0f, d =>
          {
              GetGameObject("go_img").SetActive(true);
              AnimSystem.Scale(gameObject, new Vector3(0.01f, 0.01f, 0.01f), new Vector3(1.2f, 1.2f, 1.2f), time_0to120, InterpType.OutQuad);
              Timer.DelayCallBack(time_0to120, a =>
              {
                  AnimSystem.Scale(gameObject, new Vector3(1.2f, 1.2f, 1.2f), new Vector3(1.0f, 1.0f, 1.0f), time_120to100, InterpType.OutQuad);
                  Timer.DelayCallBack(time_120to100, b =>
                    {
                        ApplicationStatusManager.GetStatus<MainMenuStatus>().CloseStageGoWindow();
                    });
              });
          });
    }

    public override void OnRefresh()
    {
    }

    /// <summary>
    /// Fades the window in over 0.5 s and starts the base enter animation only in the fade's
    /// completion callback, so the base callbacks fire after the fade. This coroutine itself yields
    /// for just one frame.
    /// </summary>
    public override IEnumerator EnterAnim(UIAnimCallBack l_animComplete, UICallBack l_callBack, params object[] objs)
    {
        AnimSystem.UguiAlpha(this.gameObject, 0, 1, 0.5f, 0, InterpType.Default, true, false, RepeatType.Once, -1, (obj) =>
        {
            StartCoroutine(base.EnterAnim(l_animComplete, l_callBack, objs));
        });
        yield return new WaitForEndOfFrame();
    }
}
