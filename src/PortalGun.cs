using UnityEngine;

/// <summary>
/// Cycle: first click places the entry, second the exit, and a later click removes both.
/// </summary>
public class PortalGun : MonoBehaviour {

	public RaycastHit hit;		// Object that our ray collides against
	public Ray ray;
	
	public GameObject portalIn;
	public GameObject portalOut;
	public Light portalGunFlare;
	public ParticleEmitter portalGunParticle;
	
	public Texture emptyPortalTex;
	public Texture activePortalTex;
	
	
	bool portalInCreated = false;
	bool portalOutCreated = false;
	bool portalsCanBeDestroyed;
	
	
	LineRenderer lr;
	Vector3 rayStart;
	
	GameObject GunTip;
	GameObject objPlayer;
	Vector3 blockPosition;
	
	Color startColor;
	Color endColor;
	
	// This is gameobject that GlobalVars script is attached to (in this case, _GlobalVariables)
	private GameObject GlobalVarsObj;
	// This is a pointer to the GlobalVars script that is attached to _GlobalVariables
	private GlobalVars ptrGlobalVarsScript;
	
	// Use this for initialization
	void Start ()
	{
		objPlayer = GameObject.FindWithTag("Player");
		GunTip = GameObject.Find("portalGun");
		
		rayStart = GunTip.transform.position;
		
		lr = gameObject.GetComponent<LineRenderer>();
		
		// Get access to global variables and functions in GlobalVars.cs
		GlobalVarsObj = GameObject.Find("_GlobalVariables");
		ptrGlobalVarsScript = (GlobalVars)GlobalVarsObj.GetComponent(typeof(GlobalVars));
		
		lr.SetPosition(0,rayStart);
		lr.SetPosition(1,rayStart);
	}

	// Update is called once per frame
	void Update ()
	{
		if(ptrGlobalVarsScript.usingPortalGun)
		{
			portalGunParticle.emit = true;
			portalGunFlare.enabled = true;
			ProcessRay();
		}
		else
		{
			portalGunParticle.emit = false;
			portalGunFlare.enabled = false;
		}
	}
	
	void ProcessRay()
	{
		rayStart = GunTip.transform.position;
		
		ray = new Ray(rayStart, transform.forward);
		
		// With no hit within 20 units, both tracer points collapse to the muzzle, which hides the
		// line.
		if(Physics.Raycast(ray, out hit, 20) == false)
		{
			ptrGlobalVarsScript.canUsePortalGun = false;
			lr.SetPosition(0, rayStart);
			lr.SetPosition(1, rayStart);
		}
	
		// Only surfaces within 20 units can be aimed at.
		else
		{
			if(portalInCreated == false)
			{
				startColor = Color.blue;
				endColor = Color.blue;
			}
			// Blue while the entry is next, red while the exit is next. The later check turns it
			// back to blue once both exist.
			if(portalInCreated == true)
			{
				startColor = Color.red;
				endColor = Color.red;
			}
			
			if((portalInCreated == true) && (portalOutCreated == true))
			{
				startColor = Color.blue;
				endColor = Color.blue;
			}
			
			// Flicker effect
			
			startColor.a = Random.Range(0.0f, 1.0f);
			// A random alpha is chosen each frame, which makes the tracer flicker.
			endColor.a = Random.Range(0.0f, 1.0f);
			lr.SetColors(startColor, endColor);
			
			
			// Clicked object can be a portal
			if(hit.transform.gameObject.tag == "Finish")
			{
				// Used to display tracer when conditions are met (specifically when we can actually shot the gun)
				ptrGlobalVarsScript.canUsePortalGun = true;
				
				DrawTracer();
			

				if (Input.GetMouseButtonDown(0))
				{
			
					blockPosition = hit.point;
					
					// The portal sits 0.6 above the hit point.
					blockPosition = new Vector3(blockPosition.x, blockPosition.y + 0.6f, blockPosition.z);
					
					if((portalInCreated == false) && (portalOutCreated == false))
					{
						// Moved 1/20 along the normal, e.g. 0.05 units off the surface, and turned
						// to face away from it.
						GameObject fireHole = (GameObject)Instantiate(portalIn, blockPosition + (hit.normal/20), Quaternion.LookRotation(hit.normal));
						
						// PortalControls and the removal step find portals only by these names.
						fireHole.name = "portalIn";
						
						fireHole.renderer.material.mainTexture = emptyPortalTex;
						
						portalInCreated = true;
						
						objPlayer.SendMessage("ShotAnimation");
			        	
					}
					
					else if((portalInCreated == true) && (portalOutCreated == false))
					{
						GameObject fireHole = (GameObject)Instantiate(portalOut, blockPosition + (hit.normal/20), Quaternion.LookRotation(hit.normal));
						
						fireHole.name = "portalOut";
						
						// This local hides the prefab field of the same name and refers to the
						// spawned instance.
						GameObject portalIn = GameObject.Find("portalIn");
						
						// Needs to be placed on the portalIn that was spawned
						portalIn.renderer.material.mainTexture = activePortalTex;
			        	
						portalOutCreated = true;
						
						objPlayer.SendMessage("ShotAnimation");
					}
					
				}
				
				// Set only on release, so the press that places the exit cannot also remove both
				// portals in the same frame.
				if(Input.GetMouseButtonUp(0) && (portalInCreated) && (portalOutCreated))
				{
					portalsCanBeDestroyed = true;
				}
				
				// Runs after the placement block, so the next press after release destroys both
				// portals and resets the cycle.
				if((Input.GetMouseButtonDown(0))&&(portalsCanBeDestroyed))
				{
					GameObject portalInRemove = GameObject.Find("portalIn");
					GameObject portalOutRemove = GameObject.Find("portalOut");
					
					Destroy(portalInRemove);
					Destroy(portalOutRemove);
					
					portalInCreated = false;
					portalOutCreated = false;
					
					portalsCanBeDestroyed = false;
				}
				
			}
			else
			{
				ptrGlobalVarsScript.canUsePortalGun = false;
				lr.SetPosition(0, rayStart);
				lr.SetPosition(1, rayStart);
			}
		}
	}
	

	void DrawTracer()
	{
		lr.SetPosition(0,rayStart);
		lr.SetPosition(1,hit.point);
	}
}
