using UnityEngine;

/// <summary>
/// While ControlActivate is set, Mouse X turns the view left and right and Mouse Y up and down,
/// in degrees a second, within MinimumY and MaximumY.
/// </summary>
public class MouseLook : MonoBehaviour {
	
	public bool ControlActivate;
	
	public float SensitivityX = 90;
	public float SensitivityY = 90;
	
	public float MinimumY = -60;
	public float MaximumY = 60;
	
	public float RotationX;
	public float RotationY;
	
	// Update is called once per frame
	void Update () {
		
		if(ControlActivate == true)
		{
			RotationX += Input.GetAxis("Mouse X") * SensitivityX * Time.deltaTime;
			RotationY = Mathf.Clamp(RotationY + Input.GetAxis("Mouse Y") * SensitivityY * Time.deltaTime, MinimumY, MaximumY);
			
			transform.eulerAngles = new Vector3(-RotationY,RotationX,0);
		}
		
	}
}
