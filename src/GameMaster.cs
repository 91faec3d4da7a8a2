using UnityEngine;

/// <summary>
/// Shows the chosen level and hides the others, leaves a BackFromGame marker for the splash screen,
/// and starts the game once RandomPlacement has had time to generate the level.
/// </summary>
public class GameMaster : MonoBehaviour {
	
	public int TotalLevels = 7;
	public GameObject[] LevelObjects;
	
	public bool Multiplayer;
	public bool StartCrash;
	
	public int CurrentLevel2;
	
	public float GenerateTimer;
	
	// Use this for initialization
	void Start () {
		
		CurrentLevel2 = PlayerPrefs.GetInt("CurrentLevel");
		while(CurrentLevel2 > TotalLevels-1)
		{
			CurrentLevel2 -= TotalLevels;
		}
		
		for (int i=0; i<LevelObjects.Length; i+=1) 
		{
			LevelObjects[i].SetActive(i == CurrentLevel2);
		}
		
		// Survives the load back to the splash screen, which then shows the score screen.
		DontDestroyOnLoad(new GameObject("BackFromGame"));
		
	}
	
	// Update is called once per frame
	void Update () {
		
		if(GenerateTimer <= 2)
		{
			GenerateTimer += Time.deltaTime;
			
			// RandomPlacement settles over a few frames; two seconds in, the level is generated.
			if(GenerateTimer > 2)
			{
				foreach(TrashmanScript Player in FindObjectsOfType(typeof(TrashmanScript)))
				{
					Player.GameStarted = true;
				}
				foreach(RandomPlacement Placement in FindObjectsOfType(typeof(RandomPlacement)))
				{
					Placement.GameStarted = true;
				}
			}
		}
		
	}
}
