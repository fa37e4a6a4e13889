/*
 * Walks an enemy through Points in order, turning gradually toward each waypoint and stepping at
 * Speed. Escaping past the last waypoint costs a life, and bolt hits reduce HP until a kill reward
 * is paid. The spawner assigns Speed, RotationSpeed, HP and Points right after instantiation,
 * before Start reads Points[0].
 */
using UnityEngine;

public class Enemy : MonoBehaviour
{
    [HideInInspector]
    public float Speed;
    [HideInInspector]
    public float RotationSpeed;
    [HideInInspector]
    public float HP;
    [HideInInspector]
    public Transform[] Points;

    int index;
    Transform currentPoint;
    Resources rs;

    void Start()
    {
        rs = FindObjectOfType<Resources>();
        index = 0;
        currentPoint = Points[index];
    }

    void Update()
    {
        // This vector points from the enemy to the waypoint, so the enemy turns to face where it walks.
        Vector3 target = currentPoint.position - transform.position;
        target = Vector3.RotateTowards(transform.forward, target, RotationSpeed * Time.deltaTime, 0.0f);
        transform.rotation = Quaternion.LookRotation(target);
        transform.position = Vector3.MoveTowards(transform.position, currentPoint.position, Speed * Time.deltaTime);
        // MoveTowards returns the target itself once the remaining distance fits in one step, so
        // this becomes true on arrival.
        if (transform.position == currentPoint.position)
        {
            index++;
            if (index < Points.Length)
                currentPoint = Points[index];
            else
            {
                rs.LostLive();
                Destroy(gameObject);
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // Requiring HP > 0 stops a second bolt in the same frame from paying the kill reward again
        // before Destroy takes effect.
        if (other.CompareTag("Bolt") && HP > 0)
        {
            HP -= other.GetComponent<Bolt>().Damage;
            Destroy(other.gameObject);
            if (HP <= 0)
            {
                rs.KillEnemy();
                Destroy(gameObject);
            }
        }
    }
}
