/*
 * Spawns a copy of the bullet at this transform at most once every fireRate seconds. Delay pushes
 * the next allowed shot back without firing.
 */
using UnityEngine;

public class FireController : MonoBehaviour
{
    public GameObject bullet;
    public float fireRate = 0.1f;
    float nextFire;

    public void Delay()
    {
        nextFire = Time.time + fireRate;
    }

    public void fireBullets()
    {
        if (Time.time < nextFire)
        {
            return;
        }
        nextFire = Time.time + fireRate;
        Instantiate(bullet, transform.position, transform.rotation);
    }
}
