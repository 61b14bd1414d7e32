/*
 * Fires pooled enemy bullets. Each call spawns the prefab named m_Bullet from the enemy spawn pool
 * and places it at a spawn point. It then initializes the bullet with the controller's facing
 * direction, m_Speed, and the enemy's attack and critical stats. One overload uses m_Muzzle, and
 * the other takes an explicit point.
 */
using UnityEngine;

public class EnemyShoot : MonoBehaviour {

    [SerializeField]
    protected float m_Speed;
	public Transform m_Muzzle;
    [SerializeField]
    public string m_Bullet;
    /// <summary>
    /// Subclasses can override this muzzle-based overload. The Transform overload is not virtual.
    /// </summary>
    public virtual void Shoot(EnemyControll ctrl)
    {
        GameObject bullet = UIManager.enemySpawnPool.Spawn(m_Bullet).gameObject;
        bullet.transform.localPosition = m_Muzzle.position;
        bullet.GetComponent<EnemyBullet>().Initialze(gameObject, ctrl.MDirection, m_Speed,
                                                     ctrl.MEnemyData.DataAttack,
                                                     true, ctrl.MEnemyData.DataCritical
                                                     );
    }
	public void Shoot(EnemyControll ctrl,Transform shootPos)
	{
		GameObject bullet = UIManager.enemySpawnPool.Spawn(m_Bullet).gameObject;
		bullet.transform.localPosition = shootPos.position;
		bullet.GetComponent<EnemyBullet>().Initialze(gameObject, ctrl.MDirection, m_Speed,
			ctrl.MEnemyData.DataAttack,
			true, ctrl.MEnemyData.DataCritical
		);
	}
}
