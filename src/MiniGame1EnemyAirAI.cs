/*
 * A flying mini-game enemy that moves in its facing direction while zigzagging vertically, and
 * applies its reward or score tip when it dies. Build must run before Update, because it fetches
 * the EnemyControll that movement reads. Build also resets physics, starts the walk animation and
 * shows the tip. Speed becomes 1.5 times tempSpeed once the challenge time is 10 or less.
 */
using UnityEngine;

public class MiniGame1EnemyAirAI : MiniGame1EnemyCtrl
{

	public float patrolTime;
	public int verticalDirection;
	public string deadEffectName;
	public Transform deadPos;
	// Use this for initialization
	public void Build()
	{
		m_EnemyControll = GetComponent<EnemyControll>();
		m_EnemyControll.MRigidbody.velocity = Vector3.zero;
		m_EnemyControll.MRigidbody.useGravity = false;
		m_EnemyControll.MRigidbody.isKinematic = false;
		gameObject.layer = LayerMask.NameToLayer("Enemy");
		animator.SetTrigger("walk");
		RotateLookAtTarget();
		patrolTime = 1f;
		verticalDirection = UnityEngine.Random.Range(0, 2) == 0 ? 1 : -1;
		if (isReward)
		{
			rewardIndex = UnityEngine.Random.Range(0, 2);
			tip = MiniGameEnemyTag.ShowMiniGameEnemyTag(tipPos, rewardContent[rewardIndex]);
		}
		else tip = MiniGameEnemyTag.ShowMiniGameEnemyTag(tipPos, "+" + score);
		speed = tempSpeed;
		speed *= MiniGame1UIManager.Instance.challengeTime > 10f ? 1f : 1.5f;
	}
	// Update is called once per frame
	void Update()
	{
		stateInfo = animator.GetCurrentAnimatorStateInfo(0);
		if (stateInfo.IsName("walk"))
		{
			// Steps are scaled by Time.timeScale rather than deltaTime, so speed is in units per
			// frame.
			transform.localPosition += Vector3.right * speed * (int)m_EnemyControll.MDirection * Time.timeScale;

			patrolTime -= Time.deltaTime;
			if (patrolTime <= 0f)
			{
				// The vertical direction flips after a random 1.5 to 2.5 seconds. The first flip
				// comes after the 1 second set in Build.
				patrolTime = UnityEngine.Random.Range(1.5f, 2.5f);
				verticalDirection = -verticalDirection;
			}
			transform.localPosition += Vector3.up * speed * verticalDirection * Time.timeScale;
		}
	}
	public void Die()
	{
		// Gravity turns on so the body falls, and the layer moves from Enemy to Object.
		m_EnemyControll.MRigidbody.useGravity = true;
		m_EnemyControll.MRigidbody.isKinematic = false;
		gameObject.layer = LayerMask.NameToLayer("Object");
		animator.SetTrigger("hurt");

		MiniGame1Manager.Instance.airEnemyCount++;

		// Reward 0 sets a 3-second freeze, and reward 1 adds an extra equipment card.
		if (isReward)
		{
			switch (rewardIndex)
			{
				case 0:
					MiniGame1UIManager.Instance.challengeFreezeTime = 3f;
					UIManager.uiPool.Spawn("Effect_Freeze");
					break;
				case 1:
					MiniGame1UIManager.Instance.extraEquipmentCardCount++;
					MiniGame1UIManager.Instance.ExtraCardAnimation();
					break;
			}
			tip.SpecialDismissAnimation();
		}
		else tip.NormalDismissAnimation(score);
	}
}
