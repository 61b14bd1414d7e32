using UnityEngine;

/// <summary>
/// The player as the enemies see it: where it is, its hp, and the hits it takes.
/// </summary>
public class PlayerController : MonoBehaviour
{
	public enum DebuffType
	{
		DebuffType_None,
		DebuffType_Hurt,
	}

	public static PlayerController curPlayer;

	public bool invincible;
	public bool specialInvincible;
	public Transform target;
	public DebuffType curDebuffType;
	public int defense;
	public int dodge;

	[SerializeField]
	private int hp = 100;

	public int DataHp
	{
		get { return hp; }
	}

	void Awake()
	{
		curPlayer = this;
	}

	/// <summary>
	/// The hurt animation.
	/// </summary>
	public void Hurt()
	{
		GetComponent<Animator>().SetTrigger("hurt");
	}

	/// <summary>
	/// A dodgeable hit can miss by the player's dodge; otherwise hp falls by the attack less the
	/// defence.
	/// </summary>
	public void TakeDamage(GameObject obj, int damage, DAMAGE_TYPE_ENUM damageType, EnemyAIBase.Enemy_State enemyState, bool canDodge)
	{
		if (canDodge && !GeneralFunction.CheckHit(dodge))
		{
			FontCreate.Instance.ShowMiss(gameObject);
			return;
		}
		hp -= GeneralFunction.GetRealAttack(damage, defense);
	}
}
