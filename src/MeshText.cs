using UnityEngine;

/// <summary>
/// A text in the world over a target: a damage number that floats up and goes back to its pool,
/// or a buff's text that stays until its caller takes it away.
/// </summary>
public class MeshText : MonoBehaviour
{
	public string text;
	public Color color = Color.white;
	public float height = 2f;
	public float riseSpeed = 1f;
	public float lifeTime = 1f;

	private float life;
	private bool floating;

	public void BuildDamageLabel(int number, FONT_TYPE_ENUM fontType, GameObject target, float scale)
	{
		text = number.ToString();
		color = Color.white;
		float size = scale;
		if (fontType == FONT_TYPE_ENUM.font_type_playerSkillDamageNumber)
		{
			color = new Color(0.6f, 0.2f, 1f);
		}
		else if (fontType == FONT_TYPE_ENUM.font_type_playerCriticalDamageNumber)
		{
			color = new Color(1f, 0.2f, 0.2f);
			size *= 1.5f;
		}
		transform.localScale = Vector3.one * size;
		transform.position = target.transform.position + Vector3.up * height;
		life = lifeTime;
		floating = true;
	}

	public void BuildTemporaryBuffLabel(string content, GameObject target)
	{
		text = content;
		color = Color.white;
		transform.localScale = Vector3.one;
		transform.position = target.transform.position + Vector3.up * height;
		floating = false;
	}

	void Update()
	{
		if (!floating)
		{
			return;
		}
		transform.position += Vector3.up * riseSpeed * Time.deltaTime;
		if ((life -= Time.deltaTime) <= 0)
		{
			floating = false;
			UIManager.playerSpawnPool.Despawn(transform);
		}
	}
}
