using UnityEngine;

/// <summary>
/// The switch key turns the flashlight on and off.
/// </summary>
public class FlashlightScript : MonoBehaviour {
	
	public GameObject Flashlight;
	public KeyCode SwitchKey = KeyCode.F;
	
	// Update is called once per frame
	void Update () {
		
		if(Input.GetKeyDown(SwitchKey))
		{
			Flashlight.SetActive(!Flashlight.activeSelf);
		}
		
	}
}
