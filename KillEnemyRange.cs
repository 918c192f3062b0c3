using UnityEngine;

public class KillEnemyRange : MonoBehaviour
{
    public const int STRANGLED = 1;
    public GameObject EnemyInKillRange;

    // Tells the enemy's animator how it died (the "Death" parameter), and it leaves the range.
    public void KillEnemy(int how)
    {
        EnemyInKillRange.GetComponent<Animator>().SetInteger("Death", how);
        // Cleared so the next call needs a new enemy in range; calling again first throws
        // NullReferenceException.
        EnemyInKillRange = null;
    }
}
