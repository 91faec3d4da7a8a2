using UnityEngine;

public class SpinControl : MonoBehaviour {
	
	public Transform ThisTransform;
	public Transform HolderTransform;
	
	public Vector3 ScaleHold;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
		ThisTransform.eulerAngles = new Vector3(-90,0,0);
		
		// Divides out the holder's world scale so the world size stays ScaleHold: holder scale 2
		// gives local 0.5.
		ThisTransform.localScale = new Vector3(ScaleHold.x/HolderTransform.lossyScale.x,ScaleHold.y/HolderTransform.lossyScale.y,ScaleHold.z/HolderTransform.lossyScale.z);
		
		
	}
}
