/*
 * An enemy that chases the player, spawning at a random point in one of several rectangles per
 * level and drifting toward the player each frame at a speed that grows with the trashcans
 * collected. Start reads the saved level and wraps it into CurrentLevel2, which selects the spawn
 * table in GenerateValues and the entry of GameMaster's LevelObjects. RespawnEnemy resets the
 * sight and teleport switches, then calls GenerateValues and moves the enemy. Each Update checks
 * whether any of four renderers is visible; that out-of-sight flag drives the dumpster jump, the
 * refresh roll, the OverTimer respawn and the teleport and stand-still rolls. Once PlayerDead is
 * set, Update stops chasing, hides the level and plays the death audio once.
 */
using UnityEngine;
[System.Serializable]
public class MysteriousLitter : MonoBehaviour
{
    public GameObject PlayerObject;
    public Transform PlayerTransform;
    public TrashmanScript PlayerScript;
    public Transform ThisTransform;
    public Animation LitterAnimation;
    public float SpeedX;
    public float SpeedZ;
    public float SpeedSet;
    public float CurrentTime;
    public int CurrentTimeInt;
    public int WhichSide;
    public float PositionXRandom;
    public float PositionZRandom;
    public Transform DeadCamTransform;
    public Transform RealDeadCamTransform;
    public Transform PlayerDeadCamTransform;
    public bool PlayerDead;
    public bool PlayDeadAudio;
    public int CurrentLevel;
    /// <summary>
    /// CurrentLevel wrapped by Start into the range 0 to TotalLevels-1.
    /// </summary>
    public int CurrentLevel2;
    public float RotationComparison;
    /// <summary>
    /// IsBeingViewed and EnemyElements are read at indices 0 to 3 every frame, so each needs at
    /// least four entries.
    /// </summary>
    public bool[] IsBeingViewed;
    public GameObject[] EnemyElements;
    public int TeleportChance;
    public float OutOfSightTimer;
    public float TimerMaxRandom;
    public bool OutOfSight;
    public bool SightSwitch;
    public bool TeleportSwitch;
    public bool TeleportSwitch2;
    public bool StandStill;
    public bool StandStillSwitch;
    public bool StandStillSwitch2;
    public int StandChance;
    public bool FlipAnimationSwitch;
    public bool DumpsterSpawnSwitch;
    public int DumpsterSpawnChance;
    public int TrashcanCount;
    public GameObject DumpsterObject;
    public bool RespawnAtStart = true;
    /// <summary>
    /// Each Vector4 is one side's spawn rectangle: x to y is the X range and z to w the Z range.
    /// WhichSide picks the entry (0 to 4), so each array needs five entries.
    /// </summary>
    public Vector4[] SpawnForestA;
    public Vector4[] SpawnForestB;
    public Vector4[] SpawnForestC;
    public Vector4[] SpawnSuburbA;
    public Vector4[] SpawnSuburbB;
    public Vector4[] SpawnSuburbC;
    public Vector4[] SpawnMetroA;
    public Vector4[] SpawnMetroB;
    public Vector4[] SpawnMetroC;
    public Vector4[] SpawnFinale;
    public GameMaster GameMasterScript;
    public float YPlacement = 12.23183f;
    public bool StayInAir = true;
    public bool OnTheFence;
    public float HighStandTimer;
    public bool CanRefresh;
    public int CanRefreshChance;
    public float OverTimer;
    public float ScreenTimer;
    public bool ExplorePenalty;
    public float ExploreTimer;
    public GameObject[] Cubes;

    public virtual void Start()
    {
        CurrentLevel = PlayerPrefs.GetInt("CurrentLevel");
        CurrentLevel2 = CurrentLevel;
        // With TotalLevels 10, a saved level of 13 becomes 3; a negative value is left unchanged.
        while (CurrentLevel2 > GameMasterScript.TotalLevels - 1)
            CurrentLevel2 -= GameMasterScript.TotalLevels;
        // Without a respawn the enemy keeps its scene position, and StandChance 1 makes it stand
        // still until Update sets StandChance to 0 once any trashcan is counted.
        if (RespawnAtStart)
            RespawnEnemy();
        else
            StandChance = 1;
        // Update also forces StandStill on levels 5 and 6.
        if (CurrentLevel == 5 || CurrentLevel == 6)
        {
            Cubes[0].renderer.enabled = false;
            Cubes[1].renderer.enabled = false;
            Cubes[2].renderer.enabled = false;
            Cubes[3].renderer.enabled = false;
        }
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        // Only the most recently entered trigger decides the flag; leaving a trigger does not
        // reset it.
        if (other.gameObject.tag == "Fence (Enemy)")
            OnTheFence = true;
        else
            OnTheFence = false;
    }

    /// <summary>
    /// For a CurrentLevel2 outside 0 to 9 no branch runs and the previous random position is kept.
    /// With SpawnForestA[2] = (10, 20, -5, 5), X falls in 10..20 and Z in -5..5.
    /// </summary>
    public virtual void  GenerateValues()
    {
        if (CurrentLevel2 == 0)
        {
            PositionXRandom = Random.Range(SpawnForestA[WhichSide].x, SpawnForestA[WhichSide].y);
            PositionZRandom = Random.Range(SpawnForestA[WhichSide].z, SpawnForestA[WhichSide].w);
        }
        else 
        if (CurrentLevel2 == 1)
        {
            PositionXRandom = Random.Range(SpawnForestB[WhichSide].x, SpawnForestB[WhichSide].y);
            PositionZRandom = Random.Range(SpawnForestB[WhichSide].z, SpawnForestB[WhichSide].w);
        }
        else 
        if (CurrentLevel2 == 2)
        {
            PositionXRandom = Random.Range(SpawnForestC[WhichSide].x, SpawnForestC[WhichSide].y);
            PositionZRandom = Random.Range(SpawnForestC[WhichSide].z, SpawnForestC[WhichSide].w);
        }
        else 
        if (CurrentLevel2 == 3)
        {
            PositionXRandom = Random.Range(SpawnSuburbA[WhichSide].x, SpawnSuburbA[WhichSide].y);
            PositionZRandom = Random.Range(SpawnSuburbA[WhichSide].z, SpawnSuburbA[WhichSide].w);
        }
        else 
        if (CurrentLevel2 == 4)
        {
            PositionXRandom = Random.Range(SpawnSuburbB[WhichSide].x, SpawnSuburbB[WhichSide].y);
            PositionZRandom = Random.Range(SpawnSuburbB[WhichSide].z, SpawnSuburbB[WhichSide].w);
        }
        else 
        if (CurrentLevel2 == 5)
        {
            PositionXRandom = Random.Range(SpawnSuburbC[WhichSide].x, SpawnSuburbC[WhichSide].y);
            PositionZRandom = Random.Range(SpawnSuburbC[WhichSide].z, SpawnSuburbC[WhichSide].w);
        }
        else 
        if (CurrentLevel2 == 6)
        {
            PositionXRandom = Random.Range(SpawnMetroA[WhichSide].x, SpawnMetroA[WhichSide].y);
            PositionZRandom = Random.Range(SpawnMetroA[WhichSide].z, SpawnMetroA[WhichSide].w);
        }
        else 
        if (CurrentLevel2 == 7)
        {
            PositionXRandom = Random.Range(SpawnMetroB[WhichSide].x, SpawnMetroB[WhichSide].y);
            PositionZRandom = Random.Range(SpawnMetroB[WhichSide].z, SpawnMetroB[WhichSide].w);
        }
        else 
        if (CurrentLevel2 == 8)
        {
            PositionXRandom = Random.Range(SpawnMetroC[WhichSide].x, SpawnMetroC[WhichSide].y);
            PositionZRandom = Random.Range(SpawnMetroC[WhichSide].z, SpawnMetroC[WhichSide].w);
        }
        else 
        if (CurrentLevel2 == 9)
        {
            PositionXRandom = Random.Range(SpawnFinale[WhichSide].x, SpawnFinale[WhichSide].y);
            PositionZRandom = Random.Range(SpawnFinale[WhichSide].z, SpawnFinale[WhichSide].w);
        }
    }

    public virtual void RespawnEnemy()
    {
        // Clearing these and OutOfSightTimer makes the next out-of-sight spell roll its chances
        // afresh.
        TeleportSwitch = false;
        TeleportSwitch2 = false;
        SightSwitch = false;
        StayInAir = true;
        // The integer overload excludes the upper bound, giving 0 to 4.
        WhichSide = Random.Range(0, 5);
        TimerMaxRandom = Random.Range(2.0f, 5.0f);
        OutOfSightTimer = 0;
        GenerateValues();
        if (CurrentLevel2 == 4)
        {
            YPlacement = PlayerTransform.transform.position.y + 12.23183f;
            ThisTransform.position = new Vector3(ThisTransform.position.x, YPlacement, ThisTransform.position.z);
        }
        // Other levels use whatever YPlacement holds: the inspector value or the last one set for
        // level 4.
        ThisTransform.position = new Vector3(PositionXRandom, YPlacement, PositionZRandom);
    }

    public virtual void Update()
    {
        TrashcanCount = PlayerScript.TrashcanDumpsterCount + PlayerScript.TrashcanHoldCount;
        // With 5 dumped, 2 held and level 0: (5*0.48 + 2) * 0.2225 * 1 = 0.979. With no trashcans
        // the speed is 0 and the enemy does not move.
        SpeedSet = (PlayerScript.TrashcanDumpsterCount * 0.48f + PlayerScript.TrashcanHoldCount) * 0.2225f * (1 + CurrentLevel * 0.075f);
        // The else belongs to the ExplorePenalty check, so both branches run only when
        // CurrentLevel2 is above 0. After 20 seconds with no trashcans the penalty stays on and
        // adds 1 to both speed and count every frame.
        if (CurrentLevel2 > 0)
        if (!ExplorePenalty)
        {
            if (TrashcanCount == 0)
            {
                ExploreTimer += Time.deltaTime;
                if (ExploreTimer > 20)
                    ExplorePenalty = true;
            }
        }
        else
        {
            SpeedSet += 1;
            TrashcanCount += 1;
        }
        if (!PlayerDead)
        {
            ThisTransform.LookAt(PlayerTransform);
            if (CurrentLevel == 5)
                StandStill = true;
            if (CurrentLevel == 6)
                StandStill = true;
            if (!StandStill)
            {
                // X and Z are eased separately toward the player; Y is left alone.
                ThisTransform.position = new Vector3(Mathf.Lerp(ThisTransform.position.x, PlayerTransform.position.x, Time.deltaTime * SpeedSet), ThisTransform.position.y, ThisTransform.position.z);
                ThisTransform.position = new Vector3(ThisTransform.position.x, ThisTransform.position.y, Mathf.Lerp(ThisTransform.position.z, PlayerTransform.position.z, Time.deltaTime * SpeedSet));
            }
            // Copying the camera pose while alive leaves the last live pose for the death branch
            // to move toward.
            RealDeadCamTransform.position = DeadCamTransform.position;
            RealDeadCamTransform.rotation = DeadCamTransform.rotation;
        }
        else
        {
            // Runs every frame after death: the level is hidden and the enemy is parked at Y -100.
            GameMasterScript.LevelObjects[CurrentLevel2].SetActive(false);
            rigidbody.useGravity = false;
            rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
            ThisTransform.position = new Vector3(Mathf.Lerp(ThisTransform.position.x, RealDeadCamTransform.position.x, Time.deltaTime * 0.5f), ThisTransform.position.y, ThisTransform.position.z);
            ThisTransform.position = new Vector3(ThisTransform.position.x, ThisTransform.position.y, Mathf.Lerp(ThisTransform.position.z, RealDeadCamTransform.position.z, Time.deltaTime * 0.5f));
            ThisTransform.position = new Vector3(ThisTransform.position.x, -100, ThisTransform.position.z);
            animation.wrapMode = WrapMode.Once;
            // PlayDeadAudio keeps the music removal and sound to a single time.
            if (!PlayDeadAudio)
            {
                Destroy(GameObject.Find("Music"));
                audio.Play();
                PlayDeadAudio = true;
            }
        }
        RotationComparison = ThisTransform.rotation.y - PlayerTransform.position.y;
        // One visible renderer is enough to clear OutOfSight. SightSwitch stays true until
        // RespawnEnemy clears it.
        OutOfSight = true;
        for (int i = 0; i < 4; i++)
        {
            IsBeingViewed[i] = EnemyElements[i].renderer.isVisible;
            if (IsBeingViewed[i])
            {
                OutOfSight = false;
                SightSwitch = true;
            }
        }
        if (OutOfSight)
        {
            // This needs 6 or more trashcans, the dumpster within 23 units of the player and not
            // on screen. Values 0 to 4 out of 0 to 5 move the enemy there, a 5-in-6 chance, and
            // DumpsterSpawnSwitch limits it to one attempt.
            if (TrashcanCount >= 6 && !DumpsterSpawnSwitch && Vector3.Distance(DumpsterObject.transform.position, PlayerTransform.transform.position) < 23 && !DumpsterObject.renderer.isVisible)
            {
                DumpsterSpawnChance = Random.Range(0, 6);
                if (DumpsterSpawnChance <= 4)
                    ThisTransform.position = new Vector3(DumpsterObject.transform.position.x, ThisTransform.position.y, DumpsterObject.transform.position.z);
                DumpsterSpawnSwitch = true;
            }
            if (CanRefresh)
            {
                // One roll for each time CanRefresh is set: 9 trashcans gives a 9-in-90 chance to
                // respawn.
                CanRefreshChance = Random.Range(0, 90);
                if (CanRefreshChance < TrashcanCount)
                    RespawnEnemy();
                CanRefresh = false;
            }
        }
        if (!OutOfSight)
        {
            CanRefresh = false;
            ScreenTimer += Time.deltaTime;
        }
        // The else belongs to the OutOfSight check. When the enemy is seen, a timer above 10 drops
        // to 9, so looking away again reaches 15 after 6 more seconds instead of 15.
        if (TrashcanCount > 0)
        if (OutOfSight)
        {
            OverTimer += Time.deltaTime;
            if (OverTimer > 15)
            {
                RespawnEnemy();
                OverTimer = 0;
            }
        }
        else
        if (OverTimer <= 10)
            OverTimer = 0;
        else
            OverTimer = 9;
        if (TrashcanCount > 0 && !RespawnAtStart)
            StandChance = 0;
        // On level 4 the enemy is held at YPlacement until it is 60 or more units from the player.
        // If it is closer and trashcans are held, it respawns. Having zero trashcans holds it
        // again.
        if (CurrentLevel2 == 4)
        {
            if (StayInAir)
            {
                ThisTransform.position = new Vector3(ThisTransform.position.x, YPlacement, ThisTransform.position.z);
                if (Vector3.Distance(ThisTransform.position, PlayerTransform.transform.position) >= 60)
                    StayInAir = false;
                else
                {
                    if (TrashcanCount > 0)
                        RespawnEnemy();
                }
            }
            if (TrashcanCount == 0)
                StayInAir = true;
        }
        else
        if (Vector3.Distance(ThisTransform.position, PlayerTransform.transform.position) < 15)
        if (ThisTransform.position.y > PlayerTransform.transform.position.y + 8)
            RespawnEnemy();
        // This applies only with fewer than 6 trashcans and after the enemy has been seen. Being
        // seen again clears every switch, so the next disappearance rolls again.
        if (TrashcanCount < 6 && SightSwitch)
        if (OutOfSight)
        {
            TeleportSwitch = true;
            if (TeleportChance < 2)
            {
                StandStillSwitch = true;
                OutOfSightTimer += Time.deltaTime;
                if (OutOfSightTimer > TimerMaxRandom)
                    RespawnEnemy();
            }
        }
        else
        {
            OutOfSightTimer = 0;
            TeleportSwitch2 = false;
            TeleportSwitch = false;
            StandStillSwitch = false;
            StandStillSwitch2 = false;
        }
        if (TeleportSwitch)
        if (!TeleportSwitch2)
        {
            TimerMaxRandom = Random.Range(2.0f, 5.0f);
            // TeleportChance 0 or 1 (2 in 5) starts OutOfSightTimer toward a random 2 to 5 second
            // limit, then respawns.
            TeleportChance = Random.Range(0, 5);
            TeleportSwitch2 = true;
        }
        if (StandStillSwitch)
        if (!StandStillSwitch2)
        {
            // Rolled only after a TeleportChance below 2; a value of 1 (1 in 15) makes the enemy
            // stand still.
            StandChance = Random.Range(0, 15);
            StandStillSwitch2 = true;
        }
        // StandStill is recomputed here from StandChance, so the level 5 and 6 forcing earlier in
        // the frame only affects the movement check.
        if (StandChance == 1)
        {
            StandStill = true;
            TeleportSwitch = false;
            TeleportSwitch2 = false;
        }
        else
            StandStill = false;
        if (StandStill)
        {
            animation["Default Take"].enabled = false;
            animation["Stand Still"].enabled = true;
            animation["Stand Still"].weight = 1.0f;
            animation.wrapMode = WrapMode.Once;
            FlipAnimationSwitch = true;
        }
        else
        if (FlipAnimationSwitch)
        {
            animation["Stand Still"].enabled = false;
            animation["Default Take"].enabled = true;
            animation["Default Take"].weight = 1.0f;
            animation.wrapMode = WrapMode.Loop;
            FlipAnimationSwitch = false;
        }
        // Standing time above Y 9 adds up across frames until it passes 10 seconds, then
        // StandChance is cleared and the timer restarts.
        if (ThisTransform.position.y > 9)
        if (StandChance == 1)
            HighStandTimer += Time.deltaTime;
        if (HighStandTimer > 10)
        {
            StandChance = 0;
            HighStandTimer = 0;
        }
        // An enemy that has fallen below -150 is respawned.
        if (ThisTransform.position.y < -150)
            RespawnEnemy();
    }
}
