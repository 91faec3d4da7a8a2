using UnityEngine;

/// <summary>
/// Walks the player by the Horizontal and Vertical axes along its facing while ControlActivate is
/// set. Gravity acts always.
/// </summary>
public class FPSInputController : MonoBehaviour {
	
	public bool ControlActivate;
	public float WalkSpeed = 6;
	
	// Update is called once per frame
	void Update () {
		
		Vector3 MoveDirection = Vector3.zero;
		
		if(ControlActivate == true)
		{
			MoveDirection = Quaternion.Euler(0,transform.eulerAngles.y,0) * new Vector3(Input.GetAxis("Horizontal"),0,Input.GetAxis("Vertical")) * WalkSpeed;
		}
		
		GetComponent<CharacterController>().SimpleMove(MoveDirection);
		
	}
}
