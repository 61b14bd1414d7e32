/*
 * Runs a tap-to-shoot mini game. A click that is not over UI, made while the challenge timer is
 * non-zero, raycasts onto touchLayer, turns the player toward the hit point and attacks it.
 * StartChallenge launches six spawn coroutines, each with its own interval, spawn chance and spawn
 * point. They run until ChallengeFinished sets the shared flag. Lanes 3 and 4 share the
 * specialEnemyCount budget, and lane 5 draws on airEnemyCount.
 */
using UnityEngine;
using System.Collections;

public class MiniGame1Manager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, so it is null before this component starts.
    /// </summary>
    public static MiniGame1Manager Instance;
    public LayerMask touchLayer;
    /// <summary>
    /// Needs at least six entries; lane i spawns at index i - 1.
    /// </summary>
    public Transform[] enemySpawnPos;
    public MiniGame1PlayerController player;
    private Ray ray;
    private RaycastHit hit;
    public int score = 0;
    /// <summary>
    /// These budgets are only ever decremented; StartChallenge leaves them as they are.
    /// </summary>
    public int specialEnemyCount = 5;
    public int airEnemyCount = 2;
    public bool challengeFinished = true;

    void Start()
    {
        Instance = this;
    }

    void Update()
    {
        if (!UICamera.isOverUI)
        {
            if (Input.GetMouseButtonDown(0)) //在指定地形进行攻击
            {
                if (MiniGame1UIManager.Instance.challengeTime != 0)
                {
                    TouchScreenFire();
                }
            }
        }
    }

    public void StartChallenge()
    {
        challengeFinished = false;
        // One coroutine per spawn lane 1–6; each ends once challengeFinished is set, spawning
        // nothing after its current wait.
        for (int i = 1; i <= 6; i++)
        {
            StartCoroutine(SpawnEnemy(i));
        }
    }

    public void ChallengeFinished()
    {
        challengeFinished = true;
    }

    private void TouchScreenFire()
    {
        ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        // Hits beyond 100 units or outside touchLayer are ignored.
        if (Physics.Raycast(ray, out hit, 100, touchLayer.value))
        { 
            // The angle from the x axis in degrees, from 0 to 90, computed from absolute offsets.
            float angle = Mathf.Atan2(Mathf.Abs(player.transform.position.z - hit.point.z), Mathf.Abs(player.transform.position.x - hit.point.x))*Mathf.Rad2Deg;
            // Yaw is 90 - angle to the right and angle - 90 to the left. A hit straight to the
            // right gives 90, and one straight ahead along z gives 0. Because the offsets are
            // absolute, the yaw stays within -90 to 90, so a point behind is treated like one in
            // front.
            player.transform.localEulerAngles = Vector3.up * (hit.point.x >= player.transform.position.x ? 90 - angle : angle - 90);
            player.Attack(hit.point);
            MiniGame1UIManager.Instance.Aiming(hit.point);
        }

    }

    IEnumerator SpawnEnemy(int index)
    {
        int random = 0;
        while(!challengeFinished)
        {
            // Rolled before the wait. Random.Range(0, 100) yields 0 to 99, so random <= 25 is a
            // 26% chance.
            random = Random.Range(0, 100);
            switch (index)
            {
                case 1:
                    yield return new WaitForSeconds(2.2f);
                    if (!challengeFinished && random <= 25)
                    {
                        int enemyRoll = Random.Range(0, 100);
                        // Weights: 0–60 gives type 1 (61%), 61–65 type 2 (5%), 66–95 type 3 (30%),
                        // 96–99 type 4 (4%).
                        int enemyNumber = enemyRoll <= 60 ? 1 : enemyRoll <= 65 ? 2 : enemyRoll <= 95 ? 3 : 4;
                        UIManager.enemySpawnPool.Spawn("MiniGame1_Enemy" + enemyNumber, enemySpawnPos[0].position, Quaternion.identity).GetComponent<MiniGame1EnemyGroundAI>().Build(false);
                    }
                    break;
                case 2:
                    yield return new WaitForSeconds(1.5f);
                    if (!challengeFinished && random <= 12)
                    {
                        // A 13% chance every 1.5 seconds.
                        UIManager.enemySpawnPool.Spawn("MiniGame1_Enemy5", enemySpawnPos[1].position, Quaternion.identity).GetComponent<MiniGame1EnemyGroundAI>().Build(false);
                    }
                    break;
                case 3:
                    yield return new WaitForSeconds(2f);
                    // Shares specialEnemyCount with lane 4, and builds with true, unlike lanes 1,
                    // 2 and 6.
                    if (!challengeFinished && random <= 25 && specialEnemyCount > 0)
                    {
                        specialEnemyCount--;
                        int enemyRoll = Random.Range(0, 100);
                        int enemyNumber = enemyRoll <= 60 ? 1 : enemyRoll <= 65 ? 2 : enemyRoll <= 95 ? 3 : 4;
                        UIManager.enemySpawnPool.Spawn("MiniGame1_Enemy" + enemyNumber, enemySpawnPos[2].position, Quaternion.identity).GetComponent<MiniGame1EnemyGroundAI>().Build(true);
                    }
                    break;
                case 4:
                    yield return new WaitForSeconds(2f);
                    if (!challengeFinished && random <= 25 && specialEnemyCount > 0)
                    {
                        specialEnemyCount--;
                        int enemyRoll = Random.Range(0, 100);
                        int enemyNumber = enemyRoll <= 60 ? 1 : enemyRoll <= 65 ? 2 : enemyRoll <= 95 ? 3 : 4;
                        UIManager.enemySpawnPool.Spawn("MiniGame1_Enemy" + enemyNumber, enemySpawnPos[3].position, Quaternion.identity).GetComponent<MiniGame1EnemyGroundAI>().Build(true);
                    }
                    break;
                case 5:
                    yield return new WaitForSeconds(3.6f);
                    if (!challengeFinished && random <= 30 && airEnemyCount > 0)
                    {
                        airEnemyCount--;
                        // Type 6 comes up 91% of the time and type 7 9%. At most airEnemyCount air
                        // enemies spawn in total.
                        int enemyNumber = Random.Range(0, 100) <= 90 ? 6 : 7;
                        UIManager.enemySpawnPool.Spawn("MiniGame1_Enemy" + enemyNumber, enemySpawnPos[4].position, Quaternion.identity).GetComponent<MiniGame1EnemyAirAI>().Build();
                    }
                    break;
                case 6:
                    yield return new WaitForSeconds(8f);
                    if (!challengeFinished && random <= 25)
                    {
                        // Random.Range(8, 11) picks Enemy8, Enemy9 or Enemy10.
                        UIManager.enemySpawnPool.Spawn("MiniGame1_Enemy" + Random.Range(8, 11), enemySpawnPos[5].position, Quaternion.identity).GetComponent<MiniGame1EnemyGroundAI>().Build(false);
                    }
                    break;
            }
        }
    }
}
