/*
 * Shared state for mini-game enemies: speed, score, reward or punishment choice and tip label. It
 * also sets the enemy's facing rotation from the controller's direction.
 */
using UnityEngine;

public class MiniGame1EnemyCtrl : MonoBehaviour {
	protected EnemyControll m_EnemyControll;
	public Animator animator;
	protected AnimatorStateInfo stateInfo;
	public float speed;
	public float tempSpeed;
	public int score;
	public bool isReward;
	protected int rewardIndex;
	protected int punishIndex;
	/// <summary>
	/// These labels are indexed by rewardIndex and punishIndex, so their order must match the cases
	/// in the subclasses' Die methods.
	/// </summary>
	protected string[] rewardContent = new string[]{"时间冻结3秒", "额外获得1张卡" };
	protected string[] punishContent = new string[]{ "时间-3秒","攻击速度减缓50%" };
	public Transform tipPos;
	protected MiniGameEnemyTag tip;
    public void RotateLookAtTarget()
    {
        // Yaw is the integer direction value times 90 degrees.
        transform.localEulerAngles = Vector3.up * (int)m_EnemyControll.MDirection * 90;
    }
}
