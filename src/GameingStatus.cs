/*
 * Runs one level of play as an application status. On entry it collects window names and the
 * prefab names of the current level's monsters, and shows the loading window for them. Only after
 * loading does it subscribe its handlers to the GameEvent values, build the world, place the
 * camera and start the game, then open the UI on timers. On exit it unsubscribes the same
 * handlers, destroys both worlds and cleans the pools named in the list built on entry. Retry and
 * Next_lv enter this status again, while Lose offers a revive before the failure window.
 */
using System.Collections.Generic;

public class GameingStatus : IApplicationStatus
{
    /// <summary>
    /// Set on entry and cleared on exit; Lose does nothing while it is false.
    /// </summary>
    public static bool isingame;
    public enum GameEvent
    {
        Win,
        Lose,
        Retry,
        Next_lv,
        TimeUp
    }
    /// <summary>
    /// Level loaded by the next entry; it is static so MainMenuStatus.StartGame and Next_lv can set
    /// it before calling EnterStatus.
    /// </summary>
    public static int curr_lv = 1;
    /// <summary>
    /// Built in OnEnterStatus and passed to UnLoadRes in OnExitStatus, so the pools cleaned are the
    /// ones named for loading.
    /// </summary>
    List<string> res;
    public override void OnExitStatus()
    {
        isingame = false;
        GlobalEvent.RemoveEvent(GameEvent.Win,Win);
        GlobalEvent.RemoveEvent(GameEvent.Lose,Lose);
        GlobalEvent.RemoveEvent(GameEvent.TimeUp, TimeUp);
        GlobalEvent.RemoveEvent(GameEvent.Next_lv,Next_lv);
        GlobalEvent.RemoveEvent(GameEvent.Retry,Retry);
        BuildWorld.GetInstence().DestroyWorld();
        Game.GetInstence().DestroyWorld();
        // UnLoadRes removes duplicates first, so the effect names repeated for each monster are
        // cleaned once.
        LoadManager.GetInstance().UnLoadRes(res);
    }

    /// <summary>
    /// Scans only matrix 0 over m_x_pos by m_y_pos cells, skips the ids "2000" and "3000", and adds
    /// the prefab of every other cell, so a prefab appears once for each cell that uses it.
    /// </summary>
    public List<string> GetLevelRes()
    {
        var lvInfo = LevelInfo.GetInstence().GetMapInfo(curr_lv);
        int x = lvInfo.m_x_pos;

        int y = lvInfo.m_y_pos;

        SingleData sd = null;
        List<string> res = new List<string>();
        string prefab = null;
        for (int i = 0; i < x; i++)
        {
            for (int j = 0; j < y; j++)
            {
                string id = lvInfo.all_monster_data[0][i,j];
                if (id != "2000" && id != "3000") {
                    sd = PlayerModel.GetInstence().MonsterData().GetLineFromKey(id);
                    prefab = sd.GetString("prefab");
                    res.Add(prefab);
                }
                
                
            }
        }
        return res;
    }

    /// <summary>
    /// Same scan as GetLevelRes, but over one matrix for each entry of monsterCondition, and each
    /// kept cell also adds three fixed names. For example, two matrices with three kept cells each
    /// add 6 × 4 = 24 names. Matrix 0 is listed by both methods, and UnLoadRes removes the
    /// duplicates.
    /// </summary>
    public List<string> GetLevelMonsterRes() {
        var lvInfo = LevelInfo.GetInstence().GetMapInfo(curr_lv);
        int x = lvInfo.m_x_pos;
        int y = lvInfo.m_y_pos;
        SingleData sd = null;
        List<string> res = new List<string>();
        string prefab = null;
        for (int m = 0; m < lvInfo.monsterCondition.Length; m++) {
            var matrix = lvInfo.all_monster_data[m];
            for (int i = 0; i < x; i++) {
                for (int j = 0; j < y; j++) {
                    string id = matrix[i, j];
                    if (id != "2000" && id != "3000") {
                        sd = PlayerModel.GetInstence().MonsterData().GetLineFromKey(id);
                        prefab = sd.GetString("prefab");
                        res.Add(prefab);

                        res.Add("EFX_res_landing");
                        res.Add("EFX_res_landingsmoke");
                        res.Add("Head_Info");
                    }
                }
            }
        }
        return res;
    }
    public override void OnEnterStatus()
    {
        isingame = true;
        // Fixed window and scene names loaded on every entry; the level names are appended after
        // them.
        res = new List<string>() { 
            "VictoriesRequiredWindow",
            "StageGoWindow",
            "GameingWindow",
            "PlayerControlWindow",
            "MOD_around_00"

        };
        res.AddRange(GetLevelRes());

        res.AddRange(GetLevelMonsterRes());
        // Everything in this callback runs only after the loading window has loaded the list, so
        // these handlers are not subscribed while loading.
        LoadManager.GetInstance().ShowLoading(res, delegate () {
            GlobalEvent.AddEvent(GameEvent.Win, Win);
            GlobalEvent.AddEvent(GameEvent.Lose, Lose);
            GlobalEvent.AddEvent(GameEvent.TimeUp, TimeUp);
            GlobalEvent.AddEvent(GameEvent.Next_lv, Next_lv);
            GlobalEvent.AddEvent(GameEvent.Retry, Retry);
            BuildWorld.GetInstence().Build(curr_lv);
            Player player = BuildWorld.GetInstence().GetPlayer();
            // The camera starts 28 units above and 12.3 units behind the player, and SetLerp is
            // given the player's position as target with factor 0.05.
            var pos = player.transform.position+ 28 * UnityEngine.Vector3.up  + 12.3f * UnityEngine.Vector3.back;
            var cam=BuildWorld.GetInstence().GetCameras();
            cam.transform.position = pos;
            cam.SetLerp(pos, player.transform.position , 0.05f) ;
            Game.GetInstence().StartGame(curr_lv);
            
            // After loading: at 1 s VictoriesRequiredWindow opens; at 1.5 s the camera moves to
            // its game position; at 3.2 s that window closes and GameingWindow and
            // PlayerControlWindow open.
            Timer.DelayCallBack(1, delegate (object[] r) {
                OpenVictoriesRequiredWindow();
            });
            Timer.DelayCallBack(1.5f, delegate (object[] r) {
                BuildWorld.GetInstence().GetCameras().SetGamePos();
            });
            Timer.DelayCallBack(3.2f, delegate (object[] r) {
                CloseVictoriesRequiredWindow();
                OpenGameingWindow();
                OpenPlayerControlWindow();
                
            });

        }, 0, -1, "Loading", true);
    }
    public void TimeUp(object[] args) { }
    public void Retry(object[] args) 
    {
        // curr_lv is left unchanged, so the same level loads again.
        ApplicationStatusManager.EnterStatus<GameingStatus>();
    }
    public void Next_lv(object[] args)
    {
        // curr_lv advances only while it is below the number of maps under "allNormalMapInfo".
        // With 20 maps, level 19 moves to 20, but at level 20 nothing happens and no status change
        // follows.
        int mapNum = LevelInfo.GetAllMapNum("allNormalMapInfo");
        if (mapNum > curr_lv) {
            curr_lv++;
            ApplicationStatusManager.EnterStatus<GameingStatus>();
        }
        
    }
    public void OpenGameingWindow()
    {
        OpenUI<GameingWindow>();
    }
    public void OpenPlayerControlWindow()
    {
        OpenUI<PlayerControlWindow>();
    }
    public void CloseGameingWindow()
    {
        CloseUI<GameingWindow>();
    }
    public void ClosePlayerControlWindow()
    {
        CloseUI<PlayerControlWindow>();
    }
    public void Lose(object[] args = null)
    {
        if (!isingame)
        {
            return;
        }

        // The confirm path tries a revive: through an ad when one can play and this level's free
        // revive count is below 1, otherwise straight through ContinueGame; if that is refused,
        // the shop opens on the heart tab. Cancelling shows the failure window once.
        AlterManager.GetInstence().InsufficientAlter("gameing", delegate () {
            int playcount = PlayerModel.GetInstence().GetFreeLvRevive(curr_lv);
            bool canAd = AD.GetInstence().ADCanRevive();
            if (canAd && playcount < 1)
            {
                AD.GetInstence().ADRevive(delegate () {
                    // Both callbacks are empty here, so after the ad the result of StageContinue
                    // changes nothing further in this method.
                    ApplicationStatusManager.GetStatus<GameingStatus>().ContinueGame(delegate () {

                    },
            delegate () {

            });
                });
            }
            else
            {
                ApplicationStatusManager.GetStatus<GameingStatus>().ContinueGame(delegate () {

        },
            delegate () {
                // The tab index is stored in ShopWindow.defindx before OpenShopWindow runs, and
                // OpenShopWindow also closes the bag and level-info windows.
                ShopWindow.defindx = (int)PlayerModel.MoneyTips.Heart;
                ApplicationStatusManager.GetStatus<MainMenuStatus>().OpenShopWindow();
            });
            }
        
        }, delegate () {
            FailureWindow window = UIManager.GetUI<FailureWindow>();
            // Checking first keeps a repeated Lose from stacking a second failure window.
            if (window == null) {
                window = OpenUI<FailureWindow>();
            };
        });

    }
    public void CloseLose(object[] args = null)
    {
        CloseUI<FailureWindow>();
    }
    public void Win(object[] args = null)
    {
        OpenUI<WinWindow>();
    }
    public void CloseWinWindow()
    {
        // Closes only when present, so it can be called with no WinWindow open.
        WinWindow window = UIManager.GetUI<WinWindow>();
        if (window != null)
        {
            CloseUI<WinWindow>();
        } 
    }
    public void OpenPauseWindow()
    {
        OpenUI<PauseWindow>();
    }
    public void ClosePauseWindow()
    {
        CloseUI<PauseWindow>();
    }
    public void OpenVictoriesRequiredWindow()
    {
        OpenUI<VictoriesRequiredWindow>();
    }
    public void CloseVictoriesRequiredWindow()
    {
        CloseUI<VictoriesRequiredWindow>();
    }

    /// <summary>
    /// StageContinue decides the outcome; exactly one of ok or cancel runs, and null callbacks are
    /// skipped.
    /// </summary>
    public void ContinueGame(BuildWorld.AcFun ok, BuildWorld.AcFun cancel,bool isAD = false)
    {
        // isAD is passed straight through; the calls in Lose leave it false.
        if (Game.GetInstence().StageContinue(isAD))
        {
            if (ok != null)
            {
                ok();
            }
        }
        else {
            if (cancel != null)
            {
                cancel();
            }
        }
        
       
    }
}
