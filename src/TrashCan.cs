/*
 * Spins a can about a random axis and, on level index 6, can make it follow one of three
 * buildings. Start picks the spin axis and wraps the saved level into CurrentLevel2. On that level
 * it also picks the building and turns on rotation and the audio object. Update applies the spin
 * and the follow each frame. Dumpsters do neither, and on other levels rotation depends on the
 * value ConfirmRotate already holds.
 */
using UnityEngine;

public class TrashCan : MonoBehaviour {
	
	public bool IsDumpster;
	public Vector3 SpinValues;
	public Transform ThisTransform;
	
	public int TrashcanNumber;
	
	public RandomPlacement RandomScript;
	public bool ConfirmRotate;
	
	public int CurrentLevel;
	public int CurrentLevel2;
	public GameMaster GameMasterScript;
	
	public GameObject ThisAudio;
	public Transform ThisAudioTransform;
	
	public int BuildingNumber;
	
	public bool FollowBuilding;
	public Transform[] BuildingArray;
	
	// Use this for initialization
	void Start () {

		SpinValues = new Vector3(Random.Range(0.25f,2.5f),Random.Range(0.25f,2.5f),Random.Range(0.25f,2.5f));
		
		CurrentLevel = PlayerPrefs.GetInt("CurrentLevel");
		
		CurrentLevel2 = CurrentLevel;
		while(CurrentLevel2 > GameMasterScript.TotalLevels-1)
		{
			CurrentLevel2 -= GameMasterScript.TotalLevels;
		}
		
		if(CurrentLevel2 == 6)
		{
			
			// Integer Random.Range excludes 3, so this gives building 0, 1 or 2.
			BuildingNumber = Random.Range(0,3);
			
		ConfirmRotate = true;
		ThisAudio.SetActive(true);
		
		
		}
		
		
	}
	
	public void OnTriggerEnter (Collider other) {
		
	}
	
	// Update is called once per frame
	void Update () {
	
		if(IsDumpster == false)
		{
			if(ConfirmRotate == true)
			{
				ThisTransform.Rotate(SpinValues,Time.deltaTime * 100);
			}
			
			if(CurrentLevel2 == 6)
			{
				if(FollowBuilding == true)
				{
					ThisTransform.position = BuildingArray[BuildingNumber].position;
				}
			}
		}
		
	}
}
