/*
 * On entry it loads tip config, initializes purchasing, the SDK layer and ads, opens the login
 * window and starts bgm1. It builds a "MID|" and a "GameCenter|" login string from saved values.
 * It dispatches Logining directly only when neither saved value is "0". Otherwise it runs
 * GameCenter.Login, which on success saves the user id and enters MainMenuStatus, and on failure
 * dispatches "0".
 */
using DataSpace;
public class LoginStatus : IApplicationStatus

{
    public override void OnExitStatus()
    {
       
    }

    public override void OnEnterStatus()
    {
        CfgData.TipsData();
        
        IOSPurchasing.GetInstence().Init();
        SDKManager.Init();
        string midlogin = "MID|" + PlayerModel.GetInstence().LoadInfoString("MID");
        string centerlogin = "GameCenter|" + PlayerModel.GetInstence().LoadInfoString("GameCenter");
        // Prefers the MID string unless its saved value is "0": saved MID "0" with GameCenter "g1"
        // gives "GameCenter|g1", while saved MID "42" gives "MID|42" whatever the GameCenter
        // value.
        string mylogin = (midlogin == "MID|0" ? centerlogin : midlogin);
        OpenLoginWindow();
        if (midlogin != "MID|0" && centerlogin != "GameCenter|0")
        {
            UnityEngine.Debug.Log($"===login:>{mylogin}");
            GlobalEvent.DispatchEvent(EnumEvents.Login.Logining, mylogin);
        }
        else {
            GameCenter.Login(delegate () {
                string id = GameCenter.userId;
                UnityEngine.Debug.Log("===>UserID:" + id);
                PlayerModel.GetInstence().SaveInfoString("GameCenter", id);
                ApplicationStatusManager.EnterStatus<MainMenuStatus>();
            }, delegate () {
                UnityEngine.Debug.Log("===>LoginFaild===");
                GlobalEvent.DispatchEvent(EnumEvents.Login.Logining, "0");
            });
        }
        // Reapplies the stored music setting before bgm1 starts.
        PlayerModel.SetMusic(PlayerModel.GetMusic());
        AudioManager.PlayMusic2D("bgm1");
        AD.GetInstence().ADInit();


    }

    public void OpenLoginWindow()
    {
        OpenUI<LoginWindow>();
    }
}
