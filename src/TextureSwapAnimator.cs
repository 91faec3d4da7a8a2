/*
 * Cycles a material's main texture through frames, moving one frame on every frameSpeed+1 updates.
 */
using UnityEngine;

public class TextureSwapAnimator : MonoBehaviour {
    
	public Material ThisMaterial;
	 
	 public Texture2D[] frames;
	 public int framesStart;
	 public int frameNum;
	 public int frameAmount = 2;
	 public int frameSpeed = 8;
	 
	void Start () {
		ThisMaterial = renderer.material;
	}
    
	void Update () {
		
		if(framesStart == frameSpeed)
		{
			// frameNum runs from 0 to frameAmount inclusive, so frames needs frameAmount+1
			// entries; a value of 2 gives the order 1, 2, 0.
			if(frameNum < frameAmount)
			{
				frameNum += 1;
			}
			else
			{
				frameNum = 0;
			}
			ThisMaterial.mainTexture = frames[frameNum];
			
			framesStart = 0;
		}
		else
		{
			framesStart += 1;
		}
		
	}
}
