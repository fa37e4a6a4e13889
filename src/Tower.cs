/*
 * Turret that locks onto the first enemy found within radius, turns its first child (the gun)
 * toward it and fires every fireDelay seconds while a target is held. The target is dropped when
 * it leaves the radius or is destroyed, and a new search runs on the next frame.
 */
using UnityEngine;
public class Tower : MonoBehaviour
{
    [SerializeField]
    LayerMask enemyLayar;
    [SerializeField]
    float fireDelay;
    [SerializeField]
    float radius;
    [SerializeField]
    float boltSpeed;
    [SerializeField]
    float damage;
    [SerializeField]
    Bolt boltPrefab;
    Transform firePoint;
    Transform gun;
    Transform enemy;
    float timer;
    Vector3 gunDirection;


    private void Start()
    {
        gun = transform.GetChild(0);
        firePoint = gun.GetChild(0);
    }
    void Update()
    {
        if (timer > 0)
            timer -= Time.deltaTime;
        else
        {
            // The timer rests at zero or below while idle, so a newly found target is shot on the
            // next frame.
            if(enemy)
                Fire();
        }
        if (enemy)
        {
            gunDirection = enemy.GetChild(0).position;
            // The aim height is half the height gap, taken before gun.position is subtracted: a
            // gun at y 2 and a target child at y 0.5 give 0.75, then 0.75 − 2 = −1.25, aiming
            // down.
            gunDirection.y = (gun.position.y - gunDirection.y) / 2.0f;
            gunDirection -= gun.position;
            gun.rotation = Quaternion.LookRotation(gunDirection);
            if (Vector3.Distance(transform.position, enemy.position) > radius)
                enemy = null;
        }
        else
        {
            Collider[] coll = Physics.OverlapSphere(transform.position, radius, enemyLayar);
            if (coll.Length != 0)
            {
                enemy = coll[0].transform;
            }
        }
    }

    void Fire()
    {
        Bolt bolt = Instantiate(boltPrefab, firePoint.position, Quaternion.identity);
        // The bolt is aimed at the enemy's second child rather than at the point the gun tracks.
        bolt.transform.LookAt(enemy.GetChild(1).position);
        bolt.Speed = boltSpeed;
        bolt.Damage = damage;
        timer = fireDelay;
    }
}
