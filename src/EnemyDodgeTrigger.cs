/*
 * Makes the linked enemy jump when a Bullet-tagged collider enters this trigger, then blocks
 * further jumps for three seconds.
 */
using UnityEngine;

public class EnemyDodgeTrigger : MonoBehaviour
{
    [SerializeField]
    private EnemyControll enemyControll;
    [SerializeField]
    private float jumpCd;
    [SerializeField]
    private float jumpForce;

    // Update is called once per frame
    void Update()
    {
        if (jumpCd > 0)
        {
            jumpCd -= Time.deltaTime;
            if (jumpCd <= 0)
            {
                // Clamps the countdown to exactly zero, since OnTriggerEnter only allows a jump
                // when jumpCd equals zero.
                jumpCd = 0;
            }
        }
    }

    void OnTriggerEnter(Collider collider)
    {
        if (jumpCd != 0)
        {
            return;
        }

        if (collider.tag.Equals("Bullet"))
        {
            jumpCd = 3;
            enemyControll.MAnimator.SetTrigger("jump");
            // Clearing velocity first makes the impulse produce the same jump whatever the enemy's
            // current motion.
            enemyControll.MRigidbody.velocity = Vector3.zero;
            enemyControll.MRigidbody.AddForce(Vector3.up * jumpForce, ForceMode.Impulse);
        }
    }
}
