/*
 * Moves a projectile along its local forward axis at Speed units per second and destroys it 1.5
 * seconds after Start.
 */
using UnityEngine;


public class Bolt : MonoBehaviour
{
    [HideInInspector]
    public float Speed;
    [HideInInspector]
    public float Damage;

    private void Start()
    {
        Destroy(gameObject, 1.5f);
    }
    // Update is called once per frame
    void Update()
    {
        transform.Translate(Vector3.forward*Speed*Time.deltaTime);
    }
}
