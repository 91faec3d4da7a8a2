/*
 * Animates the title logo. It spins about an axis that eases toward a new random target every
 * TimerMax seconds, scales toward StretchSize and, in intro mode, drifts toward z 200.
 */
using UnityEngine;

public class TitleSpin : MonoBehaviour {
	
	public Transform ThisTransform;
	public bool Intro;
	public bool ResetLogoButton;
	public bool EnableSpin = true;
	
	public float SpinX;
	public float SpinY;
	public float SpinZ;
	
	public float SpinXNew;
	public float SpinYNew;
	public float SpinZNew;
	
	public float MinSpinRand;
	public float MaxSpinRand;
	
	public float Timer;
	public float TimerMax;
	
	public float StretchSize;
	
	// Use this for initialization
	void Start () {
		
		// Forces fullscreen 1366x768 at 60 Hz, the same mode the crash glitch restores, unless
		// Settings chose the twin-monitor window.
		if(GameObject.Find("Settings").GetComponent<Settings>().TwinMonitor == false)
		{
			Screen.SetResolution(1366,768,true, 60);
		}
		
	}
	
	public void ResetLogo () 
	{
		ThisTransform.rotation = Quaternion.identity;
		ResetLogoButton = false;
	}
	
	// Update is called once per frame
	void Update () {
		
		Timer += Time.deltaTime;
		
		if(Timer > TimerMax)
		{
			
			// Each part of the new axis is drawn between MinSpinRand and MaxSpinRand, and Timer
			// restarts from 0.
			SpinXNew = Random.Range(MinSpinRand, MaxSpinRand);
			SpinYNew = Random.Range(MinSpinRand, MaxSpinRand);
			SpinZNew = Random.Range(MinSpinRand, MaxSpinRand);
			
			Timer = 0;
		}
		
		if(EnableSpin == true)
		{
		// Rotates 150 degrees a second around the current axis vector.
		ThisTransform.Rotate(new Vector3(SpinX,SpinY,SpinZ),Time.deltaTime * 150);
		}
		
		if(Intro == true)
		{
		// Lerping by a small fraction each frame gives an ease that slows as it nears 200.
		ThisTransform.position = new Vector3(ThisTransform.position.x,ThisTransform.position.y,Mathf.Lerp(ThisTransform.position.z,200,Time.deltaTime * 0.25f));
		}
		
		// Setting ResetLogoButton clears the rotation once, and ResetLogo then clears the flag.
		if(ResetLogoButton == true)
		{
			ResetLogo();
		}
		
		// The axis moves a small fraction toward its target each frame, so it changes smoothly
		// between random picks.
		SpinX = Mathf.Lerp(SpinX,SpinXNew,Time.deltaTime * 0.5f); 
		SpinY = Mathf.Lerp(SpinY,SpinYNew,Time.deltaTime * 0.5f); 
		SpinZ = Mathf.Lerp(SpinZ,SpinZNew,Time.deltaTime * 0.5f); 
		
		ThisTransform.localScale = new Vector3(Mathf.Lerp(ThisTransform.localScale.x,StretchSize,Time.deltaTime * 0.5f),Mathf.Lerp(ThisTransform.localScale.y,StretchSize,Time.deltaTime * 0.5f),Mathf.Lerp(ThisTransform.localScale.z,StretchSize,Time.deltaTime * 0.5f));
		
	}
}
