/*
 * Turns a level's placeholder hierarchy into a playable scene. InitSceneObjects looks up fixed
 * anchors by name. BuildScene walks every child transform. Structural nodes are skipped, apart
 * from recording camera, terrain and breakable-object anchors. Every other node becomes a spawn
 * slot whose name selects a pooled enemy, a scripted scene object, or a prefab loaded from
 * New/SceneObject. Afterwards a random subset of breakable anchors is filled with map-dependent
 * variants, lightmaps are restored, and the senlinRoot child is statically batched.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


public class MapManager : MonoBehaviour
{
    public Transform startPoint;
    public Transform roadRoot;
    public Transform bossRoot;
    public BossSpawnTrigger bossSpawnTrigger;
    public Transform bossCameraPos;
    public GameObject baseTarget;
    public TerminalTrigger escape;

    public FollowingWall leftAirWall;
    public Transform leftBound;
    public Transform rightAirWall;
    public Transform rightBound;
    public Transform enemySpawnTrigger;
    public MovingTerrain movingTerrain;
    public Transform verticalCameraPos;
    public List<GameObject> specialLifts = new List<GameObject>();
    public List<GameObject> needDestroySceneObjects = new List<GameObject>();
    public ChallengeStartTrigger challengeTrigger;
    public int LiftCount;
    public int ChestCount;

    List<Transform> breakableSceneObjectRoot = new List<Transform>();
    /// <summary>
    /// Variant suffixes for each group of eight map ids: ids 1–8 use row 0, ids 9–16 use row 1, and
    /// so on, so the table covers map ids 1 to 32.
    /// </summary>
    List<List<int>> breakableSceneObjects = new List<List<int>>()
    {
        new List<int>() { 1,2, 3 },
        new List<int>() { 4, 5 },
        new List<int>() { 6, 7 },
        new List<int>() { 8, 9 },
    };

    public void InitSceneObjects()
    {
        roadRoot = transform.Find("RoadRoot");
        bossRoot = transform.Find("BossRoot");
        startPoint = GameObject.Find("StartPoint").transform;
        leftAirWall = GameObject.Find("LeftAirWall").GetComponent<FollowingWall>();
        leftBound = leftAirWall.transform;
        rightAirWall = GameObject.Find("RightAirWall").transform;
        rightBound = rightAirWall.transform;
        specialLifts = new List<GameObject>();
    }


    public void BuildScene()
    {
        // GetComponentsInChildren includes this transform itself, which the filter below skips.
        var comTrans = GetComponentsInChildren<Transform>();
        foreach (var item in comTrans)
        {
            if (item.tag.Equals(TagConst.SceneObject_Pass))
                continue;

            // Order matters: the name and self checks come before item.parent is read. Nodes that
            // match here only register anchors and are not instantiated.
            if (item.name.Contains("Root") || item.name.Equals("StartPoint") ||
                item.Equals(transform) || item.parent.name.Equals("CommonRoot") ||
                item.parent.name.Equals("BossRoot") ||
                item.parent.parent.name.Equals("BossRoot") ||
                item.parent.parent.name.Equals("TriggerRoot") ||
                item.parent.parent.name.Contains("BossSpawn") ||
                item.parent.parent.name.Equals("ForceBattleTrigger") ||
                item.parent.parent.name.Equals("ForceMovingBattlerTrigger") ||
                item.name.Equals("ForceMovingBattlerTrigger")||
                item.name.Equals("TurretGroup")||
                item.name.Equals("BreakableSceneObject"))
            {
                if (!item.name.StartsWith("Endless") && !item.name.StartsWith("Scene") && item.parent.name.Equals("BossRoot") && item.name.Equals("CameraPos"))
                {
                    bossCameraPos = item;
                }
                if (item.name.Equals("RoadRoot") && LevelManager.Instance.GameType == Game_Type_Enum.ForceMoving)
                {
                    movingTerrain = item.GetComponent<MovingTerrain>();
                }
                if (item.name.Equals("CameraPos"))
                {
                    // If several CameraPos nodes match, the last one found in traversal order
                    // wins.
                    if (LevelManager.Instance.GameType == Game_Type_Enum.Vertical || LevelManager.Instance.GameType == Game_Type_Enum.VerticalBoss || LevelManager.Instance.GameType == Game_Type_Enum.ForceMoving)
                    {
                        verticalCameraPos = item;
                    }
                }
                if(item.name.Equals("BreakableSceneObject"))
                {
                    breakableSceneObjectRoot.Add(item);
                }
                continue;
            }

            GameObject instance;

            // Enemy placeholders are named prefab_ai_type. For example, 'Grunt_2_1' spawns pool
            // entry Grunt at the placeholder position and initialises it with AI value 2 and type
            // value 1.
            if (item.parent.name.Equals("EnemyRoot"))
            {
                instance = UIManager.enemySpawnPool.Spawn(item.name.Contains("_") ? item.name.Split('_')[0] : item.name).gameObject;
                instance.transform.position = item.position;
                instance.GetComponent<EnemySpeicalAI>().Init((Enemy_Speical_AI)(int.Parse(item.name.Split('_')[1])), (Enemy_Speical_AI_Type)(int.Parse(item.name.Split('_')[2])));
                continue;
            }

            if (item.tag.Equals(TagConst.SceneObjectScriptable))
            {
                // Names take the form prefab-arg-arg. For example, 'Door-3-open' loads
                // New/SceneObject/Door and passes {"3","open"} to Build. SceneObjectBase is used
                // first when the prefab has it.
                string[] strs = item.name.Split('-');
                List<string> list = new List<string>(strs);
                list.Remove(strs[0]);
                var go = NGUITools.AddChild(item.gameObject, Resources.Load<GameObject>("New/SceneObject/" + strs[0]));
                SceneObjectBase sceneObject = go.GetComponent<SceneObjectBase>();
                SceneObjectScriptableBase sceneObjectScriptable = go.GetComponent<SceneObjectScriptableBase>();
                if (sceneObject)
                {
                    sceneObject.Build(list.ToArray());
                }
                else
                {
                    sceneObjectScriptable.Build(list.ToArray());
                }
                continue;

            }

            // Road pieces may carry a suffix after an underscore, which is dropped to choose the
            // prefab. Any other name must match a prefab exactly. Instances become children of
            // their placeholder.
            if (item.name.Contains("road") && item.name.Contains("_"))
            {
                instance = NGUITools.AddChild(item.gameObject, Resources.Load<GameObject>("New/SceneObject/" + item.name.Split('_')[0]));
            }
            else
            {
                instance = NGUITools.AddChild(item.gameObject, Resources.Load<GameObject>("New/SceneObject/" + item.name));
            }

            // Only a placeholder named exactly road passes its Wall tag on to the instance.
            if (item.name.Equals("road"))
            {
                if (item.tag.Equals("Wall"))
                    instance.tag = "Wall";
            }
            if (item.name.Equals("Terminal"))
            {
                escape = instance.GetComponent<TerminalTrigger>();
            }
            if (item.name.Equals("BossSpawn"))
            {
                bossSpawnTrigger = instance.GetComponent<BossSpawnTrigger>();
            }
        }

        if (breakableSceneObjectRoot.Count != 0)
        {
            // Keeps at most six breakable anchors by removing random entries until six remain.
            while (breakableSceneObjectRoot.Count > 6)
            {
                breakableSceneObjectRoot.Remove(breakableSceneObjectRoot[UnityEngine.Random.Range(0, breakableSceneObjectRoot.Count)]);
            }
        }

        foreach (var item in breakableSceneObjectRoot)
        {
            // For example, map id 9 gives (9 - 1) / 8 = 1, which is row {4, 5}, so the prefab name
            // is the anchor name followed by 4 or 5. Random.Range with ints excludes the upper
            // bound.
            GameObject go = NGUITools.AddChild(item.gameObject, Resources.Load<GameObject>("New/SceneObject/" + item.name + breakableSceneObjects[(LevelManager.Instance.stMap.id - 1) / 8][UnityEngine.Random.Range(0, breakableSceneObjects[(LevelManager.Instance.stMap.id - 1) / 8].Count)]));
            // Shifts the piece 0.2 units forward or back along local z, with even odds.
            go.transform.localPosition += Vector3.forward*0.2f*(UnityEngine.Random.Range(0,2) ==0?1:-1);
        }

        LightmapBuilder lightmapBuilder = GetComponentInChildren<LightmapBuilder>();
        if (lightmapBuilder) lightmapBuilder.Restore();

        // Runs after everything is instantiated. Statically batched objects can no longer be moved
        // individually.
        StaticBatchingUtility.Combine(transform.Find("senlinRoot").gameObject);
    }
}
