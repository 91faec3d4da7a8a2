using UnityEngine;

public class Settings : MonoBehaviour {
	
	public bool VersionOUYA;
	
	public bool ChangeAxis;

	public bool TwinMonitor;
	
	public bool FestivalMode;
	
	public bool ReplayPreview;
	
	// Use this for initialization
	void Start () {
		
		// The window size is set once at start; the object then survives scene loads.
		if(TwinMonitor == true)
		{
			Screen.SetResolution(3840,1080,false);
		}
		
		DontDestroyOnLoad(this);

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
