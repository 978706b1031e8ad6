/*
 * Builds a stage from the first wave of a level's map. It first returns the previous scene to the
 * pool, then places the ground and the player. It then creates one pooled object and one head per
 * grid cell, except for two skipped ids, and registers each under a new id. GetObjectID finds
 * objects by that id, and DestroyWorld returns everything to the pool. The camera rig is
 * registered separately and DestroyWorld leaves it alone.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the stage's scene from the level map (ground, player, monsters with their head info)
/// and keeps the camera rig.
/// </summary>
public class BuildWorld
{
    private static readonly BuildWorld _inst = new BuildWorld();
    public static BuildWorld GetInstence()
    {
        return _inst;
    }

    public enum Event4Game
    {
        Clock,
        monsterdie,
        AddScore,
        AdClose
    }
    public delegate void AcFun();

    CameraMove cameras;
    GameObject around;
    Player player;
    Dictionary<int, SceneObject> objects = new Dictionary<int, SceneObject>();
    List<GameObject> heads = new List<GameObject>();
    /// <summary>
    /// Never reset, so ids stay unique across rebuilds and an old id finds nothing afterwards.
    /// </summary>
    int last_id;

    public void Build(int lv)
    {
        DestroyWorld();
        var map = LevelInfo.GetInstence().GetMapInfo(lv);
        around = GameObjectManager.CreateGameObjectByPool("MOD_around_00");
        player = GameObjectManager.CreateGameObjectByPool("MOD_player").GetComponent<Player>();
        // Centres the player on the grid: a 5 by 7 map puts it at (2, 0, 3).
        player.transform.position = new Vector3((map.m_x_pos - 1) / 2f, 0, (map.m_y_pos - 1) / 2f);
        string[,] cells = map.all_monster_data[0];
        for (int i = 0; i < map.m_x_pos; i++)
        {
            for (int j = 0; j < map.m_y_pos; j++)
            {
                string id = cells[i, j];
                // These ids get no object; Game.StartGame skips the same two when counting live
                // monsters, so the two counts agree.
                if (id == "2000" || id == "3000")
                    continue;
                string prefab = PlayerModel.GetInstence().MonsterData().GetLineFromKey(id).GetString("prefab");
                SceneObject so = GameObjectManager.CreateGameObjectByPool(prefab).GetComponent<SceneObject>();
                so.id = ++last_id;
                // Cell [i, j] stands at x = i and z = j, one unit apart.
                so.transform.position = new Vector3(i, 0, j);
                objects[so.id] = so;
                HeadInfo head = GameObjectManager.CreateGameObjectByPool("Head_Info").GetComponent<HeadInfo>();
                head.id = so.id;
                // A pooled head has run Start already, so its owner is set here too.
                head.owner = so;
                heads.Add(head.gameObject);
            }
        }
    }

    public Player GetPlayer()
    {
        return player;
    }

    public SceneObject GetObjectID(int id)
    {
        SceneObject so;
        // An unknown id leaves so null, and null is returned.
        objects.TryGetValue(id, out so);
        return so;
    }

    public void DestroyWorld()
    {
        if (around != null)
            GameObjectManager.DestroyGameObjectByPool(around);
        if (player != null)
            GameObjectManager.DestroyGameObjectByPool(player.gameObject);
        foreach (SceneObject so in objects.Values)
            GameObjectManager.DestroyGameObjectByPool(so.gameObject);
        foreach (GameObject go in heads)
            GameObjectManager.DestroyGameObjectByPool(go);
        // Nulled and cleared so that a second DestroyWorld, such as the one Build starts with,
        // does not return the same objects again.
        around = null;
        player = null;
        objects.Clear();
        heads.Clear();
    }

    public CameraMove GetCameras()
    {
        return cameras;
    }

    /// <summary>
    /// Registers the rig; where it stands now is the play position SetGamePos returns to.
    /// </summary>
    public CameraMove GetCameras(CameraMove rig)
    {
        cameras = rig;
        rig.gamePos = rig.transform.position;
        return rig;
    }
}
