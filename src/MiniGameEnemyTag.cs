using UnityEngine;

/// <summary>
/// The tag over a mini-game enemy: its score, reward or punishment.
/// </summary>
public class MiniGameEnemyTag : MonoBehaviour
{
	public string text;

	private Transform follow;

	public static MiniGameEnemyTag ShowMiniGameEnemyTag(Transform pos, string text)
	{
		MiniGameEnemyTag tag = UIManager.uiPool.Spawn("MiniGameEnemyTag").GetComponent<MiniGameEnemyTag>();
		tag.text = text;
		tag.follow = pos;
		tag.transform.position = pos.position;
		return tag;
	}

	void Update()
	{
		if (follow != null)
		{
			transform.position = follow.position;
		}
	}

	/// <summary>
	/// The enemy was killed for its score.
	/// </summary>
	public void NormalDismissAnimation(int score)
	{
		MiniGame1Manager.Instance.score += score;
		SpecialDismissAnimation();
	}

	public void SpecialDismissAnimation()
	{
		follow = null;
		UIManager.uiPool.Despawn(transform);
	}
}
