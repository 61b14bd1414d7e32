using UnityEngine;

/// <summary>
/// An enemy's shot: it flies in the direction it was given and hurts the player it meets, then
/// goes back to its pool, as it does when its life ends.
/// </summary>
public class EnemyBullet : MonoBehaviour
{
	public float lifeTime = 3f;

	private GameObject owner;
	private Enemy_Direction direction;
	private float speed;
	private int attack;
	private bool canDodge;
	private int critical;
	private float life;

	public void Initialze(GameObject owner, Enemy_Direction direction, float speed, int attack, bool canDodge, int critical)
	{
		this.owner = owner;
		this.direction = direction;
		this.speed = speed;
		this.attack = attack;
		this.canDodge = canDodge;
		this.critical = critical;
		life = lifeTime;
	}

	void Update()
	{
		transform.position += Vector3.right * (int)direction * speed * Time.deltaTime;
		if ((life -= Time.deltaTime) <= 0)
		{
			UIManager.enemySpawnPool.Despawn(transform);
		}
	}

	void OnTriggerEnter(Collider collider)
	{
		if (!collider.tag.Equals("Player"))
		{
			return;
		}
		int damage = attack;
		DAMAGE_TYPE_ENUM damageType = DAMAGE_TYPE_ENUM.damage_type_normal;
		// critical is a percent chance, as for the player's hits.
		if (UnityEngine.Random.Range(1, 101) <= critical)
		{
			damage *= 2;
			damageType = DAMAGE_TYPE_ENUM.damage_type_critical;
		}
		PlayerController.curPlayer.TakeDamage(owner, damage, damageType, EnemyAIBase.Enemy_State.Normal, canDodge);
		UIManager.enemySpawnPool.Despawn(transform);
	}
}
