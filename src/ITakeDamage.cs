using UnityEngine;

/// <summary>
/// What the player's attacks hit.
/// </summary>
public interface ITakeDamage {
	void TakeDamage(GameObject obj, int damage, DAMAGE_TYPE_ENUM damageType, int critical);
	void TakeDamage(GameObject obj, int damage, DAMAGE_TYPE_ENUM damageType, int critical, bool canDodge);
}
