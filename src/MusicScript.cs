using UnityEngine;

/// <summary>
/// The level's music. FadeOut lowers the volume one frame's step towards 0; while Fade is set it
/// does so every frame.
/// </summary>
public class MusicScript : MonoBehaviour {
	
	public bool Fade;
	public float FadeSpeed = 0.5f;
	
	public void FadeOut () 
	{
		audio.volume -= Time.deltaTime * FadeSpeed;
	}
	
	// Update is called once per frame
	void Update () {
		
		if(Fade == true)
		{
			FadeOut();
		}
		
	}
}
