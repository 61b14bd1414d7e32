/*
 * A repeating lightning trap that runs while the player is within data.triggerEnterDistance. A
 * Ready phase shows a warning object. Fire then spawns a Lighting strike whose finish callback
 * starts a cooldown, after which the cycle repeats. Moving out of range resets the trap to Idle
 * from any phase.
 */
using UnityEngine;

public class LightingMaker : SceneObjectBase
{
    [SerializeField] private ActionState currentActionState = ActionState.None;
    [SerializeField] private float distance;
    [SerializeField] private float readyTime = 1f;
    [SerializeField] private float cdTime = 2f;
    [SerializeField] private GameObject lighting;
    [SerializeField] private float readyStartTime;
    [SerializeField] private float fireStartTime;
    [SerializeField] private float cdStartTime;

    void Update()
    {
        if (PlayerController.curPlayer != null)
        {
            distance = Vector3.Distance(PlayerController.curPlayer.transform.position, transform.position);
            if (distance <= data.triggerEnterDistance)
            {
                // There is no None case, so after spawning the trap stays inert until one frame
                // with the player out of range sets Idle.
                switch (currentActionState)
                {
                    case ActionState.Idle:
                        currentActionState = ActionState.Ready;
                        readyStartTime = Time.time;
                        break;
                    case ActionState.Ready:
                        NGUITools.SetActive(lighting, true);
                        if (Time.time - readyStartTime >= readyTime)
                        {
                            currentActionState = ActionState.Fire;
                            NGUITools.SetActive(lighting, false);
                            fireStartTime = Time.time;
                            // The Fire state only waits; this callback moves the trap to CoolDown.
                            // The strike is placed at the trap's own height.
                            Lighting.ShowLighting(data.damage, fireStartTime, () =>
                             {
                                 currentActionState = ActionState.CoolDown;
                                 cdStartTime = Time.time;
                             }, transform.position.y);
                        }
                        break;
                    case ActionState.CoolDown:
                        if (Time.time - cdStartTime >= cdTime)
                        {
                            // Cooldown returns to Ready, not Idle. With the default values,
                            // strikes repeat every 1 + 3 + 2 = 6 seconds while the player stays in
                            // range.
                            currentActionState = ActionState.Ready;
                            readyStartTime = Time.time;
                        }
                        break;
                    case ActionState.Fire:
                        break;
                }
            }
            else
            {
                // This applies even mid-Fire. A strike already spawned can still call back later
                // and set CoolDown.
                currentActionState = ActionState.Idle;
            }
        }
    }

    enum ActionState
    {
        None,
        Idle,
        Ready,
        Fire,
        CoolDown
    }
}
