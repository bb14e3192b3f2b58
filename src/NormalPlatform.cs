/*
 * For time reversal, this saves and restores only whether a static platform is active. Restoring
 * applies the one saved flag to both its collider and its renderer.
 */
using UnityEngine;

public class NormalPlatform : MonoBehaviour
{			
	public void saveTRObject() 
	{
		CurrentStatus currentStatus = new CurrentStatus();
		currentStatus.enabled = gameObject.collider.enabled;		  
		
		gameObject.SendMessage("PushTRObject", currentStatus, SendMessageOptions.DontRequireReceiver);
	}		
	
	public void loadTRObject(TRObject trObject) 
	{
		CurrentStatus currentStatus = (CurrentStatus)trObject;
		gameObject.collider.enabled = currentStatus.enabled;
		gameObject.transform.renderer.enabled = currentStatus.enabled;
	}
	
	public class CurrentStatus : TRObject 
	{
		public bool enabled;
	}
}
