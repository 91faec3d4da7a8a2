/*
 * Plays the game end to end through Host. Host.Start loads it with optional flags, and Host.Run
 * takes one typed command (a key name, "wait" seconds, "hold" an axis, "goto" an object, "ouya" a
 * controller input) and returns text that the assertions search, such as "Score 400". PlayerPrefs,
 * the scene's objects found by name and the kept Settings object are static state shared by all
 * tests, so the assembly attribute turns off parallel runs, and most tests reset PlayerPrefs
 * first, directly or through Play. Play and CollectAndDump give the common path into a stage and
 * through a cleared level, and each test then checks one game rule by the objects, sounds and
 * saved values it finds.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the game through the host's scenes, as typed commands would.
public class GameTests
{
	/// <summary>
	/// Throws NullReferenceException when no active object has that name, since Find then gives
	/// null; it gives null when the object has no component of type T.
	/// </summary>
	static T Get<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }

	/// <summary>
	/// The 0.1 s wait lets the title scene run its first frames, so their output comes back; the
	/// score test reads "HighScore 500" from it.
	/// </summary>
	static string Start(params string[] flags)
	{
		Host.Start(flags);
		return Host.Run("wait 0.1");
	}

	// From the title to the chosen stage, until the game has started. A can placed where the player
	// lands is picked up on landing; the tests count from none held, so that game is played again.
	static TrashmanScript Play(int stage, int progress = 6, params string[] flags)
	{
		TrashmanScript player;
		do
		{
			PlayerPrefs.DeleteAll();
			// Progress is set before Host.Start so that the stage select opens stages 0 up to it;
			// the default 6 opens all of them, so any stage index up to 6 can be reached.
			PlayerPrefs.SetInt("Progress", progress);
			Host.Start(flags);
			// Space leaves the title, and 2.5 s covers the title sound and fade: the title test
			// finds the stage select only after 2.5 s in all.
			Host.Run("Space");
			Host.Run("wait 2.5");
			// The selection starts at stage 0 and each RightArrow moves it by one, so stage 3
			// takes three presses; it clamps at 6.
			for (int i = 0; i < stage; i++) Host.Run("RightArrow");
			// The first wait covers the zoom and the load, since the select test sees the new
			// level 1 s after its key; the 2.5 s after it lets the level generate and the game
			// start.
			Host.Run("Return");
			Host.Run("wait 1");
			Host.Run("wait 2.5");
			player = Get<TrashmanScript>("Player");
		} while (player.TrashcanHoldCount > 0);
		return player;
	}

	// Picks up every can, the one farthest from the dumpster last, and dumps them.
	static string CollectAndDump()
	{
		// Distances are measured from where the dumpster stands before any can is picked up.
		Vector3 dumpster = GameObject.Find("Dumpster").transform.position;
		// Sorted nearest first, so the gotos walk outward and the farthest can comes last, just
		// before the dumpster; all six Trashcan objects exist here because Play rejects a start
		// that already holds a can.
		foreach (GameObject can in Enumerable.Range(0, 6).Select(i => GameObject.Find("Trashcan" + i)).OrderBy(c => Vector3.Distance(c.transform.position, dumpster)).ToList())
			if (can) Host.Run("goto " + can.name);
		// Returns the output of the dump, so a caller can read the score text.
		return Host.Run("goto Dumpster");
	}

	[Fact]
	public void AnyKeyPlaysTheTitleSoundFadesTheAmbienceAndOpensTheStageSelect()
	{
		PlayerPrefs.DeleteAll();
		Start();
		Host.Run("Space");
		Assert.True(Get<AudioSource>("SplashScreen").isPlaying);
		Host.Run("wait 1");
		// The expected volume is 61 steps of 0.35/60 below 1, about 0.644, checked to three
		// decimal places.
		Assert.Equal(1 - 61 * 0.35f / 60, Get<AudioSource>("Ambience").volume, 3);
		Assert.Null(GameObject.Find("StageSelect"));
		Host.Run("wait 1.5");
		// By 2.5 s after the key the logo has moved past z 75 and the stage select exists, but the
		// credits do not.
		Assert.True(GameObject.Find("TitleLogo").transform.position.z > 75);
		Assert.NotNull(GameObject.Find("StageSelect"));
		Assert.Null(GameObject.Find("Credits"));
	}

	[Fact]
	public void ScoresMoveOnEachLoadAndTheScoreScreenWaitsASecondForAKey()
	{
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("Score", 500);
		PlayerPrefs.SetInt("HighScore", 300);
		// Loading the title copies Score into HighScore when it is larger (500 beats 300), stores
		// it as FinalScore and sets Score back to 0.
		Assert.Contains("HighScore 500", Start());
		Assert.Equal(500, PlayerPrefs.GetInt("FinalScore"));
		Assert.Equal(0, PlayerPrefs.GetInt("Score"));

		new GameObject("BackFromGame");
		Host.Run("wait 0.5");
		// A new BackFromGame object opens the score screen; a key at 0.5 s comes too early and the
		// score still shows, while a key after 0.6 s more (past one second) closes it.
		Assert.Contains("FinalScore 500", Host.Run("Space"));
		Host.Run("wait 0.6");
		Host.Run("Space");
		Assert.DoesNotContain("FinalScore", Host.Run("wait 0.1"));
	}

	[Fact]
	public void StageSelectMovesClampsAndLoadsOnlyOpenStages()
	{
		PlayerPrefs.DeleteAll();
		Start();
		Host.Run("Space");
		Host.Run("wait 2.5");
		SplashScreen splash = Get<SplashScreen>("SplashScreen");
		Host.Run("LeftArrow");
		Assert.Equal(0, splash.SelectedStage);
		for (int i = 0; i < 8; i++) Host.Run("RightArrow");
		// LeftArrow at 0 stays at 0, and eight RightArrow presses stop at 6, so the selection
		// clamps at both ends.
		Assert.Equal(6, splash.SelectedStage);
		Assert.True(Get<AudioSource>("StageSelect").isPlaying);
		// DPadX held at -1 across two commands moves the selection only once; after the axis
		// returns to 0 the left stick moves it once more, so 6 becomes 4.
		Host.Run("ouya DPadX -1");
		Host.Run("ouya DPadX -1");
		Host.Run("ouya DPadX 0");
		Host.Run("ouya LStickX -1");
		Host.Run("ouya LStickX 0");
		Assert.Equal(4, splash.SelectedStage);
		Host.Run("wait 2");
		// After 2 s the stage strip has slid to x -40 for stage 4.
		Assert.Equal(-40, GameObject.Find("StageGraphics").transform.position.x, 0);

		// Progress is 0 after DeleteAll, so stage 4 is locked and Return leaves the title loaded;
		// four LeftArrow presses go back to the open stage 0.
		Host.Run("Return");
		Host.Run("wait 1");
		Assert.Equal("SplashScreen", Application.loadedLevelName);
		for (int i = 0; i < 4; i++) Host.Run("LeftArrow");
		// ouya O confirms as Return does: half a second later the select camera's field of view is
		// past 150, and one second later AfterDark is loaded.
		Host.Run("ouya O 1");
		Host.Run("wait 0.5");
		Assert.True(Get<Camera>("SelectCamera").fieldOfView > 150);
		Host.Run("wait 0.5");
		Assert.Equal("AfterDark", Application.loadedLevelName);
	}

	[Fact]
	public void ProgressOpensTheStagesUpToIt()
	{
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("Progress", 2);
		Start();
		// Progress 2 opens stages 0 to 2: stage 2 shows its icon and no lock, and stage 3 shows
		// the lock and no icon.
		Assert.Null(GameObject.Find("Lock2"));
		Assert.NotNull(GameObject.Find("StageIcon2"));
		Assert.NotNull(GameObject.Find("Lock3"));
		Assert.Null(GameObject.Find("StageIcon3"));
	}

	[Fact]
	public void FestivalChancesAlternateAndCoinsFollowProgress()
	{
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("Progress", 5);
		PlayerPrefs.SetInt("Score", 13000);
		// The first festival start, with progress 5 and score 13000, reports Coins 3 and goes
		// straight to the stage select.
		Assert.Contains("Coins 3", Start("FestivalMode"));
		Assert.NotNull(GameObject.Find("StageSelect"));
		new GameObject("BackFromGame");
		Host.Run("wait 0.1");
		// In festival mode a return from a game shows no high-score screen.
		Assert.Null(GameObject.Find("HighScoreScreen"));

		// The second festival start gives no chance: Coins 0, no stage select, and progress back
		// at 0.
		Assert.Contains("Coins 0", Start("FestivalMode"));
		Assert.Null(GameObject.Find("StageSelect"));
		Assert.Equal(0, PlayerPrefs.GetInt("Progress"));

		// Ticked on the kept Settings alone, festival mode runs the festival start too: chance 1.
		Start();
		Get<Settings>("Settings").FestivalMode = true;
		Application.LoadLevel("SplashScreen");
		Host.Run("wait 0.1");
		Assert.NotNull(GameObject.Find("StageSelect"));
	}

	[Fact]
	public void TwinMonitorSetsTheScreenAndSettingsSurviveTheLoad()
	{
		// The TwinMonitor flag sets a 3840x1080 window at start; the Settings object is still
		// found after Play has loaded a stage.
		Assert.Contains("3840x1080 window", Start("TwinMonitor"));
		Play(0);
		Assert.NotNull(Get<Settings>("Settings"));
	}

	[Fact]
	public void GameMasterShowsTheLevelAndStartsTheGameOnceGenerated()
	{
		TrashmanScript player = Play(2);
		Assert.NotNull(GameObject.Find("Level2"));
		Assert.Null(GameObject.Find("Level0"));
		// Every can except the dumpster lies within 90 of the centre on x and z and more than 20
		// from every other can; each pair is checked twice.
		foreach (TrashCan can in Object.FindObjectsOfType(typeof(TrashCan)).Cast<TrashCan>().Where(c => !c.IsDumpster))
		{
			Vector3 p = can.transform.position;
			Assert.True(System.Math.Abs(p.x) <= 90 && System.Math.Abs(p.z) <= 90);
			Assert.All(Object.FindObjectsOfType(typeof(TrashCan)).Cast<TrashCan>().Where(c => c != can && !c.IsDumpster), other => Assert.True(Vector3.Distance(p, other.transform.position) > 20));
		}
		// For the four trees, one inside the central box (x between -6.5 and 6.5, z between -9 and
		// 6) has no TreeTop, and any other keeps its TreeTop.
		for (int i = 0; i < 4; i++)
		{
			Vector3 p = GameObject.Find("Tree" + i).transform.position;
			bool centre = p.x > -6.5 && p.x < 6.5 && p.z > -9 && p.z < 6;
			Assert.Equal(!centre, GameObject.Find("TreeTop" + i) != null);
		}
		// Once the level is generated, the blocking object and the stage title are gone, the
		// player stands below y 3 and both control scripts are active.
		Assert.Null(GameObject.Find("GameBlock"));
		Assert.Null(GameObject.Find("LevelTitle2"));
		Assert.True(player.transform.position.y < 3);
		Assert.True(player.ControlScript.ControlActivate && player.ControlMouseScript.ControlActivate);
	}

	[Fact]
	public void PlayerWalksAlongItsFacingLooksAndSwitchesTheFlashlight()
	{
		TrashmanScript player = Play(0);
		// Holding Vertical at 1 for 1 s moves the player 6 units along z; Mouse X at 1 for 1 s
		// turns it 90 degrees, and after that the same walk goes along x.
		Host.Run("hold Vertical 1 1");
		Assert.Equal(6, player.transform.position.z, 0);
		Host.Run("hold Mouse X 1 1");
		Assert.Equal(90, player.transform.eulerAngles.y, 0);
		Host.Run("hold Vertical 1 1");
		Assert.Equal(6, player.transform.position.x, 0);
		// F toggles the flashlight: the first press hides it from Find, and the second brings it
		// back.
		Host.Run("F");
		Assert.Null(GameObject.Find("Flashlight"));
		Host.Run("F");
		Assert.NotNull(GameObject.Find("Flashlight"));
	}

	[Fact]
	public void PickingUpCansCountsThemAndSquaresThePoints()
	{
		Play(0);
		// Points are 100 times the square of the cans held: one can gives 100, two give 400.
		Assert.Contains("PointsSign 100", Host.Run("goto Trashcan0"));
		Assert.Contains("PointsSign 400", Host.Run("goto Trashcan1"));
		Assert.Contains("Held 2", Host.Run("wait 0.1"));
		// With two held, CanIcon1 shows but CanIcon2 does not, and the second can is gone from the
		// scene.
		Assert.NotNull(GameObject.Find("CanIcon1"));
		Assert.Null(GameObject.Find("CanIcon2"));
		Assert.Null(GameObject.Find("Trashcan1"));
	}

	[Fact]
	public void DumpingScoresTheSquareAndShowsTheDumpedCans()
	{
		Play(0);
		Host.Run("goto Trashcan0");
		Host.Run("goto Trashcan1");
		Host.Run("goto Dumpster");
		// Dumping two cans scores 2 x 2 x 100 = 400, clears the held count and leaves 4 of the 6
		// cans.
		Assert.Contains("Held 0 | Remaining 4 | Score 400 | DumpedSign 2 | RemainingSign 4", Host.Run("wait 0.1"));
		// With two dumped, HUDCan1 has the CanHave texture and HUDCan2 still has CanLeft.
		Assert.Equal("CanHave", Get<Renderer>("HUDCan1").material.mainTexture.name);
		Assert.Equal("CanLeft", Get<Renderer>("HUDCan2").material.mainTexture.name);
		Assert.True(Get<AudioSource>("Dumpster").isPlaying && Get<Animation>("Dumpster").isPlaying);
	}

	[Fact]
	public void WinningSavesTheScoreOpensTheNextStageAndLoadsTheNextLevel()
	{
		// Progress starts at 0, so the win has to raise it to 1.
		TrashmanScript player = Play(0, 0);
		CollectAndDump();
		Host.Run("wait 0.5");
		// Half a second after the dump the win zoom has widened the camera past 150 and the music
		// is fading; 3 s later stage 1 is saved as both current level and progress.
		Assert.True(player.MainCamera.fieldOfView > 150);
		Assert.True(Get<AudioSource>("WinCam").isPlaying);
		Assert.True(Get<AudioSource>("Music").volume < 1);
		Host.Run("wait 3");
		Assert.Equal(1, PlayerPrefs.GetInt("CurrentLevel"));
		Assert.Equal(1, PlayerPrefs.GetInt("Progress"));
		// The next level starts with six cans and keeps the 3600 won, 6 x 6 x 100.
		Assert.Contains("Remaining 6 | Score 3600", Host.Run("wait 0.1"));
		Assert.NotNull(GameObject.Find("Level1"));
	}

	[Fact]
	public void ProgressNeverPassesTheLastStageNorFalls()
	{
		Play(0, 3);
		CollectAndDump();
		Host.Run("wait 3.5");
		// Winning stage 0 with progress 3 leaves progress at 3; winning the last stage, 6, sets
		// current level 7 but keeps progress at 6.
		Assert.Equal(3, PlayerPrefs.GetInt("Progress"));
		Play(6);
		CollectAndDump();
		Host.Run("wait 3.5");
		Assert.Equal(7, PlayerPrefs.GetInt("CurrentLevel"));
		Assert.Equal(6, PlayerPrefs.GetInt("Progress"));
	}

	[Fact]
	public void MonsterSpawnsInItsZoneAndClosesInFasterWithCans()
	{
		Play(0);
		MysteriousLitter monster = Get<MysteriousLitter>("Monster");
		// WhichSide picks one zone from SpawnForestA, and the InRange checks read each Vector4 as
		// x min, x max, z min, z max.
		Vector4 zone = monster.SpawnForestA[monster.WhichSide];
		Assert.InRange(monster.PositionXRandom, zone.x, zone.y);
		Assert.InRange(monster.PositionZRandom, zone.z, zone.w);
		Assert.Equal(0, monster.SpeedSet);
		Host.Run("goto Trashcan0");
		Host.Run("wait 0.1");
		// With no cans held the monster stands at speed 0; one can sets its speed to 0.2225.
		Assert.Equal(0.2225f, monster.SpeedSet, 4);
	}

	[Fact]
	public void MonsterStandsStillOnLevelFiveHoversOnTheYardAndPenalizesExploring()
	{
		Play(5);
		Vector3 still = GameObject.Find("Monster").transform.position;
		Host.Run("wait 1");
		// On stage 5 the monster keeps its x for a second and its first body renderer is off.
		Assert.Equal(still.x, GameObject.Find("Monster").transform.position.x);
		Assert.False(Get<Renderer>("MonsterBody0").enabled);

		TrashmanScript player = Play(4);
		// On stage 4 the monster hovers at least 12.2 above the player.
		Assert.True(GameObject.Find("Monster").transform.position.y >= player.transform.position.y + 12.2f);

		Play(1);
		Host.Run("wait 20");
		// Twenty seconds of waiting on stage 1 set the explore penalty.
		Assert.True(Get<MysteriousLitter>("Monster").ExplorePenalty);
	}

	[Fact]
	public void CaughtPlayerDiesAndReturnsToTheScoreScreen()
	{
		TrashmanScript player = Play(0, 0);
		Host.Run("goto Trashcan0");
		Host.Run("goto Dumpster");
		// The player is caught after dumping one can, so the score is 100, which shows later as
		// FinalScore.
		Host.Run("goto Monster");
		Assert.True(player.GameOverChecked && player.EnemyScript.PlayerDead);
		Assert.False(player.ControlScript.ControlActivate || player.ControlMouseScript.ControlActivate);
		// A second after death the level and the music are gone while the monster's sound plays;
		// six seconds later the game level is still loaded, and 0.6 s after that the title is back
		// with the final score.
		Host.Run("wait 1");
		Assert.Null(GameObject.Find("Level0"));
		Assert.Null(GameObject.Find("Music"));
		Assert.True(Get<AudioSource>("Monster").isPlaying);
		Host.Run("wait 6");
		Assert.Equal("AfterDark", Application.loadedLevelName);
		Assert.Contains("FinalScore 100", Host.Run("wait 0.6"));
		Assert.Equal("SplashScreen", Application.loadedLevelName);
	}

	[Fact]
	public void YardKillsOnlyBetweenTheHouseFencesAndFallingEndsTheGame()
	{
		TrashmanScript player = Play(4);
		Host.Run("goto House1");
		Assert.Equal(1, player.HouseNumber);
		// Meeting the monster where it stands on stage 4 doesn't end the game, but meeting it
		// after it is moved to (40, 40, 0) does.
		Host.Run("goto Monster");
		Assert.False(player.GameOverChecked);
		player.EnemyTransform.position = new Vector3(40, 40, 0);
		Host.Run("goto Monster");
		Assert.True(player.GameOverChecked);

		player = Play(0);
		// Dropping the player to y -60 ends the game within 0.1 s.
		player.transform.position = new Vector3(0, -60, 0);
		Host.Run("wait 0.1");
		Assert.True(player.GameOverChecked);
	}

	[Fact]
	public void CrashRunsItsTimelineAndReloadsWithoutAdvancing()
	{
		TrashmanScript player = Play(0, 6, "StartCrash");
		// Turns crash times into waits by waiting the gap between t and the player's CrashTimer;
		// for example, waitTo(11) after waitTo(5.5) waits about 5.5 s.
		System.Func<float, string> waitTo = t => Host.Run("wait " + (t - player.CrashTimer));
		waitTo(5.5f);
		Assert.False(player.MovementScript.enabled || player.MouseScript.enabled);
		waitTo(11);
		// At 11 s the screen is not yet 1366 wide; by 13.5 s the output reports 1366x768.
		Assert.NotEqual(1366, Screen.width);
		Assert.Contains("1366x768", waitTo(13.5f));
		Assert.NotNull(GameObject.Find("ThePain"));
		waitTo(17);
		Assert.NotNull(GameObject.Find("MetroCrashCam"));
		waitTo(26);
		Assert.NotNull(GameObject.Find("MetroCrashCam2"));
		waitTo(28);
		Assert.True(Get<AudioSource>("Music").volume < 1);
		waitTo(31);
		Assert.NotNull(GameObject.Find("WinCam"));
		// Three seconds after the win camera the level reloads: the crash timer starts again below
		// 2 and the current level stays 0.
		Host.Run("wait 3");
		Assert.True(Get<TrashmanScript>("Player").CrashTimer < 2);
		Assert.Equal(0, PlayerPrefs.GetInt("CurrentLevel"));
	}

	[Fact]
	public void DreamCansFollowTheirBuildingsWithTheirSoundsAndShowTheirImage()
	{
		TrashmanScript player = Play(6);
		TrashCan can = Get<TrashCan>("Trashcan0");
		// On stage 6 each can stands at its building's x and plays its own sound, and there is no
		// flashlight.
		Assert.Equal(can.BuildingArray[can.BuildingNumber].position.x, can.transform.position.x);
		Assert.True(Get<AudioSource>("CanSound0").isPlaying);
		Assert.Null(GameObject.Find("Flashlight"));
		Host.Run("goto Trashcan0");
		Host.Run("wait 0.1");
		// Picking up a can shows the dream image numbered by LastCanNumber.
		Assert.NotNull(GameObject.Find("DreamImage" + player.LastCanNumber));
	}

	[Fact]
	public void MultiplayerScoresGoUnderPlayerOne()
	{
		Play(0, 6, "Multiplayer");
		CollectAndDump();
		// In multiplayer the 3600 won shows on the multiplayer sign, and after the next level
		// loads it is saved as ScorePlayer1 and as TotalScore.
		Assert.Contains("MultiplayerScoreSign 3600", Host.Run("wait 0.1"));
		Host.Run("wait 3");
		Assert.Equal(3600, PlayerPrefs.GetInt("ScorePlayer1"));
		Assert.Equal(3600, Get<TrashmanScript>("Player").TotalScore);
	}

	[Fact]
	public void HelpersSpinFollowAnimateKeepScaleAndClipAtTheGround()
	{
		PlayerPrefs.DeleteAll();
		Start();
		Host.Run("wait 3");
		TitleSpin spin = Get<TitleSpin>("TitleLogo");
		// After 3 s on the title the logo has turned and grown; ResetLogoButton sets its rotation
		// back to identity within a frame.
		Assert.NotEqual(Quaternion.identity, spin.transform.rotation);
		Assert.True(spin.transform.localScale.x > 1);
		spin.ResetLogoButton = true;
		Host.Run("wait 0.01");
		Assert.Equal(Quaternion.identity, spin.transform.rotation);

		TrashmanScript player = Play(0);
		Host.Run("hold Vertical 1 0.5");
		// Walking, the flashlight stays exactly at the player's position.
		Assert.Equal(player.transform.position, GameObject.Find("Flashlight").transform.position);
		Assert.Equal("MonsterFrame1", Get<Renderer>("MonsterBody0").material.mainTexture.name);
		Host.Run("goto Trashcan0");
		Host.Run("wait 0.1");
		Transform sign = GameObject.Find("PointsSign").transform;
		// The points sign keeps a world scale of exactly one and is tipped to 270 degrees about x.
		Assert.Equal(Vector3.one, sign.lossyScale);
		Assert.Equal(270, sign.eulerAngles.x, 1);

		Camera deadCam = Get<Camera>("DeadCam");
		// The ground point (5, 0, 3) lies on DeadCam's near plane: in clip space its depth z/w is
		// -1, the near end of the -1 to 1 range of this Perspective matrix.
		Vector3 ground = deadCam.worldToCameraMatrix.MultiplyPoint(new Vector3(5, 0, 3));
		Vector4 clip = deadCam.projectionMatrix * new Vector4(ground.x, ground.y, ground.z, 1);
		Assert.Equal(-1, clip.z / clip.w, 3);
	}
}
