using UnityEngine;

/// <summary>
/// The F key turns the flashlight on and off.
/// </summary>
public class FlashlightScript : MonoBehaviour {
	
	public GameObject Flashlight;
	
	// Update is called once per frame
	void Update () {
		
		if(Input.GetKeyDown(KeyCode.F))
		{
			Flashlight.SetActive(!Flashlight.activeSelf);
		}
		
	}
}
