using UnityEngine;

/// <summary>
/// A house of the level with fenced yards. LeftSide tells which way its fences run along z.
/// </summary>
public class HouseMask : MonoBehaviour {
	
	public bool LeftSide;
	public Transform LeftFence;
	public Transform RightFence;
	
	// The player entering tells it which house it is in.
	void OnTriggerEnter (Collider other) {
		TrashmanScript Player = other.gameObject.GetComponent<TrashmanScript>();
		if(Player)
		{
			Player.HouseNumber = System.Array.IndexOf(Player.HouseObjects, this);
		}
	}
}
