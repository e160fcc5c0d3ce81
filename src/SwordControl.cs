using UnityEngine;

public class SwordControl : MonoBehaviour {

	GlobalVars ptrGlobalVarsScript;
	GameObject GlobalVarsObj;
	GameObject objPlayer;
	PlayerControl ptrPlayerControlScript;
	GameObject staminaGui;
	
	public GameObject currentEnemy; // trigger enemy
	
	public bool thisIsEnemy = false; // for enemy sword
	
	float idlingTime;
	/// <summary>
	/// This is the cooldown in seconds between two slashes.
	/// </summary>
	float idleTimeReset = 0.8f;
	
	// Use this for initialization
	void Start () {
	
		staminaGui = GameObject.Find ("PlaneStamina"); 
		
		objPlayer = GameObject.FindWithTag("Player"); // find the player
		
		GlobalVarsObj = GameObject.Find("_GlobalVariables"); // get global variables holder
		ptrGlobalVarsScript = (GlobalVars)GlobalVarsObj.GetComponent(typeof(GlobalVars)); // get GlobalVars.cs script
		ptrPlayerControlScript = (PlayerControl)objPlayer.GetComponent(typeof(PlayerControl)); // get playercontrol script
	}
	
	// Update is called once per frame
	void Update () 
	{
		// we need these stuffs only for sword of player, not for sword of enemies
		// if this is for sword of player then execute following statement
		if(thisIsEnemy == false) 
		{
			// The else branch below belongs to this if, so the sword collider is off whenever the
			// sword is not in use or the player is pushing.
			if(ptrGlobalVarsScript.usingSword == true && ptrPlayerControlScript.pushing == false) 
			{
				// sword is enabled
				collider.enabled = true;


			if(idlingTime > 0.0f)
			{
				idlingTime -= Time.deltaTime;
			}
				
			// The countdown is clamped to exactly zero because the slash check below tests
			// idlingTime == 0.
			if(idlingTime < 0.0f)
			{
				idlingTime = 0.0f;
			}
				
			// A slash needs more than 10 stamina and no ladder or jump in progress.
			if(Input.GetMouseButton(0) && ptrPlayerControlScript.onLadder == false && ptrPlayerControlScript.jumping == false && ptrGlobalVarsScript.stamina > 10.0f && idlingTime == 0.0f) 
			{
				objPlayer.SendMessage("SlashAnimation");
				staminaGui.SendMessage("DecreaseStamina");
				idlingTime = idleTimeReset;

				if(ptrGlobalVarsScript.isMounted == true)
				{
					// When mounted, both SlashAnimation and HorseSlashAnimation are sent.
					objPlayer.SendMessage("HorseSlashAnimation");
					idlingTime = idleTimeReset;
				}
				
			} 
			 
		} 
		else 
		{
				// sword is disabled
				collider.enabled = false;
			}
		} // thisEnemy?... if statement end here
	}
	
	//this function is called for enemy sword or player sword
	void OnTriggerEnter (Collider trigg) 
	{
		// if this is the sword of player and enemy is also triggered
		if(thisIsEnemy == false && trigg.gameObject.tag == "enemy") 
		{
			currentEnemy = trigg.collider.gameObject; // get the current enemy
			// Damage is applied once per trigger entry, not every frame of contact.
			currentEnemy.SendMessage("ManageHealth", 25f); // decrease its health by 25
		}
	
		// if this is the sword of enemy ai and player also triggered
		if(thisIsEnemy == true && trigg.gameObject.tag == "Player") 
		{
			// The damage goes to the cached player object, not to the collider that was hit.
			objPlayer.SendMessage("ManageHealth", 10f); // decrase player health by 10
		}
	}
	
	// called when the player or enemy trigger goes from any other object, 
	// called in case when the player sword enters into the trigger of enemy and enemy sword enter the trigger of enemy
	void OnTriggerExit (Collider trigg) 
	{
		if(trigg.gameObject.tag == "enemy") 
		{
			// Any enemy leaving the trigger clears this, even if it is a different enemy.
			currentEnemy = null;
		}
	}
	
	void TurnColliderOff()
	{
		// this code run only on sword of enemy ai
		if(thisIsEnemy == true)
		{
			// This only works on enemy swords, because Update resets the player sword's collider
			// every frame.
			collider.enabled = false;
		}
	}
}
