/*
 * Spawns enemies here, giving each one the speeds, the waypoints and the current EnemyHP, and
 * raising EnemyHP by increaseHP after every spawn. After StartWave seconds, an enemy appears every
 * SpawnDelay seconds. A second branch adds one extra enemy each time timerRest runs out and pauses
 * spawning again.
 */
using UnityEngine;

public class spawner : MonoBehaviour
{
    [SerializeField]
    float EnemySpeed;
    [SerializeField]
    float EnemyRotSpeed;
    [SerializeField]
    float SpawnDelay;
    [SerializeField]
    float EnemyHP;
    [SerializeField]
    float increaseHP;
    [SerializeField]
    float StartWave;
    [SerializeField]
    float StartRest;
    [SerializeField]
    GameObject EnemyPrefab;
    [SerializeField]
    Transform[] Points;
    [SerializeField]
    int SpawnCount;
    float timer;
    float timerWave;
    float timerRest;
    Resources rs;

    void Start()
    {
        timer = SpawnDelay;
        timerWave = StartWave;
        timerRest = StartRest;
        rs = FindObjectOfType<Resources>();
    }

    void Update()
    {
        // Spawning runs while timerWave is under 1; until then it counts down.
        if (timerWave < 1)
        {
            if (timerRest > 0)
                timerRest -= Time.deltaTime;
            else
            {
                // Adding StartWave pushes timerWave back above 1, which starts a pause: with
                // StartWave 10 and timerWave 0.9 it becomes 10.9, so roughly ten seconds pass with
                // no spawns. timerRest also gets StartRest added to its slightly negative value.
                timerWave += StartWave;
                timerRest += StartRest;
                Enemy enemy = Instantiate(EnemyPrefab, transform.position, Quaternion.identity).GetComponent<Enemy>();
                enemy.Speed = EnemySpeed;
                enemy.RotationSpeed = EnemyRotSpeed;
                enemy.Points = Points;
                enemy.HP = EnemyHP;
                EnemyHP += increaseHP;
            }

            // This regular countdown still runs in the frame where the pause begins, and it keeps
            // its remaining time through the pause.
            if (timer > 0)
                timer -= Time.deltaTime;
            else
            {
                Enemy enemy = Instantiate(EnemyPrefab, transform.position, Quaternion.identity).GetComponent<Enemy>();
                enemy.Speed = EnemySpeed;
                enemy.RotationSpeed = EnemyRotSpeed;
                enemy.Points = Points;
                enemy.HP = EnemyHP;
                EnemyHP += increaseHP;
                timer = SpawnDelay;
            }
        }
        else
            timerWave -= Time.deltaTime;
    }
}
