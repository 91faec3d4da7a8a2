/*
 * Runs the player's round: picking up cans, scoring them at the dumpster, the HUD counters, the
 * enemy catch and game over, the level-complete fade and a timed crash sequence. OnTriggerEnter
 * changes the hold and dumpster counts. Update derives the remaining count from them and refreshes
 * the text; at zero remaining it calls FOVFadeOut each frame until the next scene loads. A catch
 * goes through GameOverCheckList once, guarded by GameOverChecked, and Update then waits for a
 * return condition. Level indices 4 and 6 get their own rules.
 */
using UnityEngine;

public class TrashmanScript : MonoBehaviour {
	
	public int TrashcanHoldCount;
	public int TrashcanDumpsterCount;
	public int TrashcanRemainingCount; 
	
	public int TotalCans;
	
	public AudioClip GetTrashSound;
	public AudioClip DropOffSound;
	
	public GUIText GUICanCounter;
	public GUIText GUIDumpsterCounter;
	public GUIText GUIRemainingCounter;
	public GUIText GUIScore;
	
	public TextMesh MeshCanCounter;
	public TextMesh MeshDumpsterCounter;
	public TextMesh MeshRemainingCounter;
	public TextMesh MeshScore;
	
	public GameObject MeshScoreNameObject;
	public GameObject MeshDumpsterCounterObject;
	public GameObject MeshRemainingCounterObject;
	public GameObject MeshScoreObject;
	
	public int TotalScore;
	
	public bool GameStarted;
	
	public GameObject DumpsterObject;
	public GameObject DumpsterObject2;
	
	public GameObject[] TrashcansHUD;
	
	public Texture2D CanHave;
	public Texture2D CanLeft;
	
	public ScoreScript ScoreHolderScript;
	
	public int StartGameCheckList;
	
	public GameObject GameBlock;
	
	public GameObject GeneratingLevelObject;
	public GameObject SignObject;
	
	public TextMesh GeneratingLevelText;
	
	public Transform ThisTransform;
	
	public FPSInputController ControlScript;
	
	public MouseLook ControlMouseScript;
	
	public GameObject EnemyObject;
	public Transform EnemyTransform;
	
	public Transform DeadCamTargetTransform;
	
	public float EnemyProximity;
	public float EnemyDeadProximity;
	
	public GameObject NormalLight;
	public GameObject DeadLight;
	public GameObject Ground1;
	public GameObject Ground2;
	public GameObject Ground3;
	public GameObject Ground4;
	
	public bool GameOverChecked;
	
	public GameObject PlusPointsObject;
	public TextMesh PlusPoints;
	
	public GameObject[] TrashcanIcons;
	
	public float GameOverTimer;
	public bool ReturnMenu;
	
	public Camera MainCamera;
	
	public MouseLook MouseScript;
	public MysteriousLitter EnemyScript;
	
	public FPSInputController MovementScript;
	
	public GameObject WinCam;
	
	public float CamSmaller;
	
	public bool FreezeX;
	
	public GameObject[] LevelTitles;
	
	public int CurrentLevel;
	public int CurrentLevel2;
	
	public int HouseNumber;
	public HouseMask[] HouseObjects;
	public GameMaster GameMasterScript;
	
	public GameObject GameOverBackground;
	
	public bool FadeMusicCheck;
	
	public GameObject LoadingScreen;
	
	public int ResolutionDistortX;
	public int ResolutionDistortY;
	public int ResolutionDistortFPS;
	
	public TextMesh MultiplayerMeshScore;
	
	public bool Player2;
	
	public bool EnemyKillSwitch;
	
	public float CrashTimer;
	
	public int CrashNumber;
	
	public GameObject MetroCrashCam;
	public GameObject MetroCrashCam2;
	
	public GameObject ThePain;
	
	public FlashlightScript FlashLightScript;
	
	public bool ScreenGlitch;
	
	public GameObject MusicObject;
	
	public GameObject ToBeContinuedText;
	
	public GameObject Flashlight;
	
	public GameObject[] DreamImages;
	public int LastCanNumber;
	
	// Use this for initialization
	void Start () {
		
		if(GameMasterScript.Multiplayer == false)
		{
			// Multiplayer keeps a separate saved score for each player, and single player uses the
			// shared key.
			TotalScore = PlayerPrefs.GetInt("Score");
		}
		else
		{
			if(Player2 == false)
			{
				TotalScore = PlayerPrefs.GetInt("ScorePlayer1");
			}
			if(Player2 == true)
			{
				TotalScore = PlayerPrefs.GetInt("ScorePlayer2");
			}
		}
		
		
		CurrentLevel = PlayerPrefs.GetInt("CurrentLevel");
		CurrentLevel2 = CurrentLevel;
		// Wraps the saved level into 0..TotalLevels-1; with TotalLevels 7, level 8 becomes 1.
		while (CurrentLevel2 > GameMasterScript.TotalLevels-1) {
			CurrentLevel2 -= GameMasterScript.TotalLevels;
		}
		
		
		MusicObject = GameObject.Find("Music");
		
	}
	
	public void FOVFadeOut () 
	{
		// This method is called every frame once the round ends, so the field of view widens by
		// 190 degrees a second until it passes 179.
		if(MainCamera.camera.fieldOfView < 179)
		{
			MainCamera.camera.fieldOfView = MainCamera.camera.fieldOfView + Time.deltaTime * 190;
		}
		
		// Turning these off on each call keeps the player and the enemy still during the fade.
		MouseScript.enabled = false;
		EnemyScript.enabled = false;
		MovementScript.enabled = false;
		
		WinCam.SetActive(true);
		DumpsterObject2.audio.Stop();
		
		
		// The scene changes only after the win camera's audio finishes; until then the view
		// shrinks below.
		if(WinCam.audio.isPlaying == false)
		{
			// This writes the shared key in every mode, and multiplayer also writes the player's
			// own key.
			PlayerPrefs.SetInt("Score",TotalScore);
			
			if(GameMasterScript.Multiplayer == false)
			{
				PlayerPrefs.SetInt("Score",TotalScore);
			}
			else
			{
				if(Player2 == false)
				{
					PlayerPrefs.SetInt("ScorePlayer1",TotalScore);
				}
				if(Player2 == true)
				{
					PlayerPrefs.SetInt("ScorePlayer2",TotalScore);
				}
			}
			
			// A crash run keeps the current level; otherwise the level advances. With TotalLevels
			// 7, Progress 3 and level 3 becoming 4 sets Progress to 4, while level 6 becoming 7
			// leaves Progress unchanged.
			if(GameMasterScript.StartCrash == false)
			{
				PlayerPrefs.SetInt("CurrentLevel",(PlayerPrefs.GetInt("CurrentLevel")+1));
				
				// Opens the next stage on the stage select, never past the last and never down.
				if(PlayerPrefs.GetInt("CurrentLevel") > PlayerPrefs.GetInt("Progress") && PlayerPrefs.GetInt("CurrentLevel") < GameMasterScript.TotalLevels)
				{
					PlayerPrefs.SetInt("Progress",PlayerPrefs.GetInt("CurrentLevel"));
				}
			}
			
			Destroy(GameObject.Find("BackFromGame"));
			Application.LoadLevel("AfterDark");
		}
		else
		{
			if(MainCamera.camera.fieldOfView > 178)
			{
				CamSmaller -= Time.deltaTime * 5;
				// Shrinks a centred viewport as CamSmaller falls by 5 a second; with CamSmaller
				// 0.5 the rect is (0.25, 0.25, 0.5, 0.5).
				MainCamera.camera.rect = new Rect((1-CamSmaller)/2,(1-CamSmaller)/2,CamSmaller,CamSmaller);
			}
		}
		
		// The flag makes the music fade request happen once rather than every frame.
		if(FadeMusicCheck == false)
		{
			GameObject.Find("Music").GetComponent<MusicScript>().Fade = true;
			FadeMusicCheck = true;
		}
		
	}
	
	/// <summary>
	/// Runs once when the player is caught or falls out of the world: the enemy takes its death
	/// branch, control goes, the dead light and background show, and GameOverTimer starts.
	/// </summary>
	public void GameOverCheckList () 
	{
		GameOverChecked = true;
		// A positive value starts the count in Update. The return to the splash screen comes at
		// 7.5 seconds unless the dead camera target reaches the enemy first.
		GameOverTimer = Time.deltaTime;
		
		EnemyScript.PlayerDead = true;
		
		ControlScript.ControlActivate = false;
		ControlMouseScript.ControlActivate = false;
		
		NormalLight.SetActive(false);
		DeadLight.SetActive(true);
		GameOverBackground.SetActive(true);
	}
	
	public void OnTriggerEnter (Collider other) {
		if(GameStarted == true)
		{
			if(other.gameObject.GetComponent<TrashCan>())
			{
				
				if(other.gameObject.GetComponent<TrashCan>().IsDumpster == false)
				{
					audio.Play();
					TrashcanHoldCount += 1;
					
					// Stored one above the can's number, so on level index 6 it picks the matching
					// DreamImages entry; image 0 shows until the first pickup.
					LastCanNumber = other.gameObject.GetComponent<TrashCan>().TrashcanNumber + 1;
					
					if(CurrentLevel2 == 6)
					{
						// Reparenting takes the audio object out of the can's hierarchy, so it
						// outlives the destroyed can and follows the player.
						other.gameObject.GetComponent<TrashCan>().ThisAudioTransform.parent = ThisTransform;
					}
					Destroy(other.gameObject);
					
					PlusPointsObject.SetActive(true);
					
					EnemyScript.CanRefresh = true;
					
					// Shows one icon for each held can, up to the six icons.
					for (int i=0; i<6; i+=1) 
					{
					
						if(i < TrashcanHoldCount)
						{
							TrashcanIcons[i].SetActive(true);
						}
						else
						{
							TrashcanIcons[i].SetActive(false);
						}
					
					}
					
					// Preview of the dumpster payout, which is the held count squared times 100,
					// so 3 cans show 900.
					PlusPoints.text = ((TrashcanHoldCount * 100) * TrashcanHoldCount).ToString("0");
					
				}
				else 
				{
					// Nothing happens at the dumpster with empty hands. Because the payout grows
					// with the square, delivering 4 cans at once gives 1600, while two deliveries
					// of 2 give 800.
					if(TrashcanHoldCount > 0)
					{
						TotalScore += (TrashcanHoldCount * 100) * TrashcanHoldCount;
						other.gameObject.audio.Play();
						
						
						DumpsterObject.animation.Play();
						
						TrashcanDumpsterCount += TrashcanHoldCount;
						TrashcanHoldCount = 0;
						
						for (int i=0; i<6; i+=1) 
						{
					
							// Marks the first TrashcanDumpsterCount of the six HUD slots as
							// collected; this loop never resets a slot.
							if(i < TrashcanDumpsterCount)
							{
								TrashcansHUD[i].renderer.material.SetTexture ("_MainTex", CanHave);
							}
						}
					
						PlusPointsObject.SetActive(false);
					}
					
				}
				
				
				
			}
			
			if(other.gameObject.tag == "CarCollider")
			{
				FreezeX = true;
			}
			
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Derived each frame, so it reaches 0 once TotalCans cans are in the dumpster, and
		// FOVFadeOut runs from then on.
		TrashcanRemainingCount = TotalCans - TrashcanDumpsterCount; 
		
		GUICanCounter.text = TrashcanHoldCount.ToString("0");
		GUIRemainingCounter.text = TrashcanRemainingCount.ToString("0");
		GUIScore.text = TotalScore.ToString("0");
		
		EnemyProximity = Vector3.Distance(ThisTransform.position,EnemyTransform.position);
		EnemyDeadProximity = Vector3.Distance(DeadCamTargetTransform.position,EnemyTransform.position);
		
		// Within 2.5 units the enemy either ends the game or, with EnemyKillSwitch off, is
		// respawned; the respawn runs on every frame the enemy is that close.
		if(EnemyProximity < 2.5f)
		{
			
			
			if(EnemyKillSwitch == true)
			{
			if(GameOverChecked == false)
			{
			
				// On level index 4 with HouseNumber above 0, a catch counts only while the enemy's
				// z lies between that house's two fences, with the bound order flipping on
				// LeftSide. House 0 and every other level end the game on contact.
				if(CurrentLevel2 == 4)
				{
				
				if(HouseNumber > 0)
				{
				if(HouseObjects[HouseNumber].LeftSide == false)
				{
				
					if(EnemyTransform.position.z > HouseObjects[HouseNumber].LeftFence.position.z)
					{
						if(EnemyTransform.position.z < HouseObjects[HouseNumber].RightFence.position.z)
						{
							GameOverCheckList();
						}
					}
				
				
				}
			
			
				if(HouseObjects[HouseNumber].LeftSide == true)
				{
				
					if(EnemyTransform.position.z < HouseObjects[HouseNumber].LeftFence.position.z)
					{
						if(EnemyTransform.position.z > HouseObjects[HouseNumber].RightFence.position.z)
						{
							GameOverCheckList();
						}
					}
				
				}
				
				
				} 
				else
				{
					GameOverCheckList();
				}
				
				
					
				}
				else
				{
					GameOverCheckList();
				}
				
			}
			}
			
			
			if(EnemyKillSwitch == false)
			{
				EnemyScript.RespawnEnemy();
			}
			
		}
		
		
		
		// The 3D counters stop updating while the enemy is close and resume once it is 2.5 units
		// or more away.
		if(EnemyProximity >= 2.5f)
		{
			MeshDumpsterCounter.text = TrashcanDumpsterCount.ToString("0");
			MeshRemainingCounter.text = TrashcanRemainingCount.ToString("0");
			
			if(GameMasterScript.Multiplayer == false)
			{
				MeshScore.text = TotalScore.ToString("0");
			} else
			{
				MultiplayerMeshScore.text = TotalScore.ToString("0");
			}
		}
		
		if(GameOverTimer > 0)
		{
			GameOverTimer += Time.deltaTime;
		}
		
		if(GameOverChecked == true)
		{
			// Returns to the menu once the dead camera target is within 0.6 of the enemy or the
			// timer passes 7.5 seconds.
			if(EnemyDeadProximity < 0.6f)
			{
				ReturnMenu = true;
			}
			
			if(GameOverTimer > 7.5f)
			{
				ReturnMenu = true;
			}
					
		}
		
		
			if(GameOverChecked == true)
			{
				if(ReturnMenu == true)
				{
					// Saved under the shared key in both modes before the splash screen loads.
					PlayerPrefs.SetInt("Score",TotalScore);
					PlayerPrefs.Save();
					Application.LoadLevel("SplashScreen");
				}
			}
		
		if(TrashcanRemainingCount == 0)
		{
			FOVFadeOut();
		}
		
		// Falling below height -50 ends the game the same way a catch does.
		if(ThisTransform.position.y < -50)
		{
			if(GameOverChecked == false)
			{
				GameOverCheckList();
			}
		}
		
		
		
		// The start takes two steps. The first frame that sees GameStarted removes GameBlock;
		// later frames wait for the player to drop below height 3, then remove the loading objects
		// and hand over control.
		if(StartGameCheckList < 2)
		{
			if(GameStarted == true)
			{
			
				switch(StartGameCheckList)
				{
					case 0:
						
						Destroy(GameBlock);
						
						StartGameCheckList = 1;
					
					break;
				
					case 1:
						if(ThisTransform.position.y < 3)
						{
							Destroy(GeneratingLevelObject);
							// The title index comes from the GameMaster object found by name, not
							// from this script's CurrentLevel2.
							Destroy(LevelTitles[GameObject.Find("GameMaster").GetComponent<GameMaster>().CurrentLevel2]);
							
							ControlScript.ControlActivate = true;
							ControlMouseScript.ControlActivate = true;
							
							
							StartGameCheckList = 2;
						}
					
					break;
					
				}
			
			}
		}
		
		// Crash sequence timed in seconds by CrashTimer: controls off from 5; glitching from 10 to
		// 13, 13.75 to 16 and 24.75 to 25.25; ThePain shown from 13 to 13.75; the first metro
		// camera from 16 and the second from 25; music fade from 27; and the level-end fade from
		// 30, which skips the level advance.
		if(GameMasterScript.StartCrash == true)
		{
			
			CrashTimer += Time.deltaTime;
			
			if(CrashTimer >= 5)
			{
			
				MouseScript.enabled = false;
				MovementScript.enabled = false;
				FlashLightScript.enabled = false;
				GetComponent<CharacterController>().enabled = false;
			}
			
			// Cleared every frame, so only the time windows below turn it on.
			ScreenGlitch = false;
			
			if(CrashTimer >= 10)
			{
				if(CrashTimer < 13)
				{
				ScreenGlitch = true;
				}
			}
			
			if(CrashTimer >= 13.75f)
			{
				if(CrashTimer < 16)
				{
				ScreenGlitch = true;
				}
			}
			
			if(CrashTimer >= 13)
			{
				if(CrashTimer < 13.75f)
				{
				ThePain.SetActive(true);
				}
				else
				{
					ThePain.SetActive(false);
				}
			}
			
			if(CrashTimer >= 16)
			{
				MetroCrashCam.SetActive(true);
			}
			
			if(CrashTimer >= 24.75f)
			{
				ScreenGlitch = true;
			}
			
			if(CrashTimer >= 25)
			{
				MetroCrashCam.SetActive(false);
				MetroCrashCam2.SetActive(true);
			}
			
			if(CrashTimer >= 25.25f)
			{
				ScreenGlitch = false;
			}
			
			if(CrashTimer >= 27)
			{
				MusicObject.GetComponent<MusicScript>().FadeOut();
			}
			
			if(CrashTimer >= 30)
			{
				ToBeContinuedText.SetActive(false);
				FOVFadeOut();
			}
			
			
			if(ScreenGlitch == true)
			{
				// Integer Random.Range excludes its maximum, so each glitch frame sets a random
				// fullscreen mode up to 1365 by 767 at 1 to 59 Hz. Outside a glitch the normal
				// mode is applied again every frame.
				ResolutionDistortX = Random.Range(1,1366);
				ResolutionDistortY = Random.Range(1,768);
				ResolutionDistortFPS = Random.Range(1,60);
				
				Screen.SetResolution(ResolutionDistortX,ResolutionDistortY,true, ResolutionDistortFPS);
			}
			else
			{
				Screen.SetResolution(1366,768,true, 60);
			}
			
		}
		
		
		// Level index 6 hides the flashlight and shows only the dream image that matches the last
		// can picked up; DreamImages needs seven entries.
		if(CurrentLevel2 == 6)
		{
			Flashlight.SetActive(false);
			
			for (int i=0; i<7; i+=1) 
					{
					
						if(i == LastCanNumber)
						{
							DreamImages[i].SetActive(true);
						}
						else
						{
							DreamImages[i].SetActive(false);
						}
					
					
					
					}
		}
	
	}
}
