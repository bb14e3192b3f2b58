/*
 * Spins a platform around a nearby pivot on a randomly chosen axis. It also saves and restores its
 * transform for time reversal. Rotation stops while time reverses or the game pauses.
 */
using UnityEngine;

public class RotatePlatform : MonoBehaviour
{
	public float rotateSpeed;
	
	private Vector3 position;
	private Vector3 rotation;
	
	void Start() 
	{
		// Position
		position = transform.position;
		// The pivot sits 3 units along x from the start, so the platform orbits rather than
		// spinning in place.
		position.x += 3f;
		
		// Rotation
		rotation = new Vector3(0, 0, 0);		
		// The integer Range excludes its maximum, giving 0 or 1, so x and z are equally likely.
		if(Random.Range(0, 2) == 1) 
		{
			rotation.x = 1;
		}
		else 
		{
			rotation.z = 1;
		}
	}
	
	void Update() 
	{
		// Pause
		if(GameData.Instance.isTimeReverse 
		   || GameData.Instance.isPaused 
		   || GameData.Instance.isDead) 
		{
			return;
		}
		
		// Rotate
		transform.RotateAround(position, rotation, Time.deltaTime * rotateSpeed); 	
	}
	
	public void saveTRObject() 
	{
		CurrentStatus currentStatus = new CurrentStatus();
		currentStatus.position = transform.position;
		currentStatus.rotation = transform.rotation;
		
		gameObject.SendMessage("PushTRObject", currentStatus, SendMessageOptions.DontRequireReceiver);
	}		
	
	public void loadTRObject(TRObject trObject) 
	{
		CurrentStatus currentStatus = (CurrentStatus)trObject;
		transform.position = currentStatus.position;
		transform.rotation = currentStatus.rotation;
	}
	
	public class CurrentStatus : TRObject 
	{
		public UnityEngine.Vector3 position;
		public UnityEngine.Quaternion rotation;	
	}
}
