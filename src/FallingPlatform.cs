/*
 * Drops a platform once the player touches its trigger, and lets time reversal snapshot and
 * restore it. Falling halts while time reverses, the game pauses or the player is dead. Once the
 * platform sinks below the level's lower bound, its collider switches off.
 */
using UnityEngine;

public class FallingPlatform : MonoBehaviour
{	
	public float fallSpeed;
	
	// Level End
	private float levelEnd;
	
	private bool isFalling;
	
	void Start() 
	{
		// Set default values
		isFalling = false;
		
		// Get Level attributes
		levelEnd = GameObject.Find("LevelAttributes").GetComponentInChildren<LevelAttributes>().bounds.y;
	}
	
	void Update() 
	{
		// Paused
		if(GameData.Instance.isTimeReverse 
		   || GameData.Instance.isPaused 
		   || GameData.Instance.isDead) 
		{
			return;
		}
		
		// Falling
		if(isFalling) 
		{
			gameObject.transform.Translate(Vector3.down * fallSpeed * Time.deltaTime);
			
			// Diable Collider
			if(transform.position.y < levelEnd) 
			{
				gameObject.collider.enabled = false;
			}			
		}				
	}
	
	// Enter trigger
	void OnTriggerEnter(Collider hit) 
	{ 
		if(hit.tag == "Player") 
		{
			isFalling = true;
		}
	} 
	
	public void saveTRObject() 
	{
		CurrentStatus currentStatus = new CurrentStatus();
		currentStatus.enabled = gameObject.collider.enabled;		  
		currentStatus.isFalling = isFalling;
		currentStatus.position = transform.position;
		
		// The snapshot goes to a PushTRObject receiver on this object; with no receiver present,
		// nothing happens.
		gameObject.SendMessage("PushTRObject", currentStatus, SendMessageOptions.DontRequireReceiver);
	}		
	
	public void loadTRObject(TRObject trObject) 
	{
		CurrentStatus currentStatus = (CurrentStatus)trObject;
		gameObject.collider.enabled = currentStatus.enabled;
		isFalling = currentStatus.isFalling;
		gameObject.transform.position = currentStatus.position;
	}
	
	public class CurrentStatus : TRObject 
	{
		public bool enabled;
		public bool isFalling;
		public UnityEngine.Vector3 position;
	}
}
