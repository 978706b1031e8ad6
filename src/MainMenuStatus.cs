/*
 * Runs the main menu as an application status. On entry it registers a click-sound listener again,
 * applies the stored vibrate setting, initializes the player model and loads the level-select
 * resources. After loading it opens NewLevelWindow, plus Level_InfoWindow when iscom4agin is set,
 * TestWindow in develop mode, and the guide when "openguide" is true. The other methods open and
 * close menu windows, most close methods checking first that the window exists, and StartGame sets
 * GameingStatus.curr_lv before entering play. Exit cleans the loaded pools and clears iscom4agin.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainMenuStatus : IApplicationStatus
{
    List<string> res;
    public enum Event4UI
    {
        bagclick,
        levelclick,
        videoclick
    }
    public override void OnExitStatus()
    {
        LoadManager.GetInstance().UnLoadRes(res);
        iscom4agin = false;
    }
    
    public override void OnEnterStatus()
    {
        
        // The listener is removed before it is added, so each entry starts from one registration
        // of Btn_Click.
        InputManager.RemoveAllEventListener("InputUIOnClickEvent", Btn_Click);
        InputManager.AddAllEventListener("InputUIOnClickEvent", Btn_Click);
        PlayerModel.SetVibrate(PlayerModel.GetVibrate());
        PlayerModel.GetInstence().InitPlayerModel();
        res = new List<string>() { "NewLevel_item_00", "NewLevel_item_01", "NewLevel_item_02", 
                                    "NewLevel_item_03", "NewLevel_item_04", "NewLevel_item_05", 
                                    "NewLevel_item_06", "NewLevelWindow", "EFX_ui_jiantou", "EFX_res_hezi"
                                    , "EFX_ui_xiaoyazi" };
        
        LoadManager.GetInstance().ShowLoading(res, delegate () {

            // When the static flag is true, Level_InfoWindow opens before NewLevelWindow;
            // OnExitStatus clears it, so it holds for one entry unless set again.
            if (iscom4agin == true)
            {
                OpenLevelInfoWindow();
            }
            OpenUI<NewLevelWindow>();
            if (ApplicationManager.AppMode == GameMode.DEVELOP)
            {
                OpenUI<TestWindow>();
            }
            if (PlayerModel.GetInstence().SetData().GetLineFromKey("openguide").GetBool("valBool"))
            {
                GuideSyetem.Instance.Start();
            }
        }, 0.5f, -1);
        // If BuildWorld has no camera rig yet, the scene object named "Cameras" supplies one
        // through GetCameras(rig), and GameingStatus later reads it back with GetCameras(). A
        // scene without that object fails here.
        CameraMove cam = BuildWorld.GetInstence().GetCameras();
        if (cam == null)
        {
            GameObject cameras = GameObject.Find("Cameras");
            CameraMove rig = cameras.GetComponent<CameraMove>();
            BuildWorld.GetInstence().GetCameras(rig);
        }


        AudioManager.PlayMusic2D("bgm1");
        NotificationInterface.GetInstence().EnterGameNotify();
    }
    private void Btn_Click(string eventType, IInputEventBase inputEvent)
    {
        // Only InputUIOnClickEvent values are expected; the as cast gives null for any other type.
        InputUIOnClickEvent clickEvent    = inputEvent as InputUIOnClickEvent;

        // Branch order matters: "btn_go" and the "btn_item" prefix are tested before the general
        // "btn_" prefix, so "btn_item3" plays Snd_0001 and "btn_close" plays Snd_0003. Names
        // without "btn_" play nothing.
        if (clickEvent.m_compName == "btn_go")
        {
            AudioManager.PlaySound2D("Snd_0038");
        }
        else if (clickEvent.m_compName.StartsWith("btn_item"))
        {
            AudioManager.PlaySound2D("Snd_0001");
        }
        else if (clickEvent.m_compName.StartsWith("btn_"))
        {
            AudioManager.PlaySound2D("Snd_0003");
        }

    }
 

    public void OpenLevelInfoWindow(object[] args = null)
    {
        OpenUI<Level_InfoWindow>();
    }
     internal void CloseLevelInfoWindow()
    {
        Level_InfoWindow window = UIManager.GetUI<Level_InfoWindow>();
        if (window != null)
        {
            CloseUI<Level_InfoWindow>();
        }
    }
    public void OpenBagWindow(object[] args = null)
    {
        OpenUI<BagWindow>();
    }
    public void CloseBagWindow(object[] args = null)
    {
        BagWindow window = UIManager.GetUI<BagWindow>();
        if (window != null)
        {
            CloseUI<BagWindow>();
        }
    }
    public void OpenAdWindow(object[] args = null)
    {
        OpenUI<AdWindow>();
    }
    public void CloseAdWindow(object[] args = null)
    {
        AdWindow window = UIManager.GetUI<AdWindow>();
        if (window != null)
        {
            CloseUI<AdWindow>();
        }
    }
    public void OpenGetNotifyWindow(object[] args = null)
    {
        OpenUI<GetNotifyWindow>();
    }
    public void CloseGetNotifyWindow(object[] args = null)
    {
        GetNotifyWindow window = UIManager.GetUI<GetNotifyWindow>();
        if (window != null)
        {
            CloseUI<GetNotifyWindow>();
        }
    }
    public void OpenGetAppleScoreWindow(object[] args = null)
    {
        OpenUI<GetAppleScoreWindow>();
    }
    public void CloseGetAppleScoreWindow(object[] args = null)
    {
        GetAppleScoreWindow window = UIManager.GetUI<GetAppleScoreWindow>();
        if (window != null)
        {
            CloseUI<GetAppleScoreWindow>();
        }
    }
    public void OpenStageGoWindow(object[] args = null)
    {
        OpenUI<StageGoWindow>();
    }
    public void CloseStageGoWindow(object[] args = null)
    {
        StageGoWindow window = UIManager.GetUI<StageGoWindow>();
        if (window != null)
        {
            CloseUI<StageGoWindow>();
        }
    }
    public void OpenChestOpenWindow(object[] args = null)
    {
        OpenUI<ChestOpenWindow>();
    }
    public void CloseChestOpenWindow(object[] args = null)
    {
        CloseUI<ChestOpenWindow>();
    }
    internal void OpenLevelWindow()
    {
        OpenUI<NewLevelWindow>();
    }
    internal void StartGame(int lv = 1)
    {
        // Set before entering because GameingStatus reads curr_lv in OnEnterStatus.
        GameingStatus.curr_lv = lv;
        ApplicationStatusManager.EnterStatus<GameingStatus>();
    }
    internal void OpenShopWindow()
    {
        // Both close calls do nothing when their window is absent, so the shop can open from any
        // menu state.
        CloseBagWindow();
        CloseLevelInfoWindow();
        OpenUI<ShopWindow>();
    }
    internal void CloseShopWindow()
    {
        CloseUI<ShopWindow>();
    }
    internal void CloseDailyRewardWindow()
    {
        CloseUI<DailyRewardWindow>();
    }

    internal void OpenDailyRewardWindow()
    {
        // Unlike the other open methods, this calls UIManager.OpenUIWindow directly instead of
        // OpenUI.
        UIManager.OpenUIWindow<DailyRewardWindow>();
    }
    public static bool iscom4agin = false;
}
