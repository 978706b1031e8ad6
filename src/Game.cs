using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The running stage: its win goal, clock, score and stars, and box opening.
/// </summary>
public class Game
{
    private static readonly Game _inst = new Game();
    public static Game GetInstence()
    {
        return _inst;
    }

    public class Boxdata
    {
        public string cfgid;
        public int num;
    }

    public enum WinType
    {
        Monster,
        Condition,
        Boxdienum
    }

    public List<Boxdata> BoxOpen_res = new List<Boxdata>();
    public Action BoxOpen_CallBack;
    public List<string> p_key = new List<string>();
    public WinType StageWintype;
    public int NowLiveMonster;
    public Dictionary<string, int> victorycondition;
    public Dictionary<string, int> boxdienumwin;
    public float now_score_per;
    public int Star;
    public bool joy_need_init;

    int stage_lv;
    int seconds_left;
    TimerEvent clock;

    public void StartGame(int lv)
    {
        var map = LevelInfo.GetInstence().GetMapInfo(lv);
        stage_lv = lv;
        StageWintype = map.wintype;
        p_key = new List<string>(map.win_keys);
        var goal = new Dictionary<string, int>();
        for (int i = 0; i < map.win_keys.Count; i++)
        {
            goal[map.win_keys[i]] = map.win_nums[i];
        }
        victorycondition = StageWintype == WinType.Condition ? goal : null;
        boxdienumwin = StageWintype == WinType.Boxdienum ? goal : null;
        NowLiveMonster = 0;
        for (int i = 0; i < map.m_x_pos; i++)
        {
            for (int j = 0; j < map.m_y_pos; j++)
            {
                string id = map.all_monster_data[0][i, j];
                if (id != "2000" && id != "3000")
                    NowLiveMonster++;
            }
        }
        now_score_per = 0;
        Star = 0;
        ApplicationStatusManager.GetStatus<MainMenuStatus>().OpenStageGoWindow();
        StartClock(map.time);
    }

    /// <summary>
    /// Revives the stage: unless paid by an ad it costs one heart. The clock restarts from the
    /// level's time.
    /// </summary>
    public bool StageContinue(bool isAD)
    {
        if (!isAD)
        {
            string heart = ((int)PlayerModel.MoneyType.Heart).ToString();
            if (PlayerModel.GetInstence().GetItemNum(heart) < 1)
                return false;
            PlayerModel.GetInstence().SetItem(heart, -1);
        }
        StartClock(LevelInfo.GetInstence().GetMapInfo(stage_lv).time);
        return true;
    }

    public void StageLoseReal()
    {
        StopClock();
    }

    public void DestroyWorld()
    {
        StopClock();
        StageWintype = WinType.Monster;
        p_key = new List<string>();
        victorycondition = null;
        boxdienumwin = null;
        NowLiveMonster = 0;
        now_score_per = 0;
        Star = 0;
    }

    /// <summary>
    /// Counts down once a second; the timer does not ignore the time scale, so a pause stops it.
    /// </summary>
    void StartClock(int seconds)
    {
        StopClock();
        seconds_left = seconds;
        clock = Timer.AddTimer(1, false, -1, "GameClock", Tick);
    }

    void StopClock()
    {
        if (clock != null)
            Timer.DestroyTimer(clock);
        clock = null;
    }

    void Tick(object[] objs)
    {
        seconds_left--;
        GlobalEvent.DispatchEvent(BuildWorld.Event4Game.Clock, (float)seconds_left);
        if (seconds_left > 0)
            return;
        StopClock();
        GlobalEvent.DispatchEvent(GameingStatus.GameEvent.TimeUp);
        GlobalEvent.DispatchEvent(GameingStatus.GameEvent.Lose);
    }

    /// <summary>
    /// Spends one of the box item and gives what its box_id / box_num columns list.
    /// </summary>
    public void BoxOpenSilent(string itemid)
    {
        PlayerModel pm = PlayerModel.GetInstence();
        SingleData box = pm.ItemData().GetLineFromKey(itemid);
        string[] ids = box.GetString("box_id").Split(',');
        string[] nums = box.GetString("box_num").Split(',');
        pm.SetItem(itemid, -1);
        BoxOpen_res = new List<Boxdata>();
        for (int i = 0; i < ids.Length; i++)
        {
            Boxdata d = new Boxdata();
            d.cfgid = ids[i];
            d.num = int.Parse(nums[i]);
            pm.SetItem(d.cfgid, d.num);
            BoxOpen_res.Add(d);
        }
    }

    /// <summary>
    /// The main windows' entrance: a short fade in while sliding up into place.
    /// </summary>
    public void UIAnimMain(GameObject go)
    {
        AnimSystem.StopAnim(go);
        AnimSystem.UguiAlpha(go, 0, 1, 0.2f);
        AnimSystem.UguiMove(go, Vector3.down * 150, Vector3.zero, 0.3f, 0, InterpType.OutBack);
    }
}
