/*
 * Stores public score, stamina, mode flags and blockId as fields that other code can read and set;
 * Start and Update do nothing.
 */
using UnityEngine;

public class GlobalVars : MonoBehaviour {
    public float    score;
    public float    stamina;

    public bool     isMounted;
    public bool     isRiding;
    public bool     isHooked;
    public bool     islying;
    public bool     horseInAir;
    public bool     canUseHook;
    public bool     canUsePortalGun;
    public bool     usingPortalGun;
    public bool     usingSword;
    public bool     usingBuild;
    public bool     usingHook;

    public int      blockId;    
	
	void Start () {
	
	}

	void Update () {
	
	}
}
