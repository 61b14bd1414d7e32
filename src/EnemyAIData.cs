using UnityEngine;
using System.Collections;

/// <summary>
/// An enemy's settings and fighting stats.
/// </summary>
public class EnemyAIData : MonoBehaviour
{
	public int enemyIndex;
	public bool isDead;
	public bool isHide;
	public bool isSlowDown;
	public float warningDistance = 4f;
	public float warningDistanceRate = 1f;
	public float attackDistance = 2f;
	public float attackSpeed = 2f;
	public float MSpeedX = 0.05f;
	public float movementSpeedRate = 1f;
	public float minIdleTime = 1f;
	public float maxIdleTime = 2f;
	public float dieTime = 1f;
	public string deadEffectName = "Effect_EnemyDeath1";
	public Transform deadPos;
	public Transform ad;
	public SkinnedMeshRenderer[] skinnedMeshRenderers = new SkinnedMeshRenderer[0];
	public MeshRenderer[] meshRenderers = new MeshRenderer[0];

	/// <summary>
	/// Until Build runs, all stats are zero.
	/// </summary>
	[SerializeField]
	private GameData data = new GameData(0, 0, 0, 0, 0, GameData_Type_Enum.E_Enemy);

	public int DataAttack { get { return data.attack; } }
	public int DataHp { get { return data.hp; } }
	public int DataCritical { get { return data.critical; } }

	/// <summary>
	/// Takes new stats for a new life, shown again.
	/// </summary>
	public void Build(GameData gameData)
	{
		// Replaces the whole record and shows the renderers again, which OnDead leaves hidden.
		data = gameData;
		SetRenderers(true);
	}

	public void Damage(int damage)
	{
		// Not clamped: 5 hp hit for 12 leaves -7.
		data.hp -= damage;
	}

	/// <summary>
	/// The hurt blink.
	/// </summary>
	public IEnumerator OnHurt()
	{
		SetRenderers(false);
		yield return new WaitForSeconds(0.1f);
		SetRenderers(true);
	}

	/// <summary>
	/// Blinks twice, then hides.
	/// </summary>
	public IEnumerator OnDead()
	{
		// Off 0.1 s, on 0.1 s, twice, then hidden: 0.4 s in all.
		for (int i = 0; i < 2; i++)
		{
			SetRenderers(false);
			yield return new WaitForSeconds(0.1f);
			SetRenderers(true);
			yield return new WaitForSeconds(0.1f);
		}
		SetRenderers(false);
	}

	private void SetRenderers(bool show)
	{
		// Both arrays default to empty, so an enemy with no renderers set does not blink.
		foreach (SkinnedMeshRenderer tempSkinnedMeshRenderer in skinnedMeshRenderers)
		{
			tempSkinnedMeshRenderer.enabled = show;
		}
		foreach (MeshRenderer tempMeshRenderer in meshRenderers)
		{
			tempMeshRenderer.enabled = show;
		}
	}
}
