/*
 * Places the player at a start point picked by the current level's mission type, starts the
 * player's movement from there, and handles level completion and the continue button. The chosen
 * point is kept in currentStartPos, so setStartingPosition must run before startMovement or
 * onContinuePressed use it.
 */
using UnityEngine;

public class LevelSwitchHandler: MonoBehaviour
{
	public PlayerScript player;
	public HudScript hud;
	public Transform[] SADstartingPos;
	public Transform[] PABstartingPos;
	public EnemySpawnManager levelSpawnManager;
	int posNumber;
	Transform currentStartPos;

    public LevelData lvlData;

    void OnEnable()
    {
        // In test mode the level data set in the inspector becomes the shared current level data,
        // so setStartingPosition reads it.
        if(LMC.isTestMode)
        {
            LMC.currentLevelData = lvlData;
        }
		LevelCompleteFailScript.OnContinuePressed += onContinuePressed;
	}
	
	void OnDisable()
	{
		LevelCompleteFailScript.OnContinuePressed -= onContinuePressed;
	}
	
	void Start ()
	{		
	}

	public void setStartingPosition()
	{
		// The index comes from the level data: SADLevelPosition 2 selects SADstartingPos[2]. Any
		// other mission type leaves the previous start point in place.
		switch(LMC.currentLevelData.missionType)
		{
            case LevelData.MissionType.StandAndDeliver:    
			posNumber = LMC.currentLevelData.SADLevelPosition;
			currentStartPos = 	SADstartingPos[posNumber];
			player.transform.position = currentStartPos.transform.position;
			player.transform.eulerAngles = currentStartPos.transform.eulerAngles;
			break;
		
            case LevelData.MissionType.PointAtoB:    
			posNumber = LMC.currentLevelData.PABLevelPosition;
			currentStartPos = 	PABstartingPos[posNumber];
			player.transform.position = currentStartPos.transform.position;
			player.transform.eulerAngles = currentStartPos.transform.eulerAngles;
			break;
		}
	}
	
	public void startMovement()
	{
		player.directStart(currentStartPos.transform.position);
	}
	
	// Update is called once per frame
	void Update ()
	{	
	}

	public void OnLevelComplete()
	{
		player.hideGuns();
		PreferenceManager.setLevelNumber(Constants.Selected_Level);
        player.controlScript.enabled = false;
		hud.lvlComplete(false);
	}
	
	public void onContinuePressed()
	{		
		Constants.reset();
		currentStartPos.gameObject.SetActive(false);
        player.controlScript.enabled = true;
	}
}
