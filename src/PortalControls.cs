/*
 * Teleports anything entering this portal's trigger to its partner portal, found by name:
 * "portalIn" sends to "portalOut" and the reverse. Objects tagged "ride" or "gun", and kinematic
 * rigidbodies, are left alone. Moved objects take the partner's position and rotation, then step
 * forward a little. Non-kinematic rigidbodies have their velocity zeroed and get a small push.
 */
using UnityEngine;

public class PortalControls : MonoBehaviour {

	private GameObject ObjectToTeleport;
	private GameObject PortalIn;
	private GameObject PortalOut;
	
	// Use this for initialization
	void Start () {
		iTween.ScaleTo(gameObject,iTween.Hash("x",1.4f,"y",1.4f,"z",1.5f,"time",3,"delay",0));
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerEnter (Collider collision){
		
		ObjectToTeleport = collision.gameObject;
		
		if(ObjectToTeleport.tag == "ride")
			return;
		
		
		if(ObjectToTeleport.tag != "gun")
		{
			if(ObjectToTeleport.rigidbody == null)
			{
				ProcessNonRigidBody();
			}
			else if(!(ObjectToTeleport.rigidbody.isKinematic))
			{
				// The incoming speed is discarded, so every object leaves with the same fixed push
				// rather than its entry velocity.
				ObjectToTeleport.rigidbody.velocity = new Vector3(0.0f,0.0f,0.0f);
				ProcessRigidBody();
			}
			else
			{
				return;
			}
		}
	}
	
	void ProcessRigidBody()
	{
		// The portal's own name picks the destination. A portal named neither "portalIn" nor
		// "portalOut" moves nothing.
		if(gameObject.name == "portalIn")
		{
			PortalOut = GameObject.Find("portalOut");
			
			if(PortalOut == null)
				return;
			
			ObjectToTeleport.transform.rotation = PortalOut.transform.rotation;
			ObjectToTeleport.transform.position = PortalOut.transform.position;
			// Translate works in local space by default, so after copying the rotation this moves
			// the object 2 units along the partner's forward.
			ObjectToTeleport.transform.Translate(Vector3.forward * 2);
			
			ObjectToTeleport.rigidbody.AddForce(PortalOut.transform.forward * 4);
		}
		
		if(gameObject.name == "portalOut")
		{
			PortalIn = GameObject.Find("portalIn");
			
			if(PortalIn == null)
				return;
			
			ObjectToTeleport.transform.rotation = PortalIn.transform.rotation;
			ObjectToTeleport.transform.position = PortalIn.transform.position;
			ObjectToTeleport.transform.Translate(Vector3.forward * 2);
			
			ObjectToTeleport.rigidbody.AddForce(PortalIn.transform.forward * 4);
		}
	}
	
	void ProcessNonRigidBody()
	{
		if(gameObject.name == "portalIn")
		{
			PortalOut = GameObject.Find("portalOut");
			
			if(PortalOut == null)
				return;
			
			ObjectToTeleport.transform.rotation = PortalOut.transform.rotation;
			ObjectToTeleport.transform.position = PortalOut.transform.position;
			ObjectToTeleport.transform.Translate(Vector3.forward * 1);
		}
		
		if(gameObject.name == "portalOut")
		{
			PortalIn = GameObject.Find("portalIn");
			
			if(PortalIn == null)
				return;
			
			ObjectToTeleport.transform.rotation = PortalIn.transform.rotation;
			ObjectToTeleport.transform.position = PortalIn.transform.position;
			ObjectToTeleport.transform.Translate(Vector3.forward * 1);
		}
	}
}
