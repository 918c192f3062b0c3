/*
 * A component with no members of its own, so adding it gives only what MonoBehaviour brings.
 */
using UnityEngine;

public class EnemySpawnManager : MonoBehaviour
{
}
