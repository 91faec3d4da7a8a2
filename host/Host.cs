// The start: does what the Unity player and the two scene files would do. It builds each scene in
// code from the game's own components, loads SplashScreen and runs frames from typed commands.
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds the scenes in code and runs the game from one typed command per line. Start must run
/// before Run, because Run reads Application.objects and the loaded level that Start sets up.
/// </summary>
public static class Host
{
	/// <summary>
	/// This is empty until Start sets it, so Build ticks nothing before then.
	/// </summary>
	static string[] Flags = new string[0];

	public static void Main(string[] args)
	{
		Start(args);
		string line;
		// Reads until standard input ends. A null from ReadLine stops the loop, and so the
		// program.
		while ((line = System.Console.ReadLine()) != null)
		{
			try { System.Console.WriteLine(Run(line)); }
			catch (System.Exception e) when (e is System.ArgumentException || e is System.FormatException || e is System.IndexOutOfRangeException)
			{
				// An unknown key or button name, a bad number, a missing word or an unknown object
				// name makes the line print "? " and the command itself. Any other exception is
				// not caught and ends the loop.
				System.Console.WriteLine("? " + line);
			}
		}
	}

	// Each argument names a bool inspector field to tick on every component the host builds.
	public static void Start(string[] args)
	{
		Flags = args;
		// Clearing the list first means a second Start begins from an empty world. Objects kept
		// across loads are dropped too.
		Application.objects.Clear();
		Application.scenes["SplashScreen"] = () => Build(SplashScene);
		Application.scenes["AfterDark"] = () => Build(GameScene);
		// LoadLevel only records the name. The Frame below runs no behaviours, because the list is
		// empty, and then builds SplashScreen at its end. No Start or Update has run yet when
		// Start returns.
		Application.LoadLevel("SplashScreen");
		Application.Frame();
	}

	static void Build(System.Action scene)
	{
		// Counting the objects first lets the Skip below reach only the objects this builder
		// appends. Objects kept from the last scene are not ticked again.
		int before = Application.objects.Count;
		scene();
		foreach (Component component in Application.objects.Skip(before).SelectMany(g => g.components))
			foreach (string flag in Flags)
			{
				// GetField with no binding flags finds public fields only. A name that matches no
				// field, or a field that isn't a bool, is passed over without error.
				FieldInfo field = component.GetType().GetField(flag);
				if (field != null && field.FieldType == typeof(bool)) field.SetValue(component, true);
			}
	}

	// One typed command; returns the line it prints.
	public static string Run(string line)
	{
		// Splitting on single spaces turns a double space inside a line into an empty word. Trim
		// removes spaces only at the ends.
		string[] words = line.Trim().Split(' ');
		// rest is every word after the command, so object names for goto and show may contain
		// spaces.
		string rest = string.Join(" ", words.Skip(1));
		switch (words[0])
		{
			case "wait":
				// For example, "wait 1.5" runs 90 frames.
				Frames(float.Parse(words[1]));
				break;
			case "hold":
				// The axis name is every word between the command and the last two words. For
				// example, "hold Mouse X 0.5 2" holds axes["Mouse X"] at 0.5 for 120 frames. All
				// axes are then cleared.
				Input.axes[string.Join(" ", words[1..^2])] = float.Parse(words[^2]);
				Frames(float.Parse(words[^1]));
				Input.axes.Clear();
				break;
			case "ouya":
				OuyaAxis axis;
				// The word is tried as an axis first. An axis value stays set after this frame,
				// until another ouya command changes it. A button is only pressed when its value
				// is not 0, and it is released after one frame.
				if (System.Enum.TryParse(words[1], out axis)) OuyaInput.axes[axis] = float.Parse(words[2]);
				else if (float.Parse(words[2]) != 0) OuyaInput.buttonsDown.Add(System.Enum.Parse<OuyaButton>(words[1]));
				Application.Frame();
				OuyaInput.buttonsDown.Clear();
				break;
			case "goto":
				// The player is moved straight onto the target's position, with no walking. The
				// frame that follows then runs on the moved player.
				GameObject.Find("Player").transform.position = Named(rest).transform.position;
				Application.Frame();
				break;
			case "show":
				// This returns before the status line is built and runs no frame, so show leaves
				// the game unchanged.
				return Show(Named(rest));
			default:
				// Any other first word must name a KeyCode exactly, such as "Return" or "F". The
				// key is down for one frame, and any further words are ignored.
				Input.keysDown.Add(System.Enum.Parse<KeyCode>(words[0]));
				Application.Frame();
				Input.keysDown.Clear();
				break;
		}
		string status = Application.loadedLevelName + " " + Screen.width + "x" + Screen.height + (Screen.fullScreen ? " full" : " window");
		// Objects are listed in the order they were made. A TextMesh is printed whether or not it
		// is enabled, while a GUIText must be enabled. An empty text still prints the object's
		// name.
		foreach (GameObject g in Application.objects.Where(g => g.activeInHierarchy))
		{
			GUIText guiText = g.GetComponent<GUIText>();
			TextMesh textMesh = g.GetComponent<TextMesh>();
			if (guiText && guiText.enabled) status += " | " + g.name + " " + guiText.text;
			if (textMesh) status += " | " + g.name + " " + textMesh.text;
		}
		return status;
	}

	static void Frames(float seconds)
	{
		// The bound uses Math.Round, which rounds halves to even, so a product of exactly 2.5
		// gives 2 frames. A time under half a frame, such as 0.005 seconds, runs none.
		for (int i = 0; i < System.Math.Round(seconds * 60); i++) Application.Frame();
	}

	// Active or not, the first object of that name.
	static GameObject Named(string name)
	{
		// The search goes in creation order. A missing name throws ArgumentException, which Main
		// prints as "? " and the line.
		GameObject g = Application.objects.FirstOrDefault(o => o.name == name);
		if (g == null) throw new System.ArgumentException(name);
		return g;
	}

	static string Show(GameObject g)
	{
		string shown = g.name + ": " + (g.activeInHierarchy ? "active" : "inactive") + ", position " + g.transform.position
			+ ", rotation " + g.transform.eulerAngles + ", scale " + g.transform.lossyScale;
		// Each extra part appears only when the component exists. A Blank has an AudioSource but
		// no clip, so no audio is shown for it.
		if (g.camera) shown += ", field of view " + g.camera.fieldOfView.ToString("F1");
		if (g.renderer && g.renderer.material.mainTexture) shown += ", texture " + g.renderer.material.mainTexture.name;
		// The volume is printed to two decimals. "playing" lasts from Play until the clip's length
		// has passed.
		if (g.audio && g.audio.clip) shown += ", audio " + (g.audio.isPlaying ? "playing" : "stopped") + " at volume " + g.audio.volume.ToString("F2");
		if (g.animation && g.animation.isPlaying) shown += ", animation playing";
		return shown;
	}

	static GameObject Make(string name, float x, float y, float z, bool active = true)
	{
		GameObject g = new GameObject(name);
		// The position is set before SetActive, so an object made inactive still has its place.
		g.transform.position = new Vector3(x, y, z);
		g.SetActive(active);
		return g;
	}

	// A blank placeholder for an inspector reference: no art here.
	static GameObject Blank(string name, bool active = true)
	{
		GameObject g = Make(name, 0, 0, 0, active);
		// Each placeholder gets a Renderer, an AudioSource and an Animation. Scripts can therefore
		// reach those components on any inspector reference.
		g.AddComponent<Renderer>();
		g.AddComponent<AudioSource>();
		g.AddComponent<Animation>();
		return g;
	}

	static GameObject[] Blanks(string name, int count, bool active)
	{
		// Names are numbered from 0. For example, Blanks("Lock", 7, false) makes Lock0 to Lock6,
		// all inactive.
		return Enumerable.Range(0, count).Select(i => Blank(name + i, active)).ToArray();
	}

	static GameObject Sound(GameObject g, string clip, float seconds, bool playOnAwake)
	{
		// An existing AudioSource, such as one from Blank, is reused rather than a second one
		// being added.
		AudioSource source = g.audio ?? g.AddComponent<AudioSource>();
		source.clip = new AudioClip { name = clip, length = seconds };
		// Play on awake only takes effect at a scene load, and only for objects active then.
		source.playOnAwake = playOnAwake;
		return g;
	}

	static T Text<T>(string name, GameObject parent = null) where T : Component, new()
	{
		GameObject g = Make(name, 0, 0, 0);
		// Parenting keeps the hierarchy, so destroying the parent also removes this object. The
		// child does not move with the parent.
		if (parent) g.transform.parent = parent.transform;
		return g.AddComponent<T>();
	}

	static void SplashScene()
	{
		GameObject splashObject = Sound(Make("SplashScreen", 0, 0, 0), "TitleSound", 3, false);
		SplashScreen splash = splashObject.AddComponent<SplashScreen>();

		GameObject logo = Make("TitleLogo", 0, 0, 0);
		logo.AddComponent<Renderer>();
		TitleSpin spin = logo.AddComponent<TitleSpin>();
		spin.ThisTransform = logo.transform;
		spin.TimerMax = 2;
		spin.MinSpinRand = -1;
		spin.MaxSpinRand = 1;
		spin.StretchSize = 1.5f;
		splash.TitleScreen = logo;

		splash.HighScoreScreen = Blank("HighScoreScreen", false);
		splash.FinalScoreDisplay = Text<GUIText>("FinalScore", splash.HighScoreScreen);
		splash.HighScoreDisplay2 = Text<GUIText>("HighScore2", splash.HighScoreScreen);
		splash.HighScoreDisplay2Shadow = Text<GUIText>("HighScore2Shadow", splash.HighScoreScreen);
		splash.HighScoreDisplay = Text<GUIText>("HighScore");
		splash.CoinsDisplay = Text<GUIText>("Coins");
		splash.CreditsDisplay = Blank("CreditsDisplay");
		splash.CreditsObject = Blank("Credits");

		// Ambience is active and plays on awake, so its 120 second clip starts as soon as the
		// splash scene loads.
		splash.AmbientObject = Sound(Make("Ambience", 0, 0, 0), "Ambience", 120, true);
		splash.AmbientVolume = 1;

		splash.StageObject = Sound(Make("StageSelect", 0, 0, 0, false), "StageSound", 0.5f, false);
		splash.StageGraphicsTransform = Make("StageGraphics", 0, 0, 0).transform;
		// There are seven snap positions, 10 apart, one for each stage. They match
		// CurrentTotalStages and the seven locks and icons.
		splash.SnapArray = new float[] { 0, -10, -20, -30, -40, -50, -60 };
		splash.CurrentTotalStages = 7;
		splash.Locks = Blanks("Lock", 7, false);
		splash.StageIcons = Blanks("StageIcon", 7, true);
		splash.SelectCamera = Make("SelectCamera", 0, 0, -10).AddComponent<Camera>();
		splash.LoadingScreen = Blank("LoadingScreen", false);
		splash.StageSelectObject = Blank("StageSelectGraphics");

		Make("Settings", 0, 0, 0).AddComponent<Settings>();
	}

	// Five spawn zones, each min x, max x, min z, max z, about d from the centre.
	static Vector4[] Zones(float d)
	{
		// For example, Zones(50) gives (50,60,50,60), (-60,-50,50,60), (50,60,-60,-50),
		// (-60,-50,-60,-50) and (-5,5,50,60). These are four corner squares and one strip across x
		// = 0 on the positive z side.
		return new[] { new Vector4(d, d + 10, d, d + 10), new Vector4(-d - 10, -d, d, d + 10), new Vector4(d, d + 10, -d - 10, -d),
			new Vector4(-d - 10, -d, -d - 10, -d), new Vector4(-5, 5, d, d + 10) };
	}

	// One range for each of the seven levels: min x, max x, min z, max z.
	static Vector4[] Ranges(float size)
	{
		// Each level widens the square by 5 on every side. Ranges(80) runs from ±80 for level 0 to
		// ±110 for level 6.
		return Enumerable.Range(0, 7).Select(i => new Vector4(-size - 5 * i, size + 5 * i, -size - 5 * i, size + 5 * i)).ToArray();
	}

	static RandomPlacement Placement(GameObject g, GameMaster master, GameObject[] tents, float y)
	{
		g.AddComponent<Renderer>();
		g.AddComponent<Collider>();
		RandomPlacement placement = g.AddComponent<RandomPlacement>();
		placement.GameMasterScript = master;
		placement.RandomRanges = Ranges(80);
		placement.AltRandomRanges = Ranges(50);
		placement.NoRanges = Ranges(20);
		// Both y arrays share one array of seven copies of y.
		placement.YRanges = placement.AltYRanges = Enumerable.Repeat(y, 7).ToArray();
		// The tents are reused in turn. With the two tents of GameScene, the 11 entries alternate
		// Tent0 and Tent1.
		placement.ForestATents = Enumerable.Range(0, 11).Select(i => tents[i % tents.Length]).ToArray();
		placement.ForestBTents = Enumerable.Range(0, 5).Select(i => tents[i % tents.Length]).ToArray();
		return placement;
	}

	static HouseMask House(string name, float x, bool leftSide)
	{
		GameObject house = Make(name, x, 0, 0);
		house.AddComponent<Collider>();
		HouseMask mask = house.AddComponent<HouseMask>();
		mask.LeftSide = leftSide;
		// The fences sit 10 units to either side in z, and leftSide swaps them. House("House1",
		// 40, false) puts LeftFence at (40,0,-10) and RightFence at (40,0,10).
		mask.LeftFence = Make(name + "LeftFence", x, 0, leftSide ? 10 : -10).transform;
		mask.RightFence = Make(name + "RightFence", x, 0, leftSide ? -10 : 10).transform;
		return mask;
	}

	static void GameScene()
	{
		GameMaster master = Make("GameMaster", 0, 0, 0).AddComponent<GameMaster>();
		master.TotalLevels = 7;
		// All seven levels start active. GameMaster's Start then leaves only the saved level
		// active.
		master.LevelObjects = Blanks("Level", 7, true);
		// The music is active and plays on awake when the game scene loads.
		Sound(Make("Music", 0, 0, 0), "Music", 600, true).AddComponent<MusicScript>();
		GameObject ground = Make("Ground", 0, 0, 0);

		// The player stands on the GameBlock above the ground.
		GameObject playerObject = Sound(Make("Player", 0, 25, 0), "GetTrash", 1, false);
		playerObject.transform.localScale = new Vector3(1, 2, 1);
		TrashmanScript player = playerObject.AddComponent<TrashmanScript>();
		playerObject.AddComponent<CharacterController>();
		// One FPSInputController fills both fields, and the next line does the same with one
		// MouseLook. Setting a flag through either field changes the same component.
		player.ControlScript = player.MovementScript = playerObject.AddComponent<FPSInputController>();
		player.ControlMouseScript = player.MouseScript = playerObject.AddComponent<MouseLook>();
		player.FlashLightScript = playerObject.AddComponent<FlashlightScript>();
		player.MainCamera = playerObject.AddComponent<Camera>();
		player.ThisTransform = playerObject.transform;
		player.GameMasterScript = master;
		player.TotalCans = 6;
		player.EnemyKillSwitch = true;
		player.CamSmaller = 1;
		player.GameBlock = Blank("GameBlock");
		player.GameBlock.transform.position = new Vector3(0, 24, 0);
		player.GeneratingLevelObject = Blank("GeneratingLevel");
		player.LevelTitles = Blanks("LevelTitle", 7, true);
		player.GUICanCounter = Text<GUIText>("Held");
		player.GUIRemainingCounter = Text<GUIText>("Remaining");
		player.GUIScore = Text<GUIText>("Score");
		player.MeshDumpsterCounter = Text<TextMesh>("DumpedSign");
		player.MeshRemainingCounter = Text<TextMesh>("RemainingSign");
		player.MeshScore = Text<TextMesh>("ScoreSign");
		player.MultiplayerMeshScore = Text<TextMesh>("MultiplayerScoreSign");
		player.CanHave = new Texture2D(1, 1) { name = "CanHave" };
		player.CanLeft = new Texture2D(1, 1) { name = "CanLeft" };
		// The six HUD cans match TotalCans and the six trashcans below. Each starts with the
		// CanLeft texture.
		player.TrashcansHUD = Blanks("HUDCan", 6, true);
		foreach (GameObject hudCan in player.TrashcansHUD) hudCan.renderer.material.mainTexture = player.CanLeft;
		player.TrashcanIcons = Blanks("CanIcon", 6, false);
		player.NormalLight = Blank("NormalLight");
		player.DeadLight = Blank("DeadLight", false);
		player.GameOverBackground = Blank("GameOverBackground", false);
		player.WinCam = Sound(Make("WinCam", 0, 0, 0, false), "WinSound", 3, true);
		player.MetroCrashCam = Blank("MetroCrashCam", false);
		player.MetroCrashCam2 = Blank("MetroCrashCam2", false);
		player.ThePain = Blank("ThePain", false);
		player.ToBeContinuedText = Blank("ToBeContinued");
		player.DreamImages = Blanks("DreamImage", 7, false);

		// The points sign under the player keeps its rotation and world scale.
		player.PlusPointsObject = Make("PointsSign", 0, 27, 0, false);
		player.PlusPointsObject.transform.parent = playerObject.transform;
		player.PlusPoints = player.PlusPointsObject.AddComponent<TextMesh>();
		SpinControl signSpin = player.PlusPointsObject.AddComponent<SpinControl>();
		signSpin.ThisTransform = player.PlusPointsObject.transform;
		signSpin.HolderTransform = playerObject.transform;
		signSpin.ScaleHold = new Vector3(1, 1, 1);

		player.Flashlight = Make("Flashlight", 0, 25, 0);
		player.Flashlight.AddComponent<Renderer>();
		FollowTransform lightFollow = player.Flashlight.AddComponent<FollowTransform>();
		lightFollow.targetTransform = playerObject.transform;
		// The flashlight starts at the player's height. The F key toggles it through
		// FlashLightScript.
		lightFollow.faceForward = true;
		player.FlashLightScript.Flashlight = player.Flashlight;

		// The monster, with its body parts following it.
		GameObject monster = Sound(Make("Monster", 0, 12, 90), "MonsterSound", 3, false);
		MysteriousLitter litter = monster.AddComponent<MysteriousLitter>();
		// The Rigidbody gives the monster gravity, so each frame it falls from y = 12 and then
		// rests at y = 0.
		monster.AddComponent<Rigidbody>();
		monster.AddComponent<Collider>();
		monster.AddComponent<Animation>();
		litter.PlayerTransform = playerObject.transform;
		litter.PlayerScript = player;
		litter.ThisTransform = monster.transform;
		litter.GameMasterScript = master;
		// There are four view flags, one for each of the four body parts made next.
		litter.IsBeingViewed = new bool[4];
		// One array fills both fields.
		litter.EnemyElements = litter.Cubes = Enumerable.Range(0, 4).Select(i => Make("MonsterBody" + i, 0, 12, 90)).ToArray();
		foreach (GameObject part in litter.EnemyElements)
		{
			part.AddComponent<Renderer>();
			part.AddComponent<FollowTransform>().targetTransform = monster.transform;
		}
		// Only the first body part swaps textures, through three frames.
		TextureSwapAnimator swap = litter.EnemyElements[0].AddComponent<TextureSwapAnimator>();
		swap.frames = Enumerable.Range(0, 3).Select(i => new Texture2D(1, 1) { name = "MonsterFrame" + i }).ToArray();
		// Each area's zones lie 5 units farther out than the last, from 50 for forest A to 95 for
		// the finale.
		litter.SpawnForestA = Zones(50);
		litter.SpawnForestB = Zones(55);
		litter.SpawnForestC = Zones(60);
		litter.SpawnSuburbA = Zones(65);
		litter.SpawnSuburbB = Zones(70);
		litter.SpawnSuburbC = Zones(75);
		litter.SpawnMetroA = Zones(80);
		litter.SpawnMetroB = Zones(85);
		litter.SpawnMetroC = Zones(90);
		litter.SpawnFinale = Zones(95);
		player.EnemyTransform = monster.transform;
		player.EnemyScript = litter;

		// The death camera copies its spot below the ground and clips at the ground.
		litter.DeadCamTransform = player.DeadCamTargetTransform = Make("DeadCamSpot", 0, -60, 0).transform;
		// A pitch of 90 degrees turns the spot's forward direction straight down.
		litter.DeadCamTransform.eulerAngles = new Vector3(90, 0, 0);
		GameObject deadCam = Make("DeadCam", 0, -60, 0);
		deadCam.AddComponent<Camera>();
		deadCam.AddComponent<ObliqueNear>().plane = ground.transform;
		litter.RealDeadCamTransform = deadCam.transform;

		GameObject dumpster = Sound(Make("Dumpster", 0, 0, 12), "DumpsterSound", 2, false);
		dumpster.AddComponent<Renderer>();
		dumpster.AddComponent<Collider>();
		dumpster.AddComponent<Animation>();
		TrashCan dumpsterCan = dumpster.AddComponent<TrashCan>();
		dumpsterCan.IsDumpster = true;
		dumpsterCan.ThisTransform = dumpster.transform;
		dumpsterCan.GameMasterScript = master;
		// The hum object is made inactive, so it plays nothing on load.
		dumpsterCan.ThisAudio = Blank("DumpsterHum", false);
		player.DumpsterObject = player.DumpsterObject2 = litter.DumpsterObject = dumpster;

		GameObject[] tents = { Make("Tent0", 30, 0, -30), Make("Tent1", -30, 0, -30) };
		foreach (GameObject tent in tents)
		{
			// Tents carry the TentTrigger tag and a collider, so the trigger check in each frame
			// can fire on them.
			tent.tag = "TentTrigger";
			tent.AddComponent<Collider>();
		}
		// Slot 0 is null, so HouseMask's IndexOf gives House1 the number 1 and House2 the number
		// 2.
		player.HouseObjects = new[] { null, House("House1", 40, false), House("House2", -40, true) };
		Transform[] buildings = { Make("Building0", 45, 0, 45).transform, Make("Building1", -45, 0, 45).transform, Make("Building2", 0, 0, -50).transform };

		// All six cans start together at (0,1,0), within trigger range of one another.
		GameObject[] cans = Enumerable.Range(0, 6).Select(i => Make("Trashcan" + i, 0, 1, 0)).ToArray();
		for (int i = 0; i < cans.Length; i++)
		{
			RandomPlacement placement = Placement(cans[i], master, tents, 1);
			placement.IsTrashcan = true;
			// ToArray runs the filter at once, so each can lists the other five while i still
			// holds its own index.
			placement.OtherCans = cans.Where(can => can != cans[i]).ToArray();
			TrashCan trashCan = cans[i].AddComponent<TrashCan>();
			trashCan.TrashcanNumber = i;
			trashCan.ThisTransform = cans[i].transform;
			trashCan.GameMasterScript = master;
			// Each can's sound object is inactive at load, so its play on awake does not start it
			// then.
			trashCan.ThisAudio = Sound(Make("CanSound" + i, 0, 0, 0, false), "CanSound", 600, true);
			trashCan.ThisAudioTransform = trashCan.ThisAudio.transform;
			trashCan.FollowBuilding = true;
			trashCan.BuildingArray = buildings;
		}
		// The four trees stand at ground height, y = 0, and each gets its own TreeTop placeholder.
		for (int i = 0; i < 4; i++) Placement(Make("Tree" + i, 0, 0, 0), master, tents, 0).TreeTop = Blank("TreeTop" + i);
	}
}
