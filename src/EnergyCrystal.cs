using UnityEngine;

public class EnergyCrystal : MonoBehaviour
{
	public int value;
	public float rotateSpeed;
	public GameObject crystalExplosion;
	
	void Update() 
	{
		// Pause
		if(GameData.Instance.isTimeReverse 
		   || GameData.Instance.isPaused 
		   || GameData.Instance.isDead) 
		{
			return;
		}
		
		transform.Rotate(0, -Time.deltaTime * rotateSpeed, 0);
	}

	// Trigger
	void OnTriggerEnter(Collider hit) 
	{
		// Only the player collects
		if(hit.tag != "Player") 
		{
			return;
		}
		
		// Add value to player crystal energy
		GameData.Instance.crystalEnergy += value;
				
		// Energy is clamped at 500 after adding, so a pickup near the cap only tops it up.
		if(GameData.Instance.crystalEnergy >= 500) 
		{
			GameData.Instance.crystalEnergy = 500;
		}
		
		// Count collected crystal
		GameData.Instance.crystalsCollected ++;			
		
		// Crystal Explosion
		Instantiate(crystalExplosion, gameObject.transform.position, Quaternion.identity);
		
		// Destroy Crystal
		Destroy(gameObject);
	}
}
