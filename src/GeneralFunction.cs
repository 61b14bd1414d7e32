/*
 * Static helpers for combat and physics. A raycast wrapper returns hit details as a HitBox, or
 * null on a miss, and can optionally draw the ray. Integer formulas give damage, hit chance and a
 * dodge roll.
 */
using UnityEngine;

public class HitBox
{
	public Vector3 normal;
	public Transform value;
	public Vector3 point;
	public float distance;
	public string tag;
	public string layer;
	public HitBox(Vector3 normal, Transform value, Vector3 point, float distance, string tag, string layer)
	{
		this.normal = normal;
		this.value = value;
		this.point = point;
		this.distance = distance;
		this.tag = tag;
		this.layer = layer;
	}
}

public class GeneralFunction
{
	/// <summary>
	/// 以该方法射出去的射线均不忽略triger
	/// </summary>
	public static HitBox DrawDebugRay(Vector3 origin, Vector3 direction, float distance, LayerMask mask, bool debug, Color color)
	{
		HitBox hitbox = null;
		if (debug)
		{
			Debug.DrawLine(origin, (origin + direction * distance), color);
		}
		RaycastHit hitInfo;
		if (Physics.Raycast(origin, direction, out hitInfo, distance, mask))
		{
			hitbox = new HitBox(hitInfo.normal, hitInfo.transform, hitInfo.point, hitInfo.distance, hitInfo.transform.tag, LayerMask.LayerToName(hitInfo.collider.gameObject.layer));
		}
		return hitbox;
	}
	public static int GetRealAttack(int attack, int def)
	{
		// Each defense point cancels 8 attack, with a floor of 1. Attack 50 with def 5 gives 10;
		// with def 7 it gives -6, which becomes 1.
		int real = attack - def * 8;
		if (real <= 0)
		{
			real = 1;
		}
		return real;
	}
	public static int GetRealAccuracy(int accuracy, int dodge)
	{
		// The result is clamped to 0..100. Accuracy 10 with dodge 30 gives 80.
		int real = accuracy + 100 - dodge;
		if (real > 100)
		{
			real = 100;
		}
		if (real < 0)
		{
			real = 0;
		}
		return real;
	}
	public static bool CheckHit(int dodge)
	{
		// Range(1, 101) returns 1..100. Dodge 25 hits 75% of the time, dodge 0 always hits, and
		// dodge 100 or more never hits.
		return UnityEngine.Random.Range(1, 101) > dodge;
	}
}
