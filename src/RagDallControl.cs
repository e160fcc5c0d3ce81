using UnityEngine;
using System.Collections;

/// <summary>
/// Switches the character between the animated CharacterController and physics-driven ragdoll
/// bones.
/// </summary>
public class RagDallControl : MonoBehaviour {

	Transform ragSpine; // ragdoll mesh spine bone
	Transform myTransform; // this character transform
	GameObject objPlayer; // Player object
	public Component[] rigidBodies; // all rigidbodies in the ragdoll character
	public Collider[] ragDallColliders; // all colliders of the ragdoll
	CharacterController charContrl;
	GameObject GlobalVarsObj;
	GlobalVars ptrGlobalVarsScript;

	// Use this for initialization
	void Start () {
	
		charContrl = GetComponent<CharacterController>(); // get character controller
		
		ragSpine = GameObject.FindWithTag("torso").transform; // ragdoll mesh spine bone
		objPlayer = GameObject.FindWithTag("Player"); // find player
		// This is the transform of the object tagged "Player", not necessarily this object's own
		// transform.
		myTransform = objPlayer.transform; // get player transform
		
		GlobalVarsObj = GameObject.Find("_GlobalVariables"); // get global variable holder
		ptrGlobalVarsScript = (GlobalVars)GlobalVarsObj.GetComponent(typeof(GlobalVars)); // get its script

		// This also picks up a Rigidbody on this object itself, not only on its children.
		rigidBodies = GetComponentsInChildren<Rigidbody>(); // get all ragdol rigidbodies (its childrens)
		
		// disable all ragdoll rigidbodies now
		foreach (Rigidbody rb in rigidBodies) {
				
			rb.isKinematic = true;
		}
		
		// disable all ragdoll colliders now
		foreach (Collider col in ragDallColliders) {
			
			col.enabled = false;
		}
		
		
	}
	
	
    IEnumerator Stun() // triggered when enemy character is stunned
	{
		
		GetComponent<Animation>().enabled = false; // disable animation
		
		// enable the collider
		foreach (Collider col in ragDallColliders) {
			
			col.enabled = true;
		}
		
		// The controller is turned off so it does not hold the body while the ragdoll falls.
		charContrl.enabled = false; // disable charecter controller
		
		// enable ragdoll rigidbodies
		foreach (Rigidbody rb in rigidBodies) {
			
			rb.isKinematic = false;
		}
		
		// This is a single push along the negative spine up axis.
		ragSpine.rigidbody.AddForce(ragSpine.up * -100); // move the character by pushing it upside down on its back
		
		ptrGlobalVarsScript.islying = true; // is lying true now
		
		// islying stays true for 4 seconds in all: the 3-second fall plus the 1 second after the
		// stand-up begins.
		yield return new WaitForSeconds(3); // wait for 3 sec
		
		GetComponent<Animation>().enabled = true; // enable animation
		animation.Play("standUp"); // play stand up animation
		
		// disable all colliders of ragdoll
		foreach (Collider col in ragDallColliders) {
			
			col.enabled = false;
		}
		
		charContrl.enabled = true; // enable character controller
		
		// disable all ragdoll rigidbodies
		foreach (Rigidbody rb in rigidBodies) {
			
			// The bones go back to kinematic so the animation drives them again.
			rb.isKinematic = true;
		}
		
		// The root moves to where the spine landed, so the stand-up plays at the fall spot.
		transform.position = ragSpine.position; // again set the origional ragdoll position
		
		// if the character is lying on its face, then set the rotation in this way y+90 (very important)
		myTransform.eulerAngles = new Vector3(transform.eulerAngles.x, ragSpine.eulerAngles.y + 90, transform.eulerAngles.z);
		transform.eulerAngles = myTransform.eulerAngles;
		
		yield return new WaitForSeconds(1); // wait for 1 sec
		
		ptrGlobalVarsScript.islying = false; // islying is false now
	}
	
	/// <summary>
	/// This is the first half of Stun with no recovery, so islying is never reset here.
	/// </summary>
	public void PlayerDie() // triggered when player is dead and lying on a ground
	{
		
		GetComponent<Animation>().enabled = false;
		
		foreach (Collider col in ragDallColliders) {
			
			col.enabled = true;
		}
		
		charContrl.enabled = false;
		
		foreach (Rigidbody rb in rigidBodies) {
			
			rb.isKinematic = false;
		}
		
		ragSpine.rigidbody.AddForce(ragSpine.up * -100);
		
		ptrGlobalVarsScript.islying = true;
	}

}
