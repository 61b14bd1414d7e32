/*
 * Runs a flying enemy through a small state machine held in enemyAI. Each frame Update reads the
 * current player and hands off to an idle countdown, a target approach, an attack routine or a
 * patrol, and these move the body through HorizonalForce and VerticalForce on the sibling
 * EnemyControll. Starting an attack fires an animator trigger and sets isAttacking, which makes
 * doTarget and doAttack return early until AttackFinishCallBack clears it; the shot itself is
 * fired by AttackCallBack. TakeDamage applies randomized, possibly critical damage and calls Dead,
 * whose coroutine unregisters the enemy, plays effects and returns the object to the spawn pool,
 * while Build restores a live state for reuse.
 */
using UnityEngine;
using System.Collections;

public class EnemyFlyFollow : MonoBehaviour, ITakeDamage
{
	/// <summary>
	/// Seconds before a patrol reverses direction; it is re-rolled to 3–5 s at each reversal.
	/// </summary>
	protected float patrolTime = 5f;

	protected float m_AttackTemp;

	/// <summary>
	/// Idle seconds left: clearToIdle rolls it between minIdleTime and maxIdleTime, and Update
	/// counts it down by deltaTime, switching to target at or below zero.
	/// </summary>
	protected float m_IdleTemp;

	public EnemyControll m_EnemyControll;

	public EnemyAIData m_EnemyAIData;

	public EnemySpeicalAI m_EnemySpeicalAI;

	public CapsuleCollider m_Collider;

	/// <summary>
	/// Time.time of the last attack trigger or shot; zero means no attack yet, which lets the first
	/// attack skip the attackSpeed cooldown.
	/// </summary>
	protected float attackStartTime;

	protected float idleStartTime;

	protected float patrolStartTime;

	public Enemy_Type enemyType;

	[SerializeField]
	protected GameObject m_Target;

	[SerializeField]
	protected float distance;

	/// <summary>
	/// Offset above the player's Y that the generic approach hovers at; a gap under 0.1 counts as
	/// aligned.
	/// </summary>
	public float height;

	public Enemy_AIR_AI enemyAI = Enemy_AIR_AI.air_ai_idle;

	protected int targetHp;

	private AnimatorStateInfo stateInfo;

	private EnemyShoot m_Shoot;

	[SerializeField]
	private bool isAttacking;

	public bool isForceBattle;

	/// <summary>
	/// Unsigned local X of the muzzle, so RotateLookAtTarget can mirror it by sign alone.
	/// </summary>
	private float muzzleOffsetX;

	private void Awake()
	{
		m_Shoot = GetComponent<EnemyShoot>();
		m_EnemyControll = GetComponent<EnemyControll>();
		m_EnemyAIData = GetComponent<EnemyAIData>();
		m_EnemySpeicalAI = GetComponent<EnemySpeicalAI>();
		m_Collider = GetComponent<CapsuleCollider>();
		// The enemy starts chasing at once, whatever the field default says.
		enemyAI = Enemy_AIR_AI.air_ai_target;
		m_EnemyControll.MDirectionNotRotate = Enemy_Direction.enemy_dir_right;
		// Taken as an absolute value so a muzzle already flipped in the prefab still yields the
		// same offset.
		muzzleOffsetX = Mathf.Abs(m_Shoot.m_Muzzle.localPosition.x);
		RotateLookAtTarget();
	}

	/// <summary>
	/// Clears the death and attack flags and turns gravity off so a pooled instance flies again;
	/// without resetting isAttacking it could stay stuck waiting for AttackFinishCallBack.
	/// </summary>
	public void Build()
	{
		m_EnemyAIData.isDead = false;
		gameObject.layer = LayerMask.NameToLayer("Enemy");
		m_EnemyControll.MAnimator.enabled = true;
		m_EnemyControll.enabled = true;
		m_EnemyControll.MRigidbody.useGravity = false;
		m_EnemyControll.MAnimator.SetTrigger(m_EnemyControll.ani_Idle);
		isAttacking = false;
		isForceBattle = false;
	}

	private void Update()
	{
		// No AI runs before the level starts, after it ends, once dead or during a guide sequence.
		if (!LevelManager.gameIsBegin || LevelManager.gameIsOver)
		{
			return;
		}
		if (m_EnemyAIData.isDead)
		{
			return;
		}
		if (GameGuideManager.isGuiding)
		{
			return;
		}
		// Cached once per frame; every routine reads it to hold movement while the "attack" state
		// plays.
		stateInfo = m_EnemyControll.MAnimator.GetCurrentAnimatorStateInfo(0);
		m_Target = PlayerController.curPlayer.gameObject;
		targetHp = PlayerController.curPlayer.DataHp;
		if (m_Target != null)
		{
			if (enemyAI == Enemy_AIR_AI.air_ai_idle)
			{
				m_IdleTemp -= Time.deltaTime;
				if (m_IdleTemp <= 0f)
				{
					clearToTarget();
				}
			}
			else if (enemyAI == Enemy_AIR_AI.air_ai_target)
			{
				// A dead player sends the enemy back to a random idle wait.
				if (targetHp <= 0)
				{
					clearToIdle();
				}
				else
				{
					doTarget();
				}
			}
			else if (enemyAI == Enemy_AIR_AI.air_ai_attack)
			{
				if (targetHp <= 0)
				{
					clearToIdle();
				}
				else
				{
					doAttack();
				}
			}
			else if (enemyAI == Enemy_AIR_AI.air_ai_patrol)
			{
				doPatrol();
			}
		}
		if (LevelManager.Instance.GameType == Game_Type_Enum.ForceMoving && distance >= 50f)
		{
			Dead();
		}
		// Plays attack animations at a third of normal speed while slowed.
		m_EnemyControll.MAnimator.SetFloat("atkspeed", m_EnemyAIData.isSlowDown ? 0.333f : 1f);
	}

	protected void doPatrol()
	{
		distance = Vector2.Distance(new Vector2(m_Target.transform.position.x, m_Target.transform.position.y), new Vector2(transform.position.x, transform.position.y));
		// Both the vertical gap and the plane distance must fall within warningDistance *
		// warningDistanceRate; for example 8 * 0.5 gives a threshold of 4.
		if (Mathf.Abs(m_Target.transform.position.y - transform.position.y) <= m_EnemyAIData.warningDistance * m_EnemyAIData.warningDistanceRate && distance <= m_EnemyAIData.warningDistance * m_EnemyAIData.warningDistanceRate)
		{
			enemyAI = Enemy_AIR_AI.air_ai_target;
		}
		else
		{
			// Reverses when the patrol timer runs out or when the side collider it faces reports
			// contact.
			if (Time.time - patrolStartTime >= patrolTime || (m_EnemyControll.MDirection == Enemy_Direction.enemy_dir_left && m_EnemyControll.m_ColliderLeft) || (m_EnemyControll.MDirection == Enemy_Direction.enemy_dir_right && m_EnemyControll.m_ColliderRight))
			{
				// Negating the integer value relies on left and right having opposite values.
				m_EnemyControll.MDirection = (Enemy_Direction)(-(int)m_EnemyControll.MDirection);
				patrolStartTime = Time.time;
				patrolTime = UnityEngine.Random.Range(3f, 5f);
			}
			int direction = m_EnemyControll.MDirection == Enemy_Direction.enemy_dir_left ? -1 : 1;
			if (!stateInfo.IsName("attack"))
			{
				// Patrols at a third of chase speed.
				m_EnemyControll.HorizonalForce(direction * m_EnemyAIData.MSpeedX / 3f);
			}
			RotateLookAtTarget();
		}
	}

	protected void doTarget()
	{
		// While an attack animation is pending, neither facing nor position changes.
		if (isAttacking)
		{
			return;
		}
		float targetX = m_Target.transform.position.x;
		float ownX = transform.position.x;
		// Updates facing only when the target has crossed to the other side; RotateLookAtTarget
		// then aligns the model and muzzle to MDirection.
		if (m_EnemyControll.MDirection == Enemy_Direction.enemy_dir_left && targetX >= ownX)
		{
			m_EnemyControll.MDirectionNotRotate = Enemy_Direction.enemy_dir_right;
		}
		else if (m_EnemyControll.MDirection == Enemy_Direction.enemy_dir_right && targetX < ownX)
		{
			m_EnemyControll.MDirectionNotRotate = Enemy_Direction.enemy_dir_left;
		}
		RotateLookAtTarget();
		distance = Vector2.Distance(new Vector2(m_Target.transform.position.x, m_Target.transform.position.y), new Vector2(transform.position.x, transform.position.y));
		// AIType1 for enemy_type2 closes in horizontally, climbs when blocked, aims for target Y +
		// 0.5, and returns here without reaching the generic approach below.
		if (enemyType == Enemy_Type.enemy_type2 && m_EnemySpeicalAI.enemySpeicalAIType == Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType1)
		{
			if (distance > m_EnemyAIData.attackDistance)
			{
				// With attackDistance 3, a distance of 4 but an X gap of 2 switches to attack
				// rather than pushing sideways.
				if (Mathf.Abs(m_Target.transform.position.x - transform.position.x) >= m_EnemyAIData.attackDistance)
				{
					if (!stateInfo.IsName("attack"))
					{
						m_EnemyControll.HorizonalForce(m_EnemyAIData.MSpeedX * (float)m_EnemyControll.MDirection);
					}
				}
				else
				{
					clearToAttack();
				}
				// When blocked on either side it pushes upward at half speed and skips vertical
				// alignment this frame.
				if (m_EnemyControll.m_ColliderLeft || m_EnemyControll.m_ColliderRight)
				{
					if (!stateInfo.IsName("attack"))
					{
						m_EnemyControll.VerticalForce(m_EnemyAIData.MSpeedX / 2f);
					}
					return;
				}
				if (Mathf.Abs(m_Target.transform.position.y + 0.5f - transform.position.y) >= 0.1f && !stateInfo.IsName("attack"))
				{
					m_EnemyControll.VerticalForce(m_EnemyAIData.MSpeedX * Mathf.Sign(m_Target.transform.position.y + 0.5f - transform.position.y) / 2f);
				}
			}
			else
			{
				clearToAttack();
			}
			return;
		}
		// Far away it moves toward the player on both axes; in range but off by 0.1 or more in Y
		// it moves only vertically; in range and aligned it switches to attack.
		if (distance > m_EnemyAIData.attackDistance)
		{
			// AIType2 of enemy_type2 keeps closing in X until it is nearly lined up (0.1) instead
			// of stopping at attackDistance.
			float stopDistance = enemyType == Enemy_Type.enemy_type2 && m_EnemySpeicalAI.enemySpeicalAIType == Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType2 ? 0.1f : m_EnemyAIData.attackDistance;
			if (Mathf.Abs(m_Target.transform.position.x - transform.position.x) >= stopDistance && !stateInfo.IsName("attack"))
			{
				m_EnemyControll.HorizonalForce(m_EnemyAIData.MSpeedX * (float)m_EnemyControll.MDirection);
			}
			if (Mathf.Abs(PlayerController.curPlayer.transform.position.y + height - transform.position.y) >= 0.1f && !stateInfo.IsName("attack"))
			{
				// Mathf.Sign gives the direction (±1), so the vertical push is half of MSpeedX
				// toward the hover height.
				m_EnemyControll.VerticalForce(m_EnemyAIData.MSpeedX * Mathf.Sign(PlayerController.curPlayer.transform.position.y + height - transform.position.y) / 2f);
			}
		}
		else if (Mathf.Abs(PlayerController.curPlayer.transform.position.y + height - transform.position.y) >= 0.1f)
		{
			if (!stateInfo.IsName("attack"))
			{
				m_EnemyControll.VerticalForce(m_EnemyAIData.MSpeedX * Mathf.Sign(PlayerController.curPlayer.transform.position.y + height - transform.position.y) / 2f);
			}
		}
		else
		{
			clearToAttack();
		}
	}

	protected void doAttack()
	{
		if (isAttacking)
		{
			return;
		}
		float targetX = m_Target.transform.position.x;
		float ownX = transform.position.x;
		if (m_EnemyControll.MDirection == Enemy_Direction.enemy_dir_left && targetX >= ownX)
		{
			m_EnemyControll.MDirectionNotRotate = Enemy_Direction.enemy_dir_right;
		}
		else if (m_EnemyControll.MDirection == Enemy_Direction.enemy_dir_right && targetX < ownX)
		{
			m_EnemyControll.MDirectionNotRotate = Enemy_Direction.enemy_dir_left;
		}
		RotateLookAtTarget();
		distance = Vector2.Distance(new Vector2(m_Target.transform.position.x, m_Target.transform.position.y), new Vector2(transform.position.x, transform.position.y));
		// Types other than AIType1 and AIType2 fall back to patrol once beyond attackDistance;
		// those two keep attacking until beyond warningDistance, then idle.
		if (m_EnemySpeicalAI.enemySpeicalAIType != Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType1 && m_EnemySpeicalAI.enemySpeicalAIType != Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType2 && distance > m_EnemyAIData.attackDistance)
		{
			enemyAI = Enemy_AIR_AI.air_ai_patrol;
			patrolStartTime = Time.time;
		}
		else if (distance > m_EnemyAIData.warningDistance)
		{
			clearToIdle();
		}
		else
		{
			float stopDistance = enemyType == Enemy_Type.enemy_type2 && m_EnemySpeicalAI.enemySpeicalAIType == Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType2 ? 0.1f : m_EnemyAIData.attackDistance;
			if (Mathf.Abs(m_Target.transform.position.x - transform.position.x) >= stopDistance && !stateInfo.IsName("attack"))
			{
				m_EnemyControll.HorizonalForce(m_EnemyAIData.MSpeedX * (float)m_EnemyControll.MDirection);
			}
			if (Mathf.Abs(PlayerController.curPlayer.transform.position.y + height - transform.position.y) >= 0.1f && !stateInfo.IsName("attack"))
			{
				m_EnemyControll.VerticalForce(m_EnemyAIData.MSpeedX * Mathf.Sign(PlayerController.curPlayer.transform.position.y + height - transform.position.y) / 2f);
			}
			if (enemyType == Enemy_Type.enemy_type2 && m_EnemySpeicalAI.enemySpeicalAIType == Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType2)
			{
				// With attackStartTime 10 and attackSpeed 2, a new attack may start at Time.time
				// 12 or later, provided the X gap is at most 0.1.
				if (Mathf.Abs(m_Target.transform.position.x - transform.position.x) <= stopDistance && (attackStartTime == 0f || Time.time - attackStartTime >= m_EnemyAIData.attackSpeed))
				{
					m_EnemyControll.MAnimator.SetTrigger(m_EnemyControll.ani_Attack);
					attackStartTime = Time.time;
					isAttacking = true;
				}
			}
			else if (distance < m_EnemyAIData.attackDistance && (attackStartTime == 0f || Time.time - attackStartTime >= m_EnemyAIData.attackSpeed))
			{
				// enemy_type9 uses the third attack animation; every other type uses the standard
				// one.
				m_EnemyControll.MAnimator.SetTrigger((enemyType != Enemy_Type.enemy_type9) ? m_EnemyControll.ani_Attack : m_EnemyControll.ani_Attack3);
				attackStartTime = Time.time;
				isAttacking = true;
			}
		}
	}

	/// <summary>
	/// Virtual hook that forwards to AttackCallBack, so a subclass can change what the attack does.
	/// </summary>
	protected virtual void RealAttack()
	{
		AttackCallBack();
	}

	public void AttackCallBack()
	{
		m_Shoot.Shoot(m_EnemyControll);
		// Restamps the cooldown when the shot fires, so the wait counts from the shot rather than
		// from the trigger.
		attackStartTime = Time.time;
	}

	/// <summary>
	/// Clears the gate set when the attack was triggered; if this is never called, doTarget and
	/// doAttack keep returning early.
	/// </summary>
	public void AttackFinishCallBack()
	{
		isAttacking = false;
	}

	private void clearToAttack()
	{
		enemyAI = Enemy_AIR_AI.air_ai_attack;
		m_AttackTemp = 0f;
	}

	private void clearToTarget()
	{
		enemyAI = Enemy_AIR_AI.air_ai_target;
		m_IdleTemp = 0f;
		m_AttackTemp = 0f;
	}

	private void clearToIdle()
	{
		enemyAI = Enemy_AIR_AI.air_ai_idle;
		m_IdleTemp = UnityEngine.Random.Range(m_EnemyAIData.minIdleTime, m_EnemyAIData.maxIdleTime);
	}

	public void TakeDamage(GameObject obj, int damage, DAMAGE_TYPE_ENUM damageType, int critical)
	{
		// Ignores hits once dead or out of HP, so later hits cannot start Dead a second time.
		if (m_EnemyAIData.isDead || m_EnemyAIData.DataHp <= 0)
		{
			return;
		}
		// Scales by 0.8–1.2 and truncates: 10 * 1.15 = 11.5 becomes 11.
		damage = (int)(damage * UnityEngine.Random.Range(0.8f, 1.2f));
		// The integer Range excludes its maximum, giving 1–100, so critical is a percent chance:
		// 25 crits one hit in four and 0 never crits, and a crit doubles the already scaled
		// damage.
		if (UnityEngine.Random.Range(1, 101) <= critical)
		{
			damage *= 2;
			damageType = DAMAGE_TYPE_ENUM.damage_type_critical;
		}
		m_EnemyAIData.Damage(damage);
		LevelManager.Instance.sceneCamera.StartShake(0.1f, 0.1f);
		if (!name.Contains("Enemy18"))
		{
			// The integer Range gives 1 or 2, picking "hurt1" or "hurt2".
			m_EnemyControll.MAnimator.SetTrigger("hurt" + UnityEngine.Random.Range(1, 3));
			GameAudioManager.PlayBGM("enemy_hurt");
		}
		if (UIManager.playerInfo.characterid != 2)
		{
			UIManager.playerSpawnPool.Spawn("Pig" + UIManager.playerInfo.characterid + "AttackHurtEffect", transform.position, Quaternion.identity);
		}
		// The number style follows the final damage type, so a crit overrides the type passed in.
		if (damageType == DAMAGE_TYPE_ENUM.damage_type_normal)
		{
			FontCreate.Instance.ShowNumber(damage, FONT_TYPE_ENUM.font_type_playerNormalDamageNumber, gameObject, 1f);
		}
		else if (damageType == DAMAGE_TYPE_ENUM.damage_type_skill)
		{
			FontCreate.Instance.ShowNumber(damage, FONT_TYPE_ENUM.font_type_playerSkillDamageNumber, gameObject, 1f);
		}
		else if (damageType == DAMAGE_TYPE_ENUM.damage_type_critical)
		{
			FontCreate.Instance.ShowNumber(damage, FONT_TYPE_ENUM.font_type_playerCriticalDamageNumber, gameObject, 1f);
		}
		StartCoroutine(m_EnemyAIData.OnHurt());
		// HP is checked after Damage, so the killing hit still shows its number and effects before
		// Dead starts.
		if (m_EnemyAIData.DataHp <= 0)
		{
			Dead();
		}
	}

	public void TakeDamage(GameObject obj, int damage, DAMAGE_TYPE_ENUM damageType, int critical, bool canDodge)
	{
	}

	/// <summary>
	/// Facing left turns the model to -90 degrees (-60 for names containing "Enemy18") with the
	/// muzzle at +offset; facing right turns it to 90 with the muzzle at -offset.
	/// </summary>
	private void RotateLookAtTarget()
	{
		if (m_EnemyControll.MDirection == Enemy_Direction.enemy_dir_left)
		{
			if (name.Contains("Enemy18"))
			{
				m_EnemyControll.MTransform.localEulerAngles = new Vector3(0f, -60f, 0f);
			}
			else
			{
				m_EnemyControll.MTransform.localEulerAngles = new Vector3(0f, -90f, 0f);
			}
			m_Shoot.m_Muzzle.localPosition = new Vector3(muzzleOffsetX, m_Shoot.m_Muzzle.localPosition.y, m_Shoot.m_Muzzle.localPosition.z);
		}
		else
		{
			m_EnemyControll.MTransform.localEulerAngles = new Vector3(0f, 90f, 0f);
			m_Shoot.m_Muzzle.localPosition = new Vector3(-muzzleOffsetX, m_Shoot.m_Muzzle.localPosition.y, m_Shoot.m_Muzzle.localPosition.z);
		}
	}

	public void OnWrap()
	{
		if (PlayerController.curPlayer.target == transform)
		{
			PlayerController.curPlayer.target = null;
		}
		// The air_ai_speical state has no branch in Update, and isDead stops Update anyway, so the
		// enemy freezes in idle on the Object layer without being despawned.
		enemyAI = Enemy_AIR_AI.air_ai_speical;
		m_EnemyAIData.isDead = true;
		m_EnemyControll.MAnimator.SetTrigger(m_EnemyControll.ani_Idle);
		gameObject.layer = LayerMask.NameToLayer("Object");
	}

	public void Dead()
	{
		StartCoroutine(DeadYield());
	}

	/// <summary>
	/// All bookkeeping runs at once (player target, isDead, enemy list, battle triggers) so other
	/// systems stop counting this enemy, then it waits dieTime while gravity drops the body, spawns
	/// the death effect, and shuts down in stages before despawning.
	/// </summary>
	public IEnumerator DeadYield()
	{
		if (PlayerController.curPlayer.target == transform)
		{
			PlayerController.curPlayer.target = null;
		}
		m_EnemyAIData.isDead = true;
		if (m_EnemyAIData.ad)
		{
			UIManager.enemySpawnPool.Spawn("ADChest", new Vector2(m_EnemyAIData.ad.position.x, m_EnemyAIData.ad.position.y), Quaternion.identity).GetComponent<ADChest>().Play();
			// The ad object is moved under the pool before it is despawned, so it is not left
			// parented to this enemy.
			m_EnemyAIData.ad.parent = UIManager.enemySpawnPool.transform;
			UIManager.enemySpawnPool.Despawn(m_EnemyAIData.ad);
			m_EnemyAIData.ad = null;
		}
		m_EnemyControll.MRigidbody.useGravity = true;
		m_EnemyControll.MAnimator.SetTrigger(m_EnemyControll.ani_Die);
		if (GetComponent<EnemySpeicalAI>() != null)
		{
			GetComponent<EnemySpeicalAI>().enabled = false;
		}
		gameObject.layer = LayerMask.NameToLayer("Object");
		LevelManager.Instance.enemies.Remove(m_EnemyAIData);
		if (LevelManager.Instance.forceBattleTrigger != null)
		{
			LevelManager.Instance.forceBattleTrigger.KillEnemy(transform);
		}
		if (LevelManager.Instance.forceMovingBattlerTrigger != null)
		{
			LevelManager.Instance.forceMovingBattlerTrigger.KillEnemy(transform);
		}
		if (LevelManager.Instance.MPlayMode == PLAY_MODE_ENUM.Play_Mode_EXPChallenge)
		{
			LevelManager.Instance.sceneManager.challengeTrigger.KillEnemy(transform);
		}
		yield return new WaitForSeconds(m_EnemyAIData.dieTime);
		// OnDead only runs for this one effect name.
		if (m_EnemyAIData.deadEffectName.Equals("Effect_EnemyDeath1"))
		{
			StartCoroutine(m_EnemyAIData.OnDead());
		}
		GameAudioManager.PlayBGM("enemy_dead");
		Transform deadEffect = UIManager.enemySpawnPool.Spawn(m_EnemyAIData.deadEffectName);
		// Places the effect at deadPos if one is assigned, otherwise at the enemy itself.
		if (m_EnemyAIData.deadPos)
		{
			deadEffect.position = m_EnemyAIData.deadPos.position;
		}
		else
		{
			deadEffect.position = transform.position;
		}
		yield return new WaitForSeconds(1f);
		// The animator is disabled a second after the effect, and the controller 0.1 s after that,
		// just before the object returns to the pool.
		m_EnemyControll.MAnimator.enabled = false;
		yield return new WaitForSeconds(0.1f);
		m_EnemyControll.enabled = false;
		UIManager.enemySpawnPool.Despawn(transform);
	}
}
