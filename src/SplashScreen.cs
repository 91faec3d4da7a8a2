using System;
using UnityEngine;

/// <summary>
/// In festival mode a stored chance counter alternates each load between a fresh start (title
/// screen, progress wiped) and a direct jump to stage select with coin rewards.
/// </summary>
[Serializable]
public class SplashScreen : MonoBehaviour
{
    
    //titleScreen
    public GameObject TitleScreen;
    
    //highScoreScreen
    public GameObject HighScoreScreen;
    public int CurrentScreen;
   
    //Point System
    public int Score;
    public int HighScore;
    public int FinalScore;
    public bool UpdateScores;
    public GUIText HighScoreDisplay;
    public GUIText HighScoreDisplay2;
    public GUIText HighScoreDisplay2Shadow;
    public GUIText FinalScoreDisplay;
 
    //Credits
    public GameObject CreditsDisplay;
    public bool PlayedSound;
    public float AmbientVolume;
    public GameObject AmbientObject;

    // Stage Select Variables
    public bool StageSelect;
    public GameObject StageObject;
    public Transform StageGraphicsTransform;
    public int SelectedStage;
    public float[] SnapArray;
    public int DPadReset;
    public float DPadClick;
    public bool FadeOutSelect;
    public Camera SelectCamera;
    public GameObject CreditsObject;
    public int CurrentTotalStages;
    public int Progress;
    
   //locks & icons
    public GameObject[] Locks;
    public GameObject[] StageIcons;
    
    public bool AnalogStick;
   
    //loading screen
    public GameObject LoadingScreen;  
    public GameObject StageSelectObject;
    
    //arrows
    public Texture2D SelectArrow;
    public Texture2D SelectArrowOver;
    public Texture2D SelectArrowDown;
    public Vector4 ArrowL;
    public Vector4 ArrowR;
    
    //festival mode
    public bool FestivalMode;
    //time chance variables 
    public int Chances;
    public int Coins;
    public GUIText CoinsDisplay;
    
    public float ButtonDelayTimer;
    
    public GUIText LastStageDisplay;
 
    
   public virtual void Start ()
    {
		
		Settings settings = GameObject.Find("Settings").GetComponent<Settings>();
	
		// Read before the festival block, so that block and Update both use the Settings value.
		FestivalMode = settings.FestivalMode;
		
	    // Forces 1366x768 fullscreen at 60 Hz, unless Settings chose the twin-monitor window.
	    if (settings.TwinMonitor == false) Screen.SetResolution(1366, 768, true, 60);
        // Cleared so no stage choice carries over from the last load. The real choice is written
        // only just before the game scene loads.
        PlayerPrefs.SetInt("CurrentLevel", 0);	
     
	    // Start runs before the first Update. These values are read before Update moves Score into
	    // FinalScore and sets Score to 0.
	    Score = PlayerPrefs.GetInt("Score");
	    HighScore = PlayerPrefs.GetInt("HighScore");
	    FinalScore = PlayerPrefs.GetInt("FinalScore");	
		Progress = PlayerPrefs.GetInt("Progress");
		
		//festival mode startup 
		if (FestivalMode == true)
		{
		Chances = PlayerPrefs.GetInt("Chances");  //chance ++
		// Toggles 0 -> 1, and 1 -> 2 -> 0. It is saved below, so the next load takes the other
		// branch.
		Chances++;
		if(Chances >1) {
	    Chances = 0;
		}
		
		PlayerPrefs.SetInt("Chances", Chances);
		
		//chance 0 
		if(Chances == 0) {
		TitleScreen.SetActive(true);
		
		//Reset2 Default/first time player values
		Progress = 0;
    	// Progress is 0 on chance 0, so the coin rewards below can only be earned on chance 1.
    	PlayerPrefs.SetInt("Progress", 0); 
		}
		
		//chance 1 - disable Title screen (jump start stage select)
		if(Chances == 1){
		StageSelect = true;
		}
		
		
		//reward part--  all people with stage 2 get 1 coin 
		if(Progress > 2) {
		// Progress 3-4 gives 1 coin, 5+ gives 2, and 5+ with a score over 12000 gives 3. Coins
		// starts from its serialized value.
		Coins++;  //new coin for people with over stage 2
		}
		
		if(Progress > 4) {
		Coins++;  //new coin for people with over stage 4
		}
		
		if(Progress > 4 && PlayerPrefs.GetInt("Score") > 12000) {
		Coins++;  //high score, coins
		}
		
		}
		else 
		{
		//simple mode
		TitleScreen.SetActive(true);
		}
		
		
		//stage progression (icons/locks)
		int i;
		// Index 0 is never changed, so stage 0 always keeps its scene state. Both arrays need at
		// least 7 entries, and more than Progress.
		for (i = 1; i < 7; i++) {
		Locks[i].SetActive(true);
		StageIcons[i].SetActive(false);
		}
		
		int j;
		for (j = 1; j < Progress +1; j++) {
		Locks[j].SetActive(false);
		StageIcons[j].SetActive(true);
		}
		
		
		
   }
   
       public virtual void StageSwapExtra()
   {
   		//sound effect...
		if(SelectedStage > - 1 && SelectedStage < CurrentTotalStages) {
   		StageObject.GetComponent<AudioSource>().Play();
		}
		
		//this takes the place of the deactivated SNAPPING
		if ( SelectedStage < 0) SelectedStage = 0;
		// With 7 stages, any index above 5 becomes 6.
		if ( SelectedStage > CurrentTotalStages - 2 ) SelectedStage = CurrentTotalStages - 1;
		   // Blocks further controller steps, and the Return key, until the axis that moved is
		   // released.
		   DPadReset = 1;
   }
   
   
   
   public virtual void Update ()
    {
    	
		//player died
		if(GameObject.Find("BackFromGame")) {
		// In festival mode the score screen shows only on chance 0. The marker is destroyed so
		// this runs once.
		if(FestivalMode == true && Chances == 0) {
	    CurrentScreen = 1;
		}
		
		if(FestivalMode == false) {
		CurrentScreen = 1;
		}
		
		Destroy(GameObject.Find("BackFromGame"));
		}
	
	
   	
		//highscore screen
		if (CurrentScreen == 1)
		{
		HighScoreScreen.SetActive(true);
		CreditsDisplay.SetActive(false);
		
		// Never reset here, so only the first second spent on this screen ignores keys.
		ButtonDelayTimer += Time.deltaTime;
		//press any button...
		if(ButtonDelayTimer > 1) {
		if ( Input.anyKeyDown )
		{
		CurrentScreen = 0;
		Coins = 0;
		}
		}
		}
		else
		{
		HighScoreScreen.SetActive(false);
		CreditsDisplay.SetActive(true);
		}
		

		//press any button toggle
		if(CurrentScreen == 0) {
		if ( Input.anyKeyDown )
		{
		 if (PlayedSound == false) {
        	audio.Play();
        	PlayedSound = true;
		 }
		    
			//bring up play screen
			TitleScreen.GetComponent<TitleSpin>().Intro = true;
			}
			
		}
		
		
		//fade out credits music
		if (PlayedSound == true) {
		// Volume drops by 0.35 per second: from 1.0 it reaches 0 after about 2.9 s.
		AmbientVolume = AmbientVolume - Time.deltaTime *.35f;
		AmbientObject.GetComponent<AudioSource>().volume = AmbientVolume;
		}
		
		
		//score code
		if(UpdateScores == false)    
		{
		// UpdateScores starts false, so this runs once per scene load.
		if(PlayerPrefs.GetInt("Score") > PlayerPrefs.GetInt("HighScore"))
		   	PlayerPrefs.SetInt("HighScore", PlayerPrefs.GetInt("Score")); //high score
		
		PlayerPrefs.SetInt("FinalScore", PlayerPrefs.GetInt("Score")); //final score
		PlayerPrefs.SetInt("Score", 0);
	    PlayerPrefs.SetInt("ScorePlayer1", 0);
    	PlayerPrefs.SetInt("ScorePlayer2", 0);
		//call save Player Prefs (score) 
		PlayerPrefs.Save();
    	UpdateScores = true;
		}
		
		
		//show final score
		FinalScoreDisplay.text = PlayerPrefs.GetInt("FinalScore").ToString("0");
		//show high score
		HighScoreDisplay.text = PlayerPrefs.GetInt("HighScore").ToString("0");
		
		//high score for HS screen
		HighScoreDisplay2.text = PlayerPrefs.GetInt("HighScore").ToString("0");
		HighScoreDisplay2Shadow.text = PlayerPrefs.GetInt("HighScore").ToString("0");
		
		//coins display
		CoinsDisplay.text = Coins.ToString("0");
		
		
		// Stage select screen logic
		if (TitleScreen.transform.position.z > 75) 	StageSelect = true;
		
		//let's pick a stage!
		if (StageSelect == true)    
		{
		StageObject.SetActive(true);
		
		if(Input.GetKeyDown(KeyCode.LeftArrow))
		{
			SelectedStage--;
			StageSwapExtra();//fire the new function
		}
		
		if(Input.GetKeyDown(KeyCode.RightArrow))
		{
			SelectedStage++;
			StageSwapExtra();//fire the new function
		}
		
		
		//ouya controller support
		if(DPadReset == 0) {
		if (OuyaInput.GetAxis(OuyaAxis.DPadX, OuyaPlayer.P1) != 0.0f)
		{
			// The cast truncates, so a partial axis value like 0.5 moves no stage.
			SelectedStage = (int)(SelectedStage + OuyaInput.GetAxis(OuyaAxis.DPadX, OuyaPlayer.P1));
			AnalogStick = false;
			StageSwapExtra();
	
		}
		
		if (OuyaInput.GetAxis(OuyaAxis.LStickX, OuyaPlayer.P1) != 0.0f)
		{
			if (OuyaInput.GetAxis(OuyaAxis.LStickX, OuyaPlayer.P1) > 0.0f)
			SelectedStage++;
			if (OuyaInput.GetAxis(OuyaAxis.LStickX, OuyaPlayer.P1) < 0.0f)
			SelectedStage--;
			AnalogStick = true;
			StageSwapExtra();
			
		}
		
		if(Input.GetKeyDown(KeyCode.Return) )
    	{
        FadeOutSelect = true;
    	}
		
		}
		
		//only the dpad should reset on release, not the analog stick
		if (AnalogStick == false) {
		if(OuyaInput.GetAxis(OuyaAxis.DPadX, OuyaPlayer.P1) == 0.0f)
		DPadReset = 0;
		}
		
		if (AnalogStick == true) {
		if(OuyaInput.GetAxis(OuyaAxis.LStickX, OuyaPlayer.P1) == 0.0f)
		DPadReset = 0;
		}
		
		//stage select, hide credits
		CreditsObject.SetActive(false);
		
		//select stage fade out
		if(OuyaInput.GetButtonDown(OuyaButton.O, OuyaPlayer.P1) == true) {
		FadeOutSelect = true;
		}
		
		
		
		//transform
    	Vector3 stagePosition = StageGraphicsTransform.position;
    	stagePosition.x = Mathf.Lerp(StageGraphicsTransform.position.x,  SnapArray[SelectedStage]  , Time.deltaTime * 5); 
    	StageGraphicsTransform.position = stagePosition;
		
		}
		else
		{
		StageObject.SetActive(false);
		}
		
		
		//CONTINUE BUTTON -----------------------
	
	
	if (FadeOutSelect == true) { 
		
		if(Progress == 6) {
		// In memory only. It lets the check below admit stages 2 through 6.
		Progress = 10;   //this unlocks all stages - 2 through 6
		}
		
		//trying to enter a locked stage
		if(SelectedStage < Progress + 1) {	 //progress +1 

		// Widens by 200 degrees per second. From 60 it passes 178 in about 0.6 s.
		SelectCamera.camera.fieldOfView += Time.deltaTime * 200;
        
		if(SelectCamera.camera.fieldOfView > 178) {
		// Written before loading so the game scene can read the chosen stage.
		PlayerPrefs.SetInt("CurrentLevel", SelectedStage);
        LoadingScreen.SetActive(true);
		StageSelectObject.SetActive(false);
        Application.LoadLevel("AfterDark");
		}
		
		}
		else //cancel selection
		{
		FadeOutSelect = false;
		}
		
		
		}
	   }
   
   public virtual void OnGUI()
   {
   }
   
   
   
}
