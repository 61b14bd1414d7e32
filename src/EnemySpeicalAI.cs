/*
 * Sets an enemy up for one of several special spawn modes and, for hidden modes, reveals it when
 * the player comes close. Init looks up the ground and flying AI components and runs the matching
 * setup for each one present. Ground enemies in Trigger or InTheAir mode end up hidden and inert.
 * Each Update, once the level has begun and no guide is running, CheckDistanceByPlayer restores
 * their renderers, physics and AI when the player is in range. After a reveal, isSpawned is true
 * and Update does nothing more.
 */
using UnityEngine;

public class EnemySpeicalAI : MonoBehaviour {

	/// <summary>
	/// Assigned in Init. This is null when the object has no such component, and then the ground
	/// setup is skipped.
	/// </summary>
	public EnemyLeftOrRightFind enemyGroundAI;
	public EnemyFlyFollow enemyFlyAI;

	public Enemy_Speical_AI enemySpeicalAI;
	public Enemy_Speical_AI_Type enemySpeicalAIType;
	/// <summary>
	/// Reset to false in Init and set to true only when a hidden enemy is revealed.
	/// </summary>
	protected bool isSpawned;
	/// <summary>
	/// If both components exist, both setups run. enemySpeicalAIType is stored last, after the
	/// setups.
	/// </summary>
	public virtual void Init(Enemy_Speical_AI _enemySpeicalAI, Enemy_Speical_AI_Type _enemySpeicalAIType){
		enemyGroundAI = GetComponent<EnemyLeftOrRightFind> ();
		enemyFlyAI = GetComponent<EnemyFlyFollow> ();
		isSpawned = false;
		if(enemyGroundAI!=null){
			InitGroundEnemy (_enemySpeicalAI);
		}
		if(enemyFlyAI!=null){
			InitFlyEnemy(_enemySpeicalAI);
		}
		enemySpeicalAIType = _enemySpeicalAIType;
	}
	/// <summary>
	/// Shared defaults are reset first: warning distance 2.5, visible, normal walk, no special AI,
	/// shield off. This way an enemy initialised again does not keep a previous mode's settings.
	/// </summary>
	public virtual void InitGroundEnemy(Enemy_Speical_AI _enemySpeicalAI){
		enemyGroundAI.m_EnemyAIData.warningDistance = 2.5f;
		enemyGroundAI.m_EnemyAIData.isHide = false;
		enemyGroundAI.enemyAI = Enemy_GROUND_AI.enemy_walk_normal;
		enemyGroundAI.specialAI = false;
		enemySpeicalAI = _enemySpeicalAI;
		enemyGroundAI.enemyShield.SetActive (false);
		switch(enemySpeicalAI){
		case Enemy_Speical_AI.Enemy_SpeicalAI_Normal:
			enemyGroundAI.m_Collider.enabled = true;
			enemyGroundAI.enabled = true;
			enemyGroundAI.distanceByPlayer = 1.5f;
			// Renderers are re-enabled only when the first skinned renderer is off, so that entry
			// acts as the visibility flag for the whole set. The list must not be empty.
			if(!enemyGroundAI.m_EnemyAIData.skinnedMeshRenderers[0].enabled){
				foreach(SkinnedMeshRenderer tempSkinnedMeshRenderer in enemyGroundAI.m_EnemyAIData.skinnedMeshRenderers){
					tempSkinnedMeshRenderer.enabled = true;
				}
				foreach(MeshRenderer tempMeshRenderer in enemyGroundAI.m_EnemyAIData.meshRenderers){
					tempMeshRenderer.enabled = true;
				}
			}
			break;
		// The enemy is made kinematic and marked hidden, but renderers and collider are left as
		// they are. The first CheckDistanceByPlayer pass hides them.
		case Enemy_Speical_AI.Enemy_SpeicalAI_Trigger://触发型
			enemyGroundAI.m_EnemyControll.MRigidbody.isKinematic = true;
			enemyGroundAI.distanceByPlayer = 1.5f;

			enemyGroundAI.m_EnemyAIData.isHide = true;
			break;
		// Raised 5 units and made kinematic so it hangs in place. Renderers are switched on here,
		// and the first CheckDistanceByPlayer pass hides them until the player's x comes within
		// range.
		case Enemy_Speical_AI.Enemy_SpeicalAI_InTheAir://掉落型
			enemyGroundAI.m_EnemyControll.MRigidbody.isKinematic = true;
			transform.position+= Vector3.up*5;
			enemyGroundAI.distanceByPlayer = 1.5f;
			enemyGroundAI.m_EnemyAIData.isHide = true;
			if(!enemyGroundAI.m_EnemyAIData.skinnedMeshRenderers[0].enabled){
				foreach(SkinnedMeshRenderer tempSkinnedMeshRenderer in enemyGroundAI.m_EnemyAIData.skinnedMeshRenderers){
				tempSkinnedMeshRenderer.enabled = true;
				}
				foreach(MeshRenderer tempMeshRenderer in enemyGroundAI.m_EnemyAIData.meshRenderers){
					tempMeshRenderer.enabled = true;
				}
			}
			break;
		case Enemy_Speical_AI.Enemy_SpeicalAI_Patrol1://地面巡逻类型3
			enemyGroundAI.m_Collider.enabled = true;
			enemyGroundAI.enabled = true;
			enemyGroundAI.enemyAI = Enemy_GROUND_AI.enemy_walk_target;
			if(!enemyGroundAI.m_EnemyAIData.skinnedMeshRenderers[0].enabled){
				foreach(SkinnedMeshRenderer tempSkinnedMeshRenderer in enemyGroundAI.m_EnemyAIData.skinnedMeshRenderers){
					tempSkinnedMeshRenderer.enabled = true;
				}
				foreach(MeshRenderer tempMeshRenderer in enemyGroundAI.m_EnemyAIData.meshRenderers){
					tempMeshRenderer.enabled = true;
				}
			}
			break;
		// Same as Patrol1, plus the shield object is activated.
		case Enemy_Speical_AI.Enemy_SpeicalAI_Patrol2://护盾
			enemyGroundAI.m_Collider.enabled = true;
			enemyGroundAI.enabled = true;
			enemyGroundAI.enemyAI = Enemy_GROUND_AI.enemy_walk_target;
			enemyGroundAI.enemyShield.SetActive (true);
			if(!enemyGroundAI.m_EnemyAIData.skinnedMeshRenderers[0].enabled){
				foreach(SkinnedMeshRenderer tempSkinnedMeshRenderer in enemyGroundAI.m_EnemyAIData.skinnedMeshRenderers){
					tempSkinnedMeshRenderer.enabled = true;
				}
				foreach(MeshRenderer tempMeshRenderer in enemyGroundAI.m_EnemyAIData.meshRenderers){
					tempMeshRenderer.enabled = true;
				}
			}
			break;

		}
	}
	/// <summary>
	/// Makes the collider solid and rebuilds stats from LevelManager's attack and hp for this
	/// enemyIndex, with defense, dodge and critical at 0. Each call adds another entry to
	/// LevelManager.enemies.
	/// </summary>
	public virtual void InitFlyEnemy(Enemy_Speical_AI _enemySpeicalAI = Enemy_Speical_AI.Enemy_SpeicalAI_Normal){
		enemyFlyAI.Build();
		enemyFlyAI.m_Collider.enabled = true;
		enemyFlyAI.m_Collider.isTrigger = false;
		enemyFlyAI.enabled = true;
		#region 在线使用
		int attack = LevelManager.Instance.GetEnemyAttack(enemyFlyAI.m_EnemyAIData.enemyIndex);
		int hp = LevelManager.Instance.GetEnemyHp(enemyFlyAI.m_EnemyAIData.enemyIndex);
		enemyFlyAI.m_EnemyAIData.Build(new GameDataEnemy(attack,0,hp,0,0));
		LevelManager.Instance.enemies.Add (enemyFlyAI.m_EnemyAIData);
		#endregion
		enemyFlyAI.m_EnemyAIData.warningDistance = 4;
		enemyFlyAI.m_EnemyAIData.isHide = false;
		enemySpeicalAI = _enemySpeicalAI;
		// Only Patrol1 targets the player. Every other listed mode patrols.
		switch(enemySpeicalAI){
		case Enemy_Speical_AI.Enemy_SpeicalAI_Normal:
		case Enemy_Speical_AI.Enemy_SpeicalAI_Trigger:
		case Enemy_Speical_AI.Enemy_SpeicalAI_InTheAir:
		case Enemy_Speical_AI.Enemy_SpeicalAI_Patrol2:
			enemyFlyAI.enemyAI = Enemy_AIR_AI.air_ai_patrol;
			break;
		case Enemy_Speical_AI.Enemy_SpeicalAI_Patrol1:
			enemyFlyAI.enemyAI = Enemy_AIR_AI.air_ai_target;
			break;
		}
	}
	/// <summary>
	/// Hides every renderer and disables the collider, gravity, ground AI and animator. Callers
	/// must ensure enemyGroundAI is not null.
	/// </summary>
	protected void SetToReadyState(){
		foreach(SkinnedMeshRenderer tempSkinnedMeshRenderer in enemyGroundAI.m_EnemyAIData.skinnedMeshRenderers){
			tempSkinnedMeshRenderer.enabled = false;
		}
		foreach(MeshRenderer tempMeshRenderer in enemyGroundAI.m_EnemyAIData.meshRenderers){
			tempMeshRenderer.enabled = false;
		}
		enemyGroundAI.m_Collider.enabled = false;
		enemyGroundAI.m_EnemyControll.MRigidbody.useGravity = false;
		enemyGroundAI.enabled  = false;
		enemyGroundAI.m_EnemyControll.MAnimator.enabled = false;
	}
	/// <summary>
	/// The early returns keep hidden enemies frozen before the level starts, during the guide, and
	/// after they are revealed.
	/// </summary>
	protected virtual void Update(){
		
		if(LevelManager.gameIsBegin == false) return;
		if(GameGuideManager.isGuiding == true) return;
		if(isSpawned == true) return;
		// Vector2.Distance ignores z. The result is stored on enemyGroundAI, where the Trigger
		// check reads it.
		if(PlayerController.curPlayer!=null && enemyGroundAI){
		enemyGroundAI.distance = Vector2.Distance(PlayerController.curPlayer.transform.position, transform.position);
		}
		switch(enemySpeicalAI){
		case Enemy_Speical_AI.Enemy_SpeicalAI_Trigger:
		case Enemy_Speical_AI.Enemy_SpeicalAI_InTheAir:
			CheckDistanceByPlayer();
			break;
		}
	}
	/// <summary>
	/// Runs every frame until the reveal. The hide step runs whenever the first renderer is on.
	/// </summary>
	protected void CheckDistanceByPlayer(){
	
		if(PlayerController.curPlayer==null || enemyGroundAI==null){
			return;
		}
		//一开始不显示
		if(enemyGroundAI.m_EnemyAIData.skinnedMeshRenderers[0].enabled){
			SetToReadyState();
		}
		//触发型的
		if(enemySpeicalAI == Enemy_Speical_AI.Enemy_SpeicalAI_Trigger){
			// A stored distance of exactly 99999 never triggers. Example: with distanceByPlayer
			// 1.5 and the player 1.2 away, the enemy is revealed in place with gravity on and an
			// Idle trigger.
			if(enemyGroundAI.distance!=99999 && enemyGroundAI.distance <= enemyGroundAI.distanceByPlayer){
				enemyGroundAI.m_EnemyControll.MAnimator.enabled = true;
				//显示3D
				foreach(SkinnedMeshRenderer tempSkinnedMeshRenderer in enemyGroundAI.m_EnemyAIData.skinnedMeshRenderers){
					tempSkinnedMeshRenderer.enabled = true;
				}
				foreach(MeshRenderer tempMeshRenderer in enemyGroundAI.m_EnemyAIData.meshRenderers){
					tempMeshRenderer.enabled = true;
				}
				enemyGroundAI.enabled = true;
				enemyGroundAI.m_Collider.enabled = true;
				enemyGroundAI.m_EnemyControll.MRigidbody.useGravity = true;
				enemyGroundAI.m_EnemyControll.MRigidbody.isKinematic = false;
				UIManager.enemySpawnPool.Spawn("Effect_EnemySpawn",transform.position,Quaternion.identity);
				enemyGroundAI.enemyAI = Enemy_GROUND_AI.enemy_walk_normal;
				// Switching to Normal and setting isSpawned ends both this check and Update's
				// work.
				enemySpeicalAI = Enemy_Speical_AI.Enemy_SpeicalAI_Normal;
				isSpawned = true;
				enemyGroundAI.m_EnemyAIData.isHide = false;
				enemyGroundAI.m_EnemyControll.MAnimator.SetTrigger(enemyGroundAI.m_EnemyControll.ani_Idle);
			}
		}
		//掉落型
		else{
			// Only the horizontal gap counts. For example, with the player at x 10, the enemy at x
			// 11.2 and range 1.5, the gap is 1.2, so the enemy drops. Until it lands, each pass
			// hides it first and shows it again only while the player stays within range.
			if(Mathf.Abs(PlayerController.curPlayer.transform.position.x - transform.position.x)<=enemyGroundAI.distanceByPlayer){
				//显示3D
				foreach(SkinnedMeshRenderer tempSkinnedMeshRenderer in enemyGroundAI.m_EnemyAIData.skinnedMeshRenderers){
					tempSkinnedMeshRenderer.enabled = true;
				}
				foreach(MeshRenderer tempMeshRenderer in enemyGroundAI.m_EnemyAIData.meshRenderers){
					tempMeshRenderer.enabled = true;
				}
				enemyGroundAI.m_EnemyControll.MRigidbody.useGravity = true;
				enemyGroundAI.m_EnemyControll.MRigidbody.isKinematic = false;
				enemyGroundAI.m_Collider.enabled = true;
				// AI, animator and the spawn effect wait until m_ColliderBelow reports ground.
				if(enemyGroundAI.m_EnemyControll.m_ColliderBelow){
					enemyGroundAI.m_EnemyControll.MAnimator.enabled = true;
					enemyGroundAI.enabled = true;
					UIManager.enemySpawnPool.Spawn("Effect_EnemySpawn",transform.position,Quaternion.identity);
					enemyGroundAI.enemyAI = Enemy_GROUND_AI.enemy_walk_normal;
					enemySpeicalAI = Enemy_Speical_AI.Enemy_SpeicalAI_Normal;
					isSpawned = true;
					enemyGroundAI.m_EnemyAIData.isHide = false;
					enemyGroundAI.m_EnemyControll.MAnimator.SetTrigger(enemyGroundAI.m_EnemyControll.ani_Idle);
				}
			}
		}
	}
	/// <summary>
	/// 自动小怪的特殊AI
	/// </summary>
	public virtual void SpeicalAI1(){
	}
	public virtual void SpeicalAI2(){
	}
	public virtual void SpeicalAI3(){
	}
}
