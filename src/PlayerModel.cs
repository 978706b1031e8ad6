/*
 * Keeps the player's item counts and sign-in progress in PlayerPrefs and applies the config tables
 * to them. The hero is loaded lazily on first access. Each change through SetItem or SetSign
 * writes the whole hero back at once. Shop purchases and daily rewards both read an item list and
 * a matching count list from a table row and add them through GiveItems. SetSign dispatches
 * RefShop so the top bar shows the new counts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's saved state (a Hero), the config tables and the shop, sign and item rules.
/// </summary>
public class PlayerModel
{
    public enum ModelEvents
    {
        Sign
    }
    public enum DataType
    {
        sign,
        shop
    }
    /// <summary>
    /// Values are the pay item ids of ShopData.
    /// </summary>
    public enum MoneyType
    {
        Cash = 3595,
        Ad = 3596,
        Heart = 3597,
        Diamond = 3598,
        Gold = 3599
    }
    /// <summary>
    /// The shop tab that sells each money.
    /// </summary>
    public enum MoneyTips
    {
        Diamond = 2,
        Gold = 3,
        Heart = 4
    }
    public delegate bool MFilterFun(int id);
    public delegate void BuyFun(string shopid, MoneyType mt);

    static readonly PlayerModel _inst = new PlayerModel();
    public static PlayerModel GetInstence()
    {
        return _inst;
    }

    Hero _hero;
    /// <summary>
    /// The saved player, loaded on first use if InitPlayerModel has not run yet.
    /// </summary>
    public Hero hero
    {
        get
        {
            if (_hero == null)
            {
                // Reading hero before InitPlayerModel has run loads it here instead of returning
                // null.
                InitPlayerModel();
            }
            return _hero;
        }
    }

    public int LoadInfo(string key)
    {
        return PlayerPrefs.GetInt(key, 0);
    }
    public void SaveInfo(string key, int val)
    {
        PlayerPrefs.SetInt(key, val);
    }
    public string LoadInfoString(string key)
    {
        return PlayerPrefs.GetString(key, "0");
    }
    public void SaveInfoString(string key, string val)
    {
        PlayerPrefs.SetString(key, val);
    }
    public int GetTimeStap()
    {
        return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }
    internal static string Today()
    {
        // Local short date in the current culture, compared as a string to tell whether a saved
        // day is today.
        return DateTime.Now.ToString("d");
    }

    public DataTable SignData() { return DataManager.GetData("SignData"); }
    public DataTable DailyRewardData() { return DataManager.GetData("DailyRewardData"); }
    public DataTable ShopData() { return DataManager.GetData("ShopData"); }
    public DataTable ItemData() { return DataManager.GetData("ItemData"); }
    public DataTable MonsterData() { return DataManager.GetData("MonsterData"); }
    public DataTable SceneObjectData() { return DataManager.GetData("SceneObjectData"); }
    public DataTable SetData() { return DataManager.GetData("SetData"); }

    /// <summary>
    /// Loads the saved player: items as "id:num,...", the signed days and the last sign date.
    /// </summary>
    public void InitPlayerModel()
    {
        _hero = new Hero();
        _hero.last_signday = LoadInfo("HERO_SIGNDAY");
        _hero.last_signday_string = LoadInfoString("HERO_SIGNDATE");
        foreach (string s in LoadInfoString("HERO_ITEM").Split(','))
        {
            string[] kv = s.Split(':');
            // A saved "3597:2,3599:100" gives 2 of item 3597 and 100 of 3599; an absent key reads
            // as "0", which has no colon and is skipped, leaving the bag empty.
            if (kv.Length == 2)
            {
                _hero.item[kv[0]] = int.Parse(kv[1]);
            }
        }
    }
    void SaveHero()
    {
        SaveInfo("HERO_SIGNDAY", hero.last_signday);
        SaveInfoString("HERO_SIGNDATE", hero.last_signday_string);
        List<string> ls = new List<string>();
        foreach (var kv in hero.item)
        {
            ls.Add(kv.Key + ":" + kv.Value);
        }
        // Written in the same id:num form that InitPlayerModel parses.
        SaveInfoString("HERO_ITEM", string.Join(",", ls));
    }

    /// <summary>
    /// Adds num of the item (negative spends).
    /// </summary>
    public void SetItem(string id, int num)
    {
        // A missing id starts at 0; nothing here stops a count from going below zero, so Buy and
        // StageContinue check first.
        hero.item[id] = GetItemNum(id) + num;
        SaveHero();
    }
    public int GetItemNum(string id)
    {
        int n;
        hero.item.TryGetValue(id, out n);
        return n;
    }
    internal void GiveItems(string ids, string nums)
    {
        // The two lists pair by position and need the same number of entries.
        string[] i = ids.Split(','), n = nums.Split(',');
        for (int k = 0; k < i.Length; k++)
        {
            SetItem(i[k], int.Parse(n[k]));
        }
    }

    /// <summary>
    /// Rows of dt but skip, in id order, whose key column passes fun.
    /// </summary>
    static List<SingleData> Filter(DataTable dt, MFilterFun fun, string key, string skip)
    {
        List<SingleData> ls = new List<SingleData>();
        foreach (string id in dt.TableIDs)
        {
            if (id != skip && fun(dt[id].GetInt(key)))
            {
                ls.Add(dt[id]);
            }
        }
        // Sorted by the numeric id column, not by table order.
        ls.Sort((a, b) => a.GetInt("id").CompareTo(b.GetInt("id")));
        return ls;
    }
    public List<SingleData> GetSingleFilter(MFilterFun fun, string key)
    {
        return Filter(DailyRewardData(), fun, key, null);
    }
    public List<SingleData> GetShopFilter(MFilterFun fun, string key)
    {
        // Row "0" is never listed as a shop item.
        return Filter(ShopData(), fun, key, "0");
    }

    public int GetSignDay()
    {
        // Wraps around the reward rows: with 7 rows and 9 days signed, the next reward is row 2.
        return hero.last_signday % DailyRewardData().Count;
    }
    public bool GetCanSign()
    {
        // True until a sign is saved with today's date; SetSign itself does not check it.
        return hero.last_signday_string != Today();
    }
    public void SetSign()
    {
        // The reward is picked by its position in the id-sorted list of all daily rows.
        SingleData sd = GetSingleFilter(id => true, "id")[GetSignDay()];
        GiveItems(sd.GetString("item_id"), sd.GetString("item_num"));
        hero.last_signday++;
        hero.last_signday_string = Today();
        SaveHero();
        GlobalEvent.DispatchEvent(EnumEvents.Shop.RefShop);
    }

    public void GetAwardListNum(DataType type, string id, out string[] ids, out string[] nums)
    {
        SingleData sd = (type == DataType.sign ? DailyRewardData() : ShopData()).GetLineFromKey(id);
        ids = sd.GetString("item_id").Split(',');
        nums = sd.GetString("item_num").Split(',');
    }

    /// <summary>
    /// Cash goes to cash; else spends cost of the pay item and gives the row's items (ok), or fail.
    /// </summary>
    public void Buy(string shopid, BuyFun ok, BuyFun fail, BuyFun cash)
    {
        SingleData sd = ShopData().GetLineFromKey(shopid);
        string pay = sd.GetString("pay");
        // The pay column is an item id that doubles as a MoneyType value.
        MoneyType mt = (MoneyType)int.Parse(pay);
        if (mt == MoneyType.Cash)
        {
            // Real-money rows spend nothing here; the cash callback takes over.
            cash(shopid, mt);
            return;
        }
        int cost = sd.GetInt("cost");
        // With a cost of 50 and 40 held, this fails and changes nothing; with 60 held, 10 remain
        // and the row's items are given.
        if (GetItemNum(pay) < cost)
        {
            fail(shopid, mt);
            return;
        }
        SetItem(pay, -cost);
        GiveItems(sd.GetString("item_id"), sd.GetString("item_num"));
        ok(shopid, mt);
    }

    /// <summary>
    /// Each heart held is one revive.
    /// </summary>
    public int GetFreeLvRevive(int lv)
    {
        // The level is not used: any level returns the heart count.
        return GetItemNum(((int)MoneyType.Heart).ToString());
    }

    public static bool GetMusic()
    {
        // Stored as an off flag, so an absent key means the music is on.
        return PlayerPrefs.GetInt("MUSIC_OFF", 0) == 0;
    }
    public static void SetMusic(bool on)
    {
        PlayerPrefs.SetInt("MUSIC_OFF", on ? 0 : 1);
        // The volume changes at once as well as being saved.
        AudioManager.s_MusicVolume = on ? 1 : 0;
    }
    public static bool GetVibrate()
    {
        return PlayerPrefs.GetInt("VIBRATE_OFF", 0) == 0;
    }
    public static void SetVibrate(bool on)
    {
        PlayerPrefs.SetInt("VIBRATE_OFF", on ? 0 : 1);
    }
}
