/*
 * Shows only the equipped weapon object on this model and sends its navigation agent to Target on
 * request.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Controller3DExample1 : MonoBehaviour {

	public GameObject[] weapons;
	public Transform Target;
	public NavMeshAgent Agent;

    private void Awake()
    {
		refreshWeapon();

    }

	/// <summary>
	/// Equipped item is 1-based: item 2 shows weapons[1] and hides the rest; 0 or less changes
	/// nothing.
	/// </summary>
	public void refreshWeapon() {
		int weapn = PreferenceManager.getItemEquipped() - 1;
		if (weapn > -1)
		{
			weapons[weapn].SetActive(true);
			for (int i = 0; i < weapons.Length; i++)
			{
				if (i != weapn)
				{
					weapons[i].SetActive(false);
				}
			}
		}

	}

    public void togglePosition()
    {
        Agent.SetDestination(Target.position);
    }

    void Start()
	{
       
	}
	

	void Update()
	{
	}

}
