/*
 * Each physics step clears the six contact flags, then probes the surroundings with rays. Three
 * rays point down from the collider's left edge, centre and right edge, and one ray points to each
 * side. Other code reads the public flags to decide movement. VerticalForce and HorizonalForce
 * move the enemy by shifting its local position directly, not through the rigidbody.
 */
using UnityEngine;

public class EnemyControll : EnemyComponent
{

	public bool m_ColliderBelow;
	public bool m_ColliderLeft;
	public bool m_ColliderRight;
	public bool m_ColliderAbove;
	public bool m_ColliderLeftBelow;
	public bool m_ColliderRightBelow;

	public LayerMask layer;

	private float m_RayOffSet = 0.25f;

	protected EnemyAIData m_EnemyAIData;
	/// <summary>
	/// Looks up EnemyAIData on the first access and reuses the cached component after that.
	/// </summary>
	public EnemyAIData MEnemyData
	{
		get {
			if (m_EnemyAIData == null)
			{
				m_EnemyAIData = GetComponent<EnemyAIData>();
			}
			return m_EnemyAIData;
		}
	}

	protected virtual void FixedUpdate()
	{
		// Reset must run first because the probes only ever set flags to true, so without it a
		// contact would stay flagged after it ended.
		Reset ();
		CheckRayToBelow ();
		CheckRayToSide ();
	}

	protected void CheckRayToBelow()
	{
		float height = MCollider.bounds.size.y;
		Vector3 colliderCenter = GetColliderCenter();
		Vector3 rayPosition = colliderCenter;
		Vector3 leftBelowPosition = colliderCenter - new Vector3(MCollider.bounds.size.x / 2,0,0);
		Vector3 rightBelowPosition = colliderCenter + new Vector3(MCollider.bounds.size.x / 2, 0, 0);

		HitBox colliderGO;

		// Each downward ray is half the collider height plus the 0.25 offset long, so a height of
		// 2 gives a length of 1.25.
		colliderGO = GeneralFunction.DrawDebugRay (rayPosition, - Vector3.up, (height/2) + m_RayOffSet, layer, true, Color.white);
		if (colliderGO != null)
		{
			m_ColliderBelow = true;
		}
		colliderGO = GeneralFunction.DrawDebugRay(leftBelowPosition, -Vector3.up, (height / 2) + m_RayOffSet, layer, true, Color.white);
		if (colliderGO != null)
		{
			m_ColliderLeftBelow = true;
		}
		colliderGO = GeneralFunction.DrawDebugRay(rightBelowPosition, -Vector3.up, (height / 2) + m_RayOffSet, layer, true, Color.white);
		if (colliderGO != null)
		{
			m_ColliderRightBelow = true;
		}
	}

	protected void CheckRayToSide()
	{
		float width = MCollider.bounds.size.x;
		Vector3 colliderCenter = GetColliderCenter();
		
		// Objects whose name contains "Boss" count any hit on the configured layer mask; all other
		// enemies probe only the Wall and Terrain layers.
		if (name.Contains("Boss"))
		{
			HitBox leftHit = GeneralFunction.DrawDebugRay(colliderCenter, Vector3.left, width + m_RayOffSet, layer, true, Color.white);
			m_ColliderLeft = leftHit != null;

			HitBox rightHit = GeneralFunction.DrawDebugRay(colliderCenter, Vector3.right, width + m_RayOffSet, layer, true, Color.white);
			m_ColliderRight = rightHit != null;
		}
		else
		{
			// Bắn raycast với layermask gồm cả "wall" và "terrain"
			LayerMask wallTerrainLayer = (1 << LayerMask.NameToLayer("Wall")) | (1 << LayerMask.NameToLayer("Terrain"));

			// A side hit counts only if it is on the Wall layer, or on the Terrain layer and
			// tagged Wall. Side rays span the full width plus the offset, so a width of 1 gives
			// 1.25.
			HitBox leftHit = GeneralFunction.DrawDebugRay(colliderCenter, Vector3.left, width + m_RayOffSet, wallTerrainLayer, true, Color.white);
			m_ColliderLeft = (leftHit != null) && (leftHit.layer.Equals("Terrain") && leftHit.tag.Equals("Wall") || leftHit.layer.Equals("Wall"));

			HitBox rightHit = GeneralFunction.DrawDebugRay(colliderCenter, Vector3.right, width + m_RayOffSet, wallTerrainLayer, true, Color.white);
			m_ColliderRight = (rightHit != null) && (rightHit.layer.Equals("Terrain") && rightHit.tag.Equals("Wall") || rightHit.layer.Equals("Wall"));
		}
	}

	public Vector3 GetColliderCenter()
	{
		Vector3 colliderCenter = MTransform.position;
		float heightOffSet = MCollider.bounds.size.y;
		// Lifts the ray origin by a tenth of the collider height, so a height of 2 raises it by
		// 0.2.
		colliderCenter.y += heightOffSet * 0.1f;
		return colliderCenter;
	}

	protected virtual void Reset()
	{
		m_ColliderBelow = false;
		m_ColliderLeft = false;
		m_ColliderRight = false;
		m_ColliderAbove = false;

		m_ColliderLeftBelow = false;
		m_ColliderRightBelow = false;
	}

	public void VerticalForce(float force)
	{
		// The step is scaled by the speed rate and halved while slowed. For example, force 0.1 at
		// rate 1 while slowed moves 0.05 per call. The result is also multiplied by timeScale.
		this.transform.localPosition += new Vector3(0, force * MEnemyData.movementSpeedRate*(m_EnemyAIData.isSlowDown ? 0.5f : 1f), 0) * Time.timeScale;

	}

	public void HorizonalForce(float force)
	{
		this.transform.localPosition += new Vector3(force * MEnemyData.movementSpeedRate * (m_EnemyAIData.isSlowDown ? 0.5f : 1f), 0, 0) * Time.timeScale;
	}

	public void ClearForce()
    {
        MRigidbody.velocity = Vector3.zero;
    }
}
