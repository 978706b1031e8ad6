// Stand-in for the UI framework's resources, pools, data tables, audio, guide and SDK manager.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

// A prefab read from Resources/Prefabs/<name>.txt: a line per object, "<path> <Component>".
public class Prefab : UnityEngine.Object
{
    internal readonly List<(string path, string component)> lines = new List<(string, string)>();
}

public static class ResourceManager
{
    static readonly Dictionary<string, Prefab> prefabs = new Dictionary<string, Prefab>();

    static Prefab LoadPrefab(string name)
    {
        if (prefabs.TryGetValue(name, out var p)) return p;
        p = new Prefab { name = name };
        var file = Path.Combine(AppContext.BaseDirectory, "Resources", "Prefabs", name + ".txt");
        if (File.Exists(file))
            foreach (var line in File.ReadAllLines(file).Where(l => l.Trim().Length > 0))
            {
                var parts = line.Trim().Split(' ');
                p.lines.Add((parts[0], parts[1]));
            }
        return prefabs[name] = p;
    }

    // Art is a blank placeholder sprite with the asked name; anything else is a prefab.
    public static T Load<T>(string name) where T : UnityEngine.Object
    {
        if (typeof(T) == typeof(Sprite)) return new Sprite(name) as T;
        return LoadPrefab(name) as T;
    }

    internal static GameObject Instantiate(string name)
    {
        var root = new GameObject(name);
        foreach (var (path, component) in LoadPrefab(name).lines)
        {
            var go = root;
            if (path != ".")
                foreach (var part in path.Split('/'))
                {
                    var t = go.transform.children.FirstOrDefault(c => c.name == part);
                    if (t == null)
                    {
                        t = new GameObject(part).transform;
                        t.SetParent(go.transform);
                    }
                    go = t.gameObject;
                }
            var type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetTypes().FirstOrDefault(x => x.Name == component && typeof(Component).IsAssignableFrom(x))).FirstOrDefault(x => x != null)
                ?? throw new InvalidOperationException("no component " + component);
            if (go.components.All(c => c.GetType() != type)) go.AddComponent(type);
        }
        foreach (var ui in root.components.OfType<UIBase>()) ui.Register(root);
        return root;
    }
}

public static class GameObjectManager
{
    static readonly Dictionary<string, List<GameObject>> pools = new Dictionary<string, List<GameObject>>();

    static List<GameObject> Pool(string name)
    {
        if (!pools.TryGetValue(name, out var pool)) pools[name] = pool = new List<GameObject>();
        pool.RemoveAll(g => g == null);
        return pool;
    }

    public static int PoolCount(string name) => Pool(name).Count;

    public static GameObject CreateGameObjectByPool(string name, GameObject parent = null, bool isSetActive = true)
    {
        var pool = Pool(name);
        GameObject go;
        if (pool.Count > 0) { go = pool[0]; pool.RemoveAt(0); }
        else go = ResourceManager.Instantiate(name);
        go.poolName = name;
        go.transform.SetParent(parent?.transform);
        go.SetActive(isSetActive);
        return go;
    }

    public static void DestroyGameObjectByPool(GameObject go, float delay = 0)
    {
        void Return()
        {
            if (go == null) return;
            go.SetActive(false);
            go.transform.SetParent(null);
            var pool = Pool(go.poolName ?? go.name);
            if (!pool.Contains(go)) pool.Add(go);
        }
        if (delay > 0) Timer.DelayCallBack(delay, o => Return());
        else Return();
    }

    public static void CleanPoolByName(string name)
    {
        foreach (var go in Pool(name)) UnityEngine.Object.Destroy(go);
        pools.Remove(name);
    }
}

public class SingleData : Dictionary<string, string>
{
    public string GetString(string key) => this[key];
    public int GetInt(string key) => int.Parse(this[key], CultureInfo.InvariantCulture);
    public float GetFloat(string key) => float.Parse(this[key], CultureInfo.InvariantCulture);
    public bool GetBool(string key) => this[key].Trim().ToLowerInvariant() is "true" or "1";
}

public class DataTable : Dictionary<string, SingleData>
{
    public List<string> TableIDs = new List<string>();
    public SingleData GetLineFromKey(string key) => key != null && TryGetValue(key, out var sd) ? sd : null;
}

// Tables are tab-separated text: the first line names the columns, the first column is the key.
public static class DataManager
{
    static readonly Dictionary<string, DataTable> tables = new Dictionary<string, DataTable>();

    public static DataTable GetData(string name)
    {
        if (tables.TryGetValue(name, out var table)) return table;
        table = new DataTable();
        var lines = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "Data", name + ".txt"))
            .Where(l => l.Trim().Length > 0).ToArray();
        var columns = lines[0].TrimEnd('\r').Split('\t');
        foreach (var line in lines.Skip(1))
        {
            var cells = line.TrimEnd('\r').Split('\t');
            var sd = new SingleData();
            for (int i = 0; i < columns.Length; i++) sd[columns[i]] = i < cells.Length ? cells[i] : "";
            table[cells[0]] = sd;
            table.TableIDs.Add(cells[0]);
        }
        return tables[name] = table;
    }
}

// There is no sound device: each call logs what it would play.
public static class AudioManager
{
    public static float s_SoundVolume = 1, s_MusicVolume = 1;
    public static void PlayMusic2D(string name) => Debug.Log("[music] " + name);
    public static void PlaySound2D(string name) => Debug.Log("[sound] " + name);
}

// The project ships no guide steps: starting the guide only marks it started.
public class GuideSyetem
{
    public static readonly GuideSyetem Instance = new GuideSyetem();
    public bool IsStart;
    public void Start()
    {
        IsStart = true;
        Debug.Log("guide started");
    }
}

public static class SDKManager
{
    public static void Init() => Debug.Log("SDKManager: no SDK is configured here");
}
