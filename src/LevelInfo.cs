/*
 * Parses level text files into MapInfo objects and caches them by file name, so each file is read
 * once. GetMapInfo always reads the normal map file, and GetAllMapNum counts a file's levels. The
 * parser walks the lines in order. A map line starts a level, a wave line starts a new matrix for
 * that level, plain lines fill that matrix row by row, and win lines add to the goal.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

/// <summary>
/// One level's map: grid size, one monster matrix per wave, the win goal and the time.
/// </summary>
public class MapInfo
{
    public int lv;
    public int m_x_pos;
    public int m_y_pos;
    public List<string[,]> all_monster_data = new List<string[,]>();
    public string[] monsterCondition = new string[0];
    public Game.WinType wintype;
    public List<string> win_keys = new List<string>();
    public List<int> win_nums = new List<int>();
    public int time;
}

/// <summary>
/// Reads Resources/Data/name.txt: "map lv x y wintype seconds", per wave "wave condition" and y
/// rows of x cells, then "win key count" lines.
/// </summary>
public class LevelInfo
{
    static readonly LevelInfo _inst = new LevelInfo();
    public static LevelInfo GetInstence()
    {
        return _inst;
    }

    static readonly Dictionary<string, Dictionary<int, MapInfo>> loaded =
        new Dictionary<string, Dictionary<int, MapInfo>>();

    public MapInfo GetMapInfo(int lv)
    {
        // Null when the level is not in the file.
        MapInfo mi;
        Load("allNormalMapInfo").TryGetValue(lv, out mi);
        return mi;
    }

    public static int GetAllMapNum(string name)
    {
        return Load(name).Count;
    }

    static Dictionary<int, MapInfo> Load(string name)
    {
        Dictionary<int, MapInfo> res;
        if (loaded.TryGetValue(name, out res))
        {
            return res;
        }
        // Stored in the cache before parsing, so later calls reuse this dictionary.
        res = loaded[name] = new Dictionary<int, MapInfo>();
        MapInfo mi = null;
        string[,] wave = null;
        int row = 0;
        string path = Path.Combine(AppContext.BaseDirectory, "Resources", "Data", name + ".txt");
        foreach (string line in File.ReadAllLines(path))
        {
            string[] p = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (p.Length == 0)
            {
                continue;
            }
            switch (p[0])
            {
                case "map":
                    // wintype is parsed by its Game.WinType name, such as Monster or Condition.
                    mi = new MapInfo { lv = int.Parse(p[1]), m_x_pos = int.Parse(p[2]), m_y_pos = int.Parse(p[3]),
                        wintype = (Game.WinType)Enum.Parse(typeof(Game.WinType), p[4]), time = int.Parse(p[5]) };
                    // A repeated lv replaces the earlier map, so it is counted once.
                    res[mi.lv] = mi;
                    break;
                case "wave":
                    wave = new string[mi.m_x_pos, mi.m_y_pos];
                    row = 0;
                    mi.all_monster_data.Add(wave);
                    // One condition per wave, "0" when the wave line gives none.
                    mi.monsterCondition = mi.monsterCondition.Append(p.Length > 1 ? p[1] : "0").ToArray();
                    break;
                case "win":
                    mi.win_keys.Add(p[1]);
                    // win_keys and win_nums stay parallel; Game.StartGame pairs them by index.
                    mi.win_nums.Add(int.Parse(p[2]));
                    break;
                default:
                    for (int i = 0; i < p.Length; i++)
                    {
                        // Tokens fill across x: in a 3 by 2 map the rows "a b c" and "d e f" give
                        // wave[0,0] = a and wave[2,1] = f.
                        wave[i, row] = p[i];
                    }
                    row++;
                    break;
            }
        }
        return res;
    }
}
