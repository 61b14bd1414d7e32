/*
 * Builds a lift whose platform ping-pongs left and right along a line sized from level data, and
 * makes the platform solid only for a player at or above it. Build takes the line's z scale and
 * the travel time as strings. It registers a path under a counter-based name, puts the two path
 * ends at the ends of the line around the parent, and starts the iTween move. Update then switches
 * the collider each frame.
 */
using System.Collections;
using UnityEngine;

public class Lift_Horizontal : SceneObjectScriptableBase
{
    [SerializeField] iTweenPath tweenPath;
    [SerializeField] GameObject platform;
    [SerializeField] Transform Line;
    [SerializeField] BoxCollider curCollider;

    float offset;

    public bool needDebug;

    void Start()
    {
        // Read before disabling, because a disabled collider reports empty bounds.
        offset = curCollider.bounds.size.y;
        curCollider.enabled = false;
    }

    public override void Build(string[] properties)
    {
        LevelManager.Instance.sceneManager.LiftCount++;
        tweenPath.pathName = "LiftPath" + LevelManager.Instance.sceneManager.LiftCount;
        iTweenPath.paths.Add(tweenPath.pathName.ToLower(), tweenPath);

        Line.localScale = new Vector3(0.2f, 0.1f, float.Parse(properties[0]));

        // This is the line's full world length, so ±halfLength/2 are its ends: a unit mesh at
        // lossy z scale 6 gives 6, with ends at parent x −3 and +3.
        float halfLength = Line.GetComponent<MeshFilter>().mesh.bounds.size.z * Line.transform.lossyScale.z;

        platform.transform.position = new Vector3(-halfLength / 2 + transform.parent.position.x, transform.parent.position.y, 0f);

        Hashtable hash = new Hashtable();

        hash.Add("easeType", iTween.EaseType.easeInOutQuad);
        hash.Add("time", float.Parse(properties[1]));
        hash.Add("loopType", "pingPong");

        tweenPath.nodes[0] = new Vector3(-halfLength / 2 + transform.parent.position.x, transform.parent.position.y, 0f);
        tweenPath.nodes[1] = new Vector3(halfLength / 2 + transform.parent.position.x, transform.parent.position.y, 0f);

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
                Debug.Log(curCollider.transform.position.y + offset - 0.1f);
            }
            curCollider.enabled = PlayerController.curPlayer.transform.position.y >= curCollider.transform.position.y - offset / 2;
        }
    }
}
