using UnityEngine;

/// <summary>
/// The parts every enemy controller uses. They are got on first use, since other scripts on the
/// enemy may need them before this one wakes.
/// </summary>
public class EnemyComponent : MonoBehaviour
{
	public string ani_Idle = "idle";
	public string ani_Attack = "attack";
	public string ani_Attack3 = "attack3";
	public string ani_Die = "die";

	[SerializeField]
	protected Enemy_Direction m_Direction = Enemy_Direction.enemy_dir_right;

	private Collider m_Collider;
	private Rigidbody m_Rigidbody;
	private Animator m_Animator;

	public Collider MCollider
	{
		get {
			if (m_Collider == null) m_Collider = GetComponent<Collider>();
			return m_Collider;
		}
	}

	public Transform MTransform
	{
		get { return transform; }
	}

	public Rigidbody MRigidbody
	{
		get {
			if (m_Rigidbody == null) m_Rigidbody = GetComponent<Rigidbody>();
			return m_Rigidbody;
		}
	}

	public Animator MAnimator
	{
		get {
			if (m_Animator == null) m_Animator = GetComponent<Animator>();
			return m_Animator;
		}
	}

	/// <summary>
	/// Setting the facing also turns the model: yaw is the direction times 90.
	/// </summary>
	public Enemy_Direction MDirection
	{
		get { return m_Direction; }
		set {
			m_Direction = value;
			MTransform.localEulerAngles = new Vector3(0f, (int)value * 90f, 0f);
		}
	}

	/// <summary>
	/// Sets the facing and leaves the model as it is.
	/// </summary>
	public Enemy_Direction MDirectionNotRotate
	{
		get { return m_Direction; }
		set { m_Direction = value; }
	}
}
