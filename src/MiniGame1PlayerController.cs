/*
 * Attack kills each enemy whose collider on enemyLayer lies within attackRadius of the given
 * point, through Die on its ground or air mini-game 1 AI; Update counts slowDownTime down, and
 * Attack reads it to set the gap between strikes.
 */
using UnityEngine;

/// <summary>
/// Mini-game 1's player: it strikes the enemies at a tapped point, half as often while slowed.
/// </summary>
public class MiniGame1PlayerController : MonoBehaviour
{
	public float slowDownTime;
	public float attackInterval = 0.3f;
	public float attackRadius = 0.8f;
	public LayerMask enemyLayer;

	/// <summary>
	/// Starting far in the past lets the first Attack pass the interval check.
	/// </summary>
	private float lastAttackTime = float.MinValue;

	void Update()
	{
		if (slowDownTime > 0)
		{
			slowDownTime -= Time.deltaTime;
		}
	}

	public void Attack(Vector3 point)
	{
		// With the default 0.3, a slowed player strikes at most once every 0.6 seconds, and a call
		// inside that gap is dropped.
		float interval = slowDownTime > 0 ? attackInterval * 2 : attackInterval;
		if (Time.time - lastAttackTime < interval)
		{
			return;
		}
		lastAttackTime = Time.time;
		GetComponent<Animator>().SetTrigger("attack");
		foreach (Collider enemy in Physics.OverlapSphere(point, attackRadius, enemyLayer))
		{
			MiniGame1EnemyGroundAI groundEnemy = enemy.GetComponent<MiniGame1EnemyGroundAI>();
			MiniGame1EnemyAirAI airEnemy = enemy.GetComponent<MiniGame1EnemyAirAI>();
			if (groundEnemy != null) groundEnemy.Die();
			else if (airEnemy != null) airEnemy.Die();
		}
	}
}
