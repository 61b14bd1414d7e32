/*
 * A timed lightning strike created at runtime. ShowLighting instantiates the prefab and arms it.
 * Update then moves it from Charging to Lighting to Destroy, using timers measured from the start
 * time the caller supplies. While charging it tracks the current player's horizontal position.
 * Once it strikes, it stays in place, enables its trigger collider, and OnTriggerEnter applies the
 * damage.
 */
using UnityEngine;
using System;

public class Lighting : MonoBehaviour
{
    [SerializeField] private ActionState currentActionState = ActionState.None;
    [SerializeField] private GameObject charging;
    [SerializeField] private GameObject lighting;
    [SerializeField] private float chargeTime = 2f;
    [SerializeField] private float lightingTime = 3f;
    [SerializeField] private BoxCollider curCollider;
    private int damage;
    private float startTime;
    [SerializeField] private float posY;
    private Action onFinished;

    /// <summary>
    /// Set on the first damaging hit, so one strike damages the player at most once.
    /// </summary>
    private bool damageIsDone;

    public static GameObject ShowLighting(int _damage, float _startTime, Action _onFinished, float _posY)
    {
        var obj = NGUITools.AddChild(LevelManager.effectroot, Resources.Load<GameObject>("New/SceneObject/Lighting"));
        obj.name = "Lighting";
        var lighting = obj.GetComponent<Lighting>();
        lighting.damage = _damage;
        lighting.startTime = _startTime;
        lighting.onFinished = _onFinished;
        lighting.posY = _posY;
        // Update has no None case and would do nothing, so arming the state here is what starts
        // the sequence.
        lighting.currentActionState = ActionState.Charging;
        return obj;
    }

    void Update()
    {
        if (PlayerController.curPlayer != null)
        {
            switch (currentActionState)
            {
                case ActionState.Charging:
                    // Follows the player on x and z at 3.3 units above posY. The position freezes
                    // as soon as the state leaves Charging.
                    transform.localPosition = new Vector3(PlayerController.curPlayer.transform.position.x, posY+ 3.3f, PlayerController.curPlayer.transform.position.z);
                    if (!charging.activeSelf)
                        charging.SetActive(true);
                    if (Time.time - startTime >= chargeTime)
                        currentActionState = ActionState.Lighting;
                    break;
                case ActionState.Lighting:
                    if (!lighting.activeSelf)
                    {
                        lighting.SetActive(true);
                        curCollider.enabled = true;
                    }
                    // Both timers count from startTime, so with the defaults the strike phase
                    // lasts lightingTime minus chargeTime, 3 - 2 = 1 second.
                    if (Time.time - startTime >= lightingTime)
                    {
                        onFinished();
                        currentActionState = ActionState.Destroy;
                    }
                    break;
                // Reached one frame after onFinished has run.
                case ActionState.Destroy:
                    Destroy(gameObject);
                    break;
            }
        }
        else
        {
            // Without a player the object is removed at once and onFinished is not called.
            currentActionState = ActionState.Destroy;
            Destroy(gameObject);
        }
    }

    void OnTriggerEnter(Collider collider)
    {
        if (collider.tag.Equals("Player") && !damageIsDone)
        {
            // An invincible player takes no damage, and the collider stays enabled.
            if (!(PlayerController.curPlayer.invincible | PlayerController.curPlayer.specialInvincible))
            {
                curCollider.enabled = false;
                damageIsDone = true;
                PlayerController.curPlayer.TakeDamage(gameObject, damage, DAMAGE_TYPE_ENUM.damage_type_normal, EnemyAIBase.Enemy_State.Normal, false);
            }
        }
    }

    private enum ActionState
    {
        None,
        Charging,
        Lighting,
        Destroy
    }

}
