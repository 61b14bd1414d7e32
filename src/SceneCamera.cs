using UnityEngine;

/// <summary>
/// The level's camera: it shakes on a hit, then goes back where it was.
/// </summary>
public class SceneCamera : MonoBehaviour
{
	private float shakeTime;
	private float shakePower;
	private Vector3 restPosition;

	public void StartShake(float time, float power)
	{
		if (shakeTime <= 0)
		{
			restPosition = transform.localPosition;
		}
		shakeTime = time;
		shakePower = power;
	}

	void Update()
	{
		if (shakeTime <= 0)
		{
			return;
		}
		shakeTime -= Time.deltaTime;
		transform.localPosition = shakeTime > 0
			? restPosition + new Vector3(Random.Range(-shakePower, shakePower), Random.Range(-shakePower, shakePower), 0f)
			: restPosition;
	}
}
