/*
 * Holds player data as public fields with no behaviour: growth and attribute values, active buffs
 * with their end times, healthpower with its cap and refill fields, stage stars, item counts and
 * ad counters.
 */
using System.Collections.Generic;


public class Hero
{
    public int id;
    public int GrowUp_power;
    public float GrowUp_speed;
    public int GrowUp_life;
    public float GrowUp_gain_money;
    public float GrowUp_gain_score;

    public int ATTR_power;
    public int ATTR_hp;
    public float ATTR_speed;

    public int BUFF_sight;
    public int BUFF_operation_reverse;
    public float BUFF_speed;
    public float BUFF_power;
    public int BUFF_Invincible;
    public int last_signday;
    public string last_signday_string;

    public int healthpower;
    public int maxhealthpower = 10;
    public int healthpower_rev_time = 1200;
    public int heal_rev_time;
    public int heal_rem_time = -1;

    /// <summary>
    /// Collections are created with the object, so they start empty rather than null.
    /// </summary>
    public List<int> ALL_BUFF = new List<int>();
    public Dictionary<int, float> ALL_BUFF_END_TIME = new Dictionary<int, float>();
    public SingleData player_sd;
    public int clear_stage;

    public string cfgid = "0";
    public Dictionary<int, int> stage_star = new Dictionary<int, int>();
    public Dictionary<string, int> item = new Dictionary<string, int>();
    public int max_normal_stage = 2000;
    //广告相关
    public string ADResetDay;
    public int ADDayTime;
    public int ADPlayCD;
}
