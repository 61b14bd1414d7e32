/*
 * Moves a lift platform back and forth along a path whose nodes are authored relative to the
 * parent, and lets the player stand on it only from above. Build reads the travel time from
 * properties[0], shifts the nodes into world space, registers the path under a counter-based name
 * and starts a ping-pong iTween move.
 */
using System.Collections;
using UnityEngine;

public class Lift_L : SceneObjectScriptableBase
{
    [SerializeField] iTweenPath tweenPath;
    [SerializeField] GameObject platform;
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

        Hashtable hash = new Hashtable();

        hash.Add("easeType", iTween.EaseType.easeInOutQuad);
        hash.Add("time", float.Parse(properties[0]));
        hash.Add("loopType", "pingPong");

        // Each node is offset in place by the parent position and flattened to z 0.
        for (int i = 0; i < tweenPath.nodes.Count; i++)
        {
            tweenPath.nodes[i] = new Vector3(tweenPath.nodes[i].x + transform.parent.position.x, tweenPath.nodes[i].y + transform.parent.position.y, 0f);
        }
        hash.Add("path", tweenPath.nodes.ToArray());

        iTween.MoveTo(platform, hash);

        LevelManager.Instance.sceneManager.needDestroySceneObjects.Add(this.gameObject);
    }

    void Update()
    {
        if (PlayerController.curPlayer != null)
        {
            if (needDebug)
            {
                Debug.Log(curCollider.transform.position.y + offset - 0.15f);
            }
            // One-way check: a collider 0.4 high at y 2 turns solid once the player is at y 1.8 or
            // above.
            curCollider.enabled = PlayerController.curPlayer.transform.position.y >= curCollider.transform.position.y - offset / 2;
        }
    }
}
