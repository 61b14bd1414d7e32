/*
 * A ground mini-game enemy that walks along platforms, turns at edges, and on death applies a
 * reward, a punishment or a score tip. Build fetches the EnemyControll, picks a random reward or
 * punishment index when flagged, and shows the matching tip. If both flags are set, reward wins
 * over punishment. Enemies with isSpecial set add to specialEnemyCount when they die.
 */
using UnityEngine;

public class MiniGame1EnemyGroundAI : MiniGame1EnemyCtrl
{
    public bool isPunish;
    public bool isSpecial;

	
	// Use this for initialization
	public void Build (bool isSpecial) 
	{
        m_EnemyControll = GetComponent<EnemyControll>();
		m_EnemyControll.MRigidbody.velocity = Vector3.zero;
		gameObject.layer = LayerMask.NameToLayer("Enemy");
        this.isSpecial = isSpecial;
		animator.SetTrigger("walk");
		RotateLookAtTarget();
		if (isReward)
		{
			rewardIndex = UnityEngine.Random.Range(0, 2);
			tip = MiniGameEnemyTag.ShowMiniGameEnemyTag(tipPos, rewardContent[rewardIndex]);
		}
		else if (isPunish)
		{
			punishIndex = UnityEngine.Random.Range(0, 2);
			tip = MiniGameEnemyTag.ShowMiniGameEnemyTag(tipPos, punishContent[punishIndex]);
		}
		else tip = MiniGameEnemyTag.ShowMiniGameEnemyTag(tipPos, "+" + score);
		speed = tempSpeed;
		// Speed is 1.5 times tempSpeed once the challenge time is 10 or less.
		speed *= MiniGame1UIManager.Instance.challengeTime > 10f ? 1f : 1.5f;
	}
	void Update()
	{
		stateInfo = animator.GetCurrentAnimatorStateInfo(0);
		// Moves only in the walk state and while grounded.
		if (stateInfo.IsName ("walk") && m_EnemyControll.m_ColliderBelow) {
			transform.localPosition += Vector3.right * speed * (int)m_EnemyControll.MDirection * Time.timeScale;
		}
		// Turns around when the ground ahead on its facing side is missing. The enum value is
		// negated, so the two directions must be opposite integers.
		if (m_EnemyControll.m_ColliderBelow && ((m_EnemyControll.MDirection == Enemy_Direction.enemy_dir_left && !m_EnemyControll.m_ColliderLeftBelow) ||
			(m_EnemyControll.MDirection == Enemy_Direction.enemy_dir_right && !m_EnemyControll.m_ColliderRightBelow))) {
			m_EnemyControll.MDirection = (Enemy_Direction)(-(int)m_EnemyControll.MDirection);
		}
	}
	public void Die()
	{
		// An impulse along +z pushes the dead body away.
		m_EnemyControll.MRigidbody.AddForce(Vector3.forward*10 ,ForceMode.Impulse);
		gameObject.layer = LayerMask.NameToLayer("Object");
		animator.SetTrigger("hurt");
		if (isSpecial)
			MiniGame1Manager.Instance.specialEnemyCount++;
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
		else if (isPunish)
		{		
			// Punishment 0 removes 3 seconds and ends the challenge if the time reaches zero, for
			// example 2 becomes -1. Punishment 1 slows the player for 5 seconds.
			switch (punishIndex)
			{
				case 0:
					MiniGame1UIManager.Instance.challengeTime -= 3f;
					if (MiniGame1UIManager.Instance.challengeTime <= 0f) MiniGame1UIManager.Instance.ChallengeFinished();
					MiniGame1UIManager.Instance.TimeMinusAnimation();
					break;
				case 1:
					MiniGame1Manager.Instance.player.slowDownTime = 5f;
					UIManager.playerSpawnPool.Spawn("Effect_Slow", MiniGame1Manager.Instance.player.transform.position, Quaternion.identity);
					break;
			}
			tip.SpecialDismissAnimation();
		}
		else tip.NormalDismissAnimation(score);
	}
}
