/*
 * Places an object at random inside per-level ranges before the round starts, then settles it and
 * removes this component. Start hides the tree top for objects that are not trashcans, wraps the
 * saved level into CurrentLevel2 and rolls a first position unless the object is a starter can.
 * Update uses Done as a countdown. At 0 it checks spacing from the other cans and from the centre.
 * Once GameStarted is set, it moves Done to -1, which runs the final tent and centre-box checks.
 */
using UnityEngine;

public class RandomPlacement : MonoBehaviour {
	
	public Vector4[] RandomRanges;
	public Vector4[] NoRanges;
	public float[] YRanges;
	public Vector3[] StarterPlacements;
	public Vector4[] AltRandomRanges;
	public float[] AltYRanges;
	public int PositionX;
	public int PositionY;
	public float YPlacement;
	public Transform ThisTranform;
	/// <summary>
	/// Frame countdown read by Update: a positive value counts down, 0 runs the placement checks
	/// and -1 runs the final checks. RandomPosition puts it back to 4.
	/// </summary>
	public int Done = 4;
	public bool GameStarted;
	public GameMaster GameMasterScript;
	public bool IsTrashcan;
	public GameObject[] OtherCans;
	public bool IsStarterCan;
	public int WhichSide;
	public Transform ThisTransform;
	public int CurrentLevel;
	public int CurrentLevel2;
	public bool[] Delete;
	public bool HitTent;
	public GameObject TreeTop;
	public GameObject[] ForestATents;
	public GameObject[] ForestBTents;
	public bool IsTrashcan2;
	
	public bool AltFlip;
	
	// Use this for initialization
	void Start () {
		
		if(IsTrashcan == false)
		{
			// Stays hidden until the object settles outside the centre box, where Update shows it
			// again.
			TreeTop.SetActive(false);
		}
		
		ThisTransform = transform;
		
		CurrentLevel = PlayerPrefs.GetInt("CurrentLevel");
		
		CurrentLevel2 = CurrentLevel;
		// Wraps the saved level into 0..TotalLevels-1 so it can index the per-level arrays; with
		// TotalLevels 7, level 9 becomes 2.
		while(CurrentLevel2 > GameMasterScript.TotalLevels-1)
		{
			CurrentLevel2 -= GameMasterScript.TotalLevels;
		}
		
		if(IsStarterCan == false)
		{
			RandomPosition();
		}
		
	}
	
	public bool randomBoolean() {
		if (UnityEngine.Random.value >= 0.5) { 
			return true; 
		} else { 
			return false; 
		}
	}
	
	public void RandomPosition () 
	{
		// Restarting the countdown gives the new spot four frames before Update checks it again.
		Done = 4;
		if(IsTrashcan == true)
		{
			// Trashcans pick the main or the alternative range set with even odds. Each Vector4
			// holds the x range in x,y and the z range in z,w; the height comes from the matching
			// Y array.
			if(randomBoolean() == true)
			{
				PositionX = (int)Random.Range(RandomRanges[CurrentLevel2].x,RandomRanges[CurrentLevel2].y);
				PositionY = (int)Random.Range(RandomRanges[CurrentLevel2].z,RandomRanges[CurrentLevel2].w);
				// The position draws its own values, so PositionX and PositionY are separate,
				// truncated draws from the same ranges.
				transform.position = new Vector3(Random.Range(RandomRanges[CurrentLevel2].x,RandomRanges[CurrentLevel2].y),YRanges[CurrentLevel2],Random.Range(RandomRanges[CurrentLevel2].z,RandomRanges[CurrentLevel2].w));
			}
			else
			{
				PositionX = (int)Random.Range(AltRandomRanges[CurrentLevel2].x,AltRandomRanges[CurrentLevel2].y);
				PositionY = (int)Random.Range(AltRandomRanges[CurrentLevel2].z,AltRandomRanges[CurrentLevel2].w);
				transform.position = new Vector3(Random.Range(AltRandomRanges[CurrentLevel2].x,AltRandomRanges[CurrentLevel2].y),AltYRanges[CurrentLevel2],Random.Range(AltRandomRanges[CurrentLevel2].z,AltRandomRanges[CurrentLevel2].w));
			}
		}
		else
		{
			PositionX = (int)Random.Range(RandomRanges[CurrentLevel2].x,RandomRanges[CurrentLevel2].y);
			PositionY = (int)Random.Range(RandomRanges[CurrentLevel2].z,RandomRanges[CurrentLevel2].w);
			transform.position = new Vector3(Random.Range(RandomRanges[CurrentLevel2].x,RandomRanges[CurrentLevel2].y),YRanges[CurrentLevel2],Random.Range(RandomRanges[CurrentLevel2].z,RandomRanges[CurrentLevel2].w));
		}
	}
	
	
	/// <summary>
	/// Sets PositionX and PositionY, each between a RandomRanges edge and the matching NoRanges
	/// edge, and moves the object there, away from the centre.
	/// </summary>
	public void GenerateRanges () 
	{
		// Integer Random.Range excludes its maximum, so this gives 0 or 1 and picks one side for
		// each axis.
		WhichSide = Random.Range(0,2);
		if(WhichSide < 1)
		{
		PositionX = (int)Random.Range(RandomRanges[CurrentLevel2].x,NoRanges[CurrentLevel2].x);
		}
		else if(WhichSide > 0)
		{
		PositionX = (int)Random.Range(RandomRanges[CurrentLevel2].y,NoRanges[CurrentLevel2].y);
		}
		WhichSide = Random.Range(0,2);
		if(WhichSide < 1)
		{
		PositionY = (int)Random.Range(RandomRanges[CurrentLevel2].z,NoRanges[CurrentLevel2].z);
		}
		else if(WhichSide > 0)
		{
		PositionY = (int)Random.Range(RandomRanges[CurrentLevel2].w,NoRanges[CurrentLevel2].w);
		}
		ThisTransform.position = new Vector3(PositionX,ThisTransform.position.y,PositionY);
	}
	
	public void OnTriggerEnter (Collider other) {
		if(HitTent == false)
		{
			if(GameStarted == false)
			{
				// Any trigger before the start rerolls the spot. The tent test then overrides it:
				// a trashcan snaps onto the tent at height 1.4 and HitTent locks it, while any
				// other object sinks to height -13.
				RandomPosition();
			
				if(HitTent == false)
				{
					if(other.gameObject.tag == "TentTrigger")
					{
						if(IsTrashcan == true)
						{
							ThisTransform.position = new Vector3(other.gameObject.transform.position.x,1.4f,other.gameObject.transform.position.z);
							HitTent = true;
						}
						else 
						{
							ThisTransform.position = new Vector3(ThisTransform.position.x,-13,ThisTransform.position.z);
						}
					}
				}
			}
		}
	}
	
		public void CanCheck () 
	{
		// Needs at least five entries in OtherCans. A can within 20 units forces a reroll, and the
		// reroll restarts the countdown, so the check repeats.
		for (int i=0; i<5; i+=1) 
		{
			if(Vector3.Distance(transform.position,OtherCans[i].transform.position) <= 20)
			{
			if(IsStarterCan == false)
			{
				RandomPosition();
			}
			}
		}
	}
	
	
	// Update is called once per frame
	void Update () {
		
		if(Done > 0)
		{
			Done -= 1;
		}
		
		
		// Before the start Done stays at 0, so these checks run every frame until GameStarted is
		// set.
		if(Done == 0)
		{
			
			if(GameStarted == true)
			{
				
				if(IsTrashcan == false)
				{
					// Once the game runs, objects that are not trashcans lose their collider and
					// stop raising triggers.
					Destroy(collider);
				}
				
				Done = -1;
			}
			else
			{
				if(HitTent == false)
				{
					if(IsTrashcan == true)
					{
						CanCheck();
					}
				}
				
				if(Vector3.Distance(transform.position,Vector3.zero) <= 14)
				{
					GenerateRanges();
				}
			}
			
		}
		
		if(Done == -1)
		{
			// On level index 3, objects that are not trashcans are removed outright beyond z 41.
			if(CurrentLevel2 == 3)
			{
				if(IsTrashcan == false)
				{
					if(ThisTransform.position.z > 41)
					{
						Destroy(gameObject);
					}
				}
			}
			
			if(IsTrashcan == false)
			{
				if(CurrentLevel2 == 1)
				{
					// ForestATents needs 11 entries and ForestBTents needs 5. An object closer
					// than 4 units to a tent sinks to height -13.
					for (int i=0; i<11; i+=1) 
					{
						if(Vector3.Distance(transform.position,ForestATents[i].transform.position) <= 4)
						{
							ThisTransform.position = new Vector3(ThisTransform.position.x,-13,ThisTransform.position.z);
						}
					}
				}
				
				if(CurrentLevel2 == 2)
				{
					for (int i=0; i<5; i+=1) 
					{
						if(Vector3.Distance(transform.position,ForestBTents[i].transform.position) <= 4)
						{
							ThisTransform.position = new Vector3(ThisTransform.position.x,-13,ThisTransform.position.z);
						}
					}
				}
				
				// Inside the box x -6.5..6.5, z -9..6 the object sinks, but x and z stay the same,
				// so this test repeats every frame. Outside the box the tree top shows and the
				// component removes itself, which fixes the position.
				if(ThisTransform.position.x > -6.5 && ThisTransform.position.x < 6.5 && ThisTransform.position.z > -9  && ThisTransform.position.z < 6 ) 
				{
					ThisTransform.position = new Vector3(ThisTransform.position.x,-13,ThisTransform.position.z);
				}
				else
				{
					if(IsTrashcan == false)
					{
						TreeTop.SetActive(true);
					}
					Destroy(GetComponent("RandomPlacement"));
				}
			}
			else
			{
				if(IsTrashcan == false)
				{
					TreeTop.SetActive(true);
				}
				// Trashcans skip the tent and box tests and drop this component at once.
				Destroy(GetComponent("RandomPlacement"));
			}
		}
		
		
		
		
		
	}
}
