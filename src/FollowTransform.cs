/*
 * Each frame, copies the target's world position onto this object, and also its forward direction
 * when faceForward is set.
 */
using System;
using UnityEngine;

[Serializable]
public class FollowTransform : MonoBehaviour
{
    
	public Transform targetTransform = null;
	public bool faceForward = false;
	
	private Transform thisTransform = null;
	
    public virtual void Start ()
    {
    	// Cached once here, so Update depends on Start having run first.
    	thisTransform = transform;
    }
    
   public virtual void Update ()
    {
	thisTransform.position = targetTransform.position;
	if(faceForward) thisTransform.forward = targetTransform.forward;
    }
    
    
}
