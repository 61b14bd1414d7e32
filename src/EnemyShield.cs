/*
 * A shield trigger on an enemy that damages and hurts the current player on contact. It uses the
 * attack value from the EnemyAIData two levels up the hierarchy.
 */
using UnityEngine;
public class EnemyShield : MonoBehaviour {

	// Use this for initialization
	private EnemyAIData enemyAIData;
	void Start () {
		// This assumes the shield sits exactly two levels below the object holding EnemyAIData.
		enemyAIData = transform.parent.parent.GetComponent<EnemyAIData>();
	}

	void OnTriggerEnter(Collider collider){
		// Players with either invincibility flag set take no hit.
		if(collider.tag.Equals ("Player") && !PlayerController.curPlayer.invincible && !PlayerController.curPlayer.specialInvincible){
			PlayerController.curPlayer.TakeDamage (this.gameObject,enemyAIData.DataAttack,DAMAGE_TYPE_ENUM.damage_type_normal,0,false);
			PlayerController.curPlayer.curDebuffType = PlayerController.DebuffType.DebuffType_Hurt;
			PlayerController.curPlayer.Hurt ();
		}
			
	}
}
