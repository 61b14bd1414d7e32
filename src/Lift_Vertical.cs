/*
 * Builds a lift whose platform rides up and down a line scaled from level data, and keeps it solid
 * only for a player at or above its collider. Build registers a counter-named path and sets its
 * ends below and above the parent by half the line's world length. It then starts a ping-pong
 * iTween move and records the lift for later destruction.
 */
using System.Collections;
using UnityEngine;

public class Lift_Vertical : SceneObjectScriptableBase
{
    [SerializeField] iTweenPath tweenPath;
    [SerializeField] GameObject platform;
    [SerializeField] Transform Line;
    [SerializeField] BoxCollider curCollider;

    float offset;

    public bool needDebug;

    void Start()
    {
        offset = curCollider.bounds.size.y;
        curCollider.enabled = false;
    }

    public override void Build(string[] properties)
    {
        LevelManager.Instance.sceneManager.LiftCount++;
        tweenPath.pathName = "LiftPath" + LevelManager.Instance.sceneManager.LiftCount;
        iTweenPath.paths.Add(tweenPath.pathName.ToLower(), tweenPath);

        // properties[0] sets the line's length scale, and properties[1] below sets the travel
        // time.
        Line.localScale = new Vector3(0.2f, 0.1f, float.Parse(properties[0]));

        float halfLength = Line.GetComponent<MeshFilter>().mesh.bounds.size.z * Line.transform.lossyScale.z;

        // The platform starts at the bottom end, matching nodes[0] set below, and each node keeps
        // its authored x shifted by the parent x.
        platform.transform.position = new Vector3(tweenPath.nodes[0].x + transform.parent.position.x, transform.parent.position.y - (halfLength/ 2), 0f);

        Hashtable hash = new Hashtable();

        hash.Add("easeType", iTween.EaseType.easeInOutQuad);
        hash.Add("time", float.Parse(properties[1]));
        hash.Add("loopType", "pingPong");

        tweenPath.nodes[0] = new Vector3(tweenPath.nodes[0].x + transform.parent.position.x, transform.parent.position.y - (halfLength /2), 0f);
        tweenPath.nodes[1] = new Vector3(tweenPath.nodes[1].x + transform.parent.position.x, transform.parent.position.y + (halfLength / 2), 0f);

        hash.Add("path", tweenPath.nodes.ToArray());

        iTween.MoveTo(platform, hash);
        // Only on level 25 is the platform also added to the scene manager's specialLifts list.
        if (LevelManager.Instance.MCurrentLevel == 25)
        {
            LevelManager.Instance.sceneManager.specialLifts.Add(platform);
        }
        LevelManager.Instance.sceneManager.needDestroySceneObjects.Add(this.gameObject);
    }

    void Update()
    {
        if (PlayerController.curPlayer != null)
        {
            if (needDebug)
            {
                Debug.Log(curCollider.transform.position.y + offset - 0.1f);
            }
            curCollider.enabled = PlayerController.curPlayer.transform.position.y >= curCollider.transform.position.y - offset / 2;
        }
    }
}
