using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A fight that holds the player until its enemies are killed: the last kill ends it.
/// </summary>
public class EnemyListTrigger : MonoBehaviour
{
	public List<Transform> enemies = new List<Transform>();
	public bool isFinished;

	public void KillEnemy(Transform enemy)
	{
		if (enemies.Remove(enemy) && enemies.Count == 0)
		{
			isFinished = true;
			Debug.Log(name + " cleared");
			gameObject.SetActive(false);
		}
	}
}
