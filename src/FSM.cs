/*
 * Enemy AI that runs a per-frame state machine (Idle, Patrol, Search, Attack, Flee) to steer a
 * CharacterController toward a target, and turns the body into a physics ragdoll on death. A
 * coroutine calls one state handler per frame, and each handler sets target and speed and calls
 * Moving. Update then picks the walk, run or idle animation from speed. Idle and Flee share
 * idlingTime and the idling flag, and idling also stops Moving. ManageHealth lowers health, which
 * Update turns into Die, and Die clears alive so the coroutine ends.
 */
using UnityEngine;
using System.Collections;

public class FSM : MonoBehaviour {

    enum State {
        Idle,
        Search,
        Patrol,
        Attack,
        Flee
    }

    private State   state;
    private bool    alive = true; 

    private float   speed = 6.0f;
    public  float   gravity = 10.0f;

    /// <summary>
    /// Starts at 1, so the first Search returns to Patrol after five new search points; later
    /// searches start from 0 and need six.
    /// </summary>
    private float   timer = 1.0f;     
    private float   timeCheck;

    private float   idlingTime = 3;    
    private float   idleTimeReset = 3;

    private float   attackTime = 1.0f;       
    private float   attackTimeReset = 1.0f;

    public  float   health;         
    private bool    idling;
    /// <summary>
    /// Set once the enemy has fled or found no cover, so Attack sends it to Flee only once.
    /// </summary>
    private bool    fleeing;

    private GameObject  Player;
    private Transform   sword;

    public  AudioClip[]     hitSound;
    public  Collider[]      ragDallColliders;
    private CharacterController  charContrl;   
    public  Component[]     rigidBodies;

    private Collider        ragDollTrigger;

    public  Transform       idlePoint;

    public  Transform[]     waypoint;   
    private int             currentWaypoint;

    private Vector3 target;
    private Vector3 moveDirection = Vector3.zero;
    private Vector3 lookDirection = Vector3.zero;    

    private GameObject      closestHidePoint;
    private GameObject[]    hidePoints;

    private Vector3         distanceToTarget;

    void Start () {
        timeCheck = Time.time;  
        charContrl = GetComponent<CharacterController>();  
        Player = GameObject.Find("dude");  
        sword = transform.Find("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Neck/Bip01 L Clavicle/Bip01 L UpperArm/Bip01 L Forearm/Bip01 L Hand/swordWooden");
        ragDollTrigger = transform.Find("Bip01/Bip01 Pelvis/Bip01 Spine").collider;          
        health = 100; 
        rigidBodies = GetComponentsInChildren<Rigidbody>();        

        // The state is set before the coroutine starts, so its first frame runs Idle.
        state = State.Idle;
        StartCoroutine("FSMach");

        // Loop that sets all ragdoll parts to kinematic state
        // so they follow animation as long as alive = true;          
        foreach (Rigidbody rigidbody in rigidBodies) {            
             rigidbody.isKinematic = true;            
        }

        // Loop that sets all ragdoll parts colliders off
        foreach (Collider col in ragDallColliders) {            
             col.enabled = false; 
        }        

        // sets the collider on top of the enemy to off
        ragDollTrigger.enabled = false;                

        // Setting attack and hit animations to not loop and putting the attack on a higher layer
        animation["slash"].wrapMode = WrapMode.Once;
        animation["hitted"].wrapMode = WrapMode.Once;
        // Putting slash on layer 1 lets it play over the layer-0 walk, run and idle crossfades
        // that Update issues every frame.
        animation["slash"].layer = 1;
        animation["hitted"].layer = 0;
        animation["hitted"].blendMode = AnimationBlendMode.Blend;       
    }

    IEnumerator FSMach () {
        // Runs one state handler per frame until Die sets alive to false.
        while (alive) {
            switch (state) {
            case State.Patrol:
                Patrol();
                break;

            case State.Attack:
                Attack();
                break;

            case State.Search:
                Search();
                break;

            case State.Flee:
                Flee();
                break;

            case State.Idle:
                Idle();
                break;
            }
            yield return null;
        }
    }
    
    void Search () {
        speed = 2;
        Moving();         

        if ((Player.transform.position - transform.position).magnitude < 10) {
            state = State.Attack;          
        }
        // Every 5 seconds the search point jumps to a random spot within 15 units of the player
        // horizontally. The current target height is kept.
        if (Time.time - timeCheck > 5) {
            Vector3 search = Player.transform.position + (Random.insideUnitSphere * 15);
            target = new Vector3(search.x, target.y, search.z);            
            timeCheck = Time.time;
            timer++;
        }
        if (timer > 5) { 
            state = State.Patrol;
            timer = 0;           
        }
    }

    void Attack () {        
        target = Player.transform.position;        
        Moving();

        // While the enemy is within 2 units or the hit animation plays, it stands still and counts
        // attackTime down. The value is clamped to exactly 0 so the equality test fires, which
        // gives one slash per attackTimeReset (1 s).
        if ((Player.transform.position - transform.position).magnitude < 2 || animation.IsPlaying("hitted")) {
            speed = 0;        
            if (attackTime > 0) {
                attackTime -= Time.deltaTime;
            }
            if (attackTime < 0) {
                attackTime = 0;
            }
            if (attackTime == 0) {
                attackTime = attackTimeReset;
                animation.CrossFade("slash");                
            }            
        } else {
            speed = 3;
        }

        if ((Player.transform.position - transform.position).magnitude > 15) {
            state = State.Search; 
        }
        // The fleeing flag stops Attack from switching back to Flee after one flee attempt.
        if (health <= 25 && !fleeing) {
            state = State.Flee;
        }
    }

    void Patrol () {
        speed = 1;
        if (currentWaypoint < waypoint.Length) {            
            target = waypoint[currentWaypoint].position;         
            Moving();
            distanceToTarget = Player.transform.position - transform.position;
            moveDirection = target - transform.position;
            // Reaching a waypoint takes priority over spotting the player in that frame. Once the
            // index passes the last waypoint, the next frame resets it to 0 so the route loops.
            if (moveDirection.magnitude < 1) {
                currentWaypoint++;
            } else if (distanceToTarget.magnitude < 10) {
                state = State.Attack;
            }
        } else {
            currentWaypoint = 0;
        }
    }

    void Flee () {        
        // Cover is searched again every frame, so the enemy heads for whichever hideout is nearest
        // at that moment.
        FindClosestCover();
        if (hidePoints == null || closestHidePoint == null) {
            state = State.Attack;
            fleeing = true;
        } else {
            target = closestHidePoint.transform.position;
            speed = 3;
            Moving();

            distanceToTarget = target - transform.position;
            // On arrival the enemy stops, sets idling so Moving no longer drives it, and turns to
            // face the player.
            if (distanceToTarget.magnitude < 0.1f) {
                idling = true;
                speed = 0;
                fleeing = true;
                Quaternion lookAtRotation = Quaternion.LookRotation(Player.transform.position - transform.position) ;
                transform.rotation = Quaternion.Slerp (transform.rotation, lookAtRotation, Time.deltaTime * 5);
            }

            if (idling) {
                if (idlingTime > 0) {
                    idlingTime -= Time.deltaTime;
                }
                // While hiding, only a player within 2 units triggers an attack. Otherwise, after
                // idlingTime (3 s) runs out, the enemy returns to Patrol with the timer reset.
                if ((Player.transform.position - transform.position).magnitude < 2) {
                    speed = 2;
                    idling = false;
                    state = State.Attack;
                }
                if (idlingTime < 0) {
                    idlingTime = 0;
                }
                if (idlingTime == 0) {
                    idling = false;
                    state = State.Patrol;
                    idlingTime = idleTimeReset;
                    speed = 2;
                }
            }
        }
    }
        
    void Idle () {        
        speed = 2;
        // Moving runs before target is reassigned, so in this frame it steers toward the target
        // left from the previous frame.
        Moving();    
        target = idlePoint.position;

        distanceToTarget = target - transform.position;
        if (distanceToTarget.magnitude < 0.1f) {
            idling = true;
            speed = 0;
        }
        if (idling) {            
            if (idlingTime > 0) {
                idlingTime -= Time.deltaTime;
            }
            if ((Player.transform.position - transform.position).magnitude < 10) { 
                speed = 2;
                idling = false;
                state = State.Attack;
            }
            if (idlingTime < 0) {
                idlingTime = 0;
            }
            if (idlingTime == 0) {
                idling = false;
                state = State.Patrol;
                idlingTime = idleTimeReset;
                speed = 2;
            }
        }
        // This check also runs before the enemy reaches idlePoint, so a player within 10 units
        // interrupts the walk there.
        if ((Player.transform.position - transform.position).magnitude < 10) {
            state = State.Attack;
        }
    }

    void Moving(){                 
        if (!idling) {
            moveDirection = transform.TransformDirection(Vector3.forward);            
            // The downward pull is rebuilt each frame and then scaled by speed. For example, at
            // speed 2 with gravity 10 and deltaTime 0.02, the enemy drops 0.08 units per frame; at
            // speed 0 it gets no gravity.
            moveDirection.y -= gravity * Time.deltaTime * 10;        
            charContrl.Move((moveDirection * speed) * Time.deltaTime);             
            lookDirection = (target) - transform.position;            
            // The look direction is flattened so the enemy only turns around the vertical axis.
            lookDirection.y = 0;
            Quaternion lookAtRotation = Quaternion.LookRotation(lookDirection);
            transform.rotation = Quaternion.Slerp (transform.rotation, lookAtRotation, Time.deltaTime * 3);
        } 
    }

    // kill on box hit
    void OnControllerColliderHit(ControllerColliderHit hit) {
        if (hit.gameObject.tag == "pickBox") {
            // Only a box moving faster than 3 units per second kills the enemy.
            if (hit.rigidbody.velocity.magnitude > 3) {
                Die(); 
            }
        }
    }

    void Update () {
        // seting up animation behavior
        if (GetComponent<Animation>().enabled) {
            // Patrol's speed of 1 matches none of these checks, so the animation already playing
            // continues.
            if (speed == 2) {
                animation.CrossFade("walk");   
            }
            if (speed == 3) {
                animation.CrossFade("run");
            }
            if (speed == 0) {
                animation.CrossFade("idle");
            }
        } else {
            // After Die disables the Animation component, Update returns early, so Die is called
            // only once from here.
            return;
        }

        if (health <= 0) {
            Die();
        }
    }    

    // Receives damage value and subtracts it from 
    // enemy health value, plays a hit animation and sound and pushes the enemy back
    public void ManageHealth (float dmg) {
        // Hits are ignored after death. The random index is always valid because the upper bound
        // of Random.Range is exclusive for ints.
        if (alive) {
            health -= dmg;
            animation.Play("hitted");
            audio.clip = hitSound[Random.Range(0, hitSound.Length)];
            audio.Play();
            // Each hit pushes the enemy one unit backwards through the CharacterController, so the
            // push still respects collisions.
            charContrl.Move(transform.forward * -1);
        }
    }
    
    // Function that deactivate of enemy gameObjects
    // and actives ragdoll components
    public void Die () {
        // Hands control from animation and the CharacterController to physics. The rigidbodies
        // stop being kinematic and the ragdoll colliders are enabled, so the body falls freely.
        GetComponent<Animation>().enabled = false;        
        foreach (Collider col in ragDallColliders) {
            col.enabled = true;
        }
        charContrl.enabled = false;
        foreach (Rigidbody rigidbody in rigidBodies) {
            rigidbody.isKinematic = false;
        }   
        // The root and every child move to layer 12.
        gameObject.layer = 12;
        Transform[] children = GetComponentsInChildren<Transform>();
        foreach (Transform child in children) {
            child.gameObject.layer = 12;
        }
        // Clearing alive ends the FSMach loop on its next check.
        alive = false;
        ragDollTrigger.enabled = true; 
        sword.SendMessage("TurnColliderOff");
    }

    // Function that searches an array of hidepoints 
    // created during level construction
    // and find which of them is the closest one to the 
    // enemy and sets it as closestHidePoint    
    public void FindClosestCover() {
        hidePoints = GameObject.FindGameObjectsWithTag("hideout");        
        // A linear scan for the nearest hideout keeps the first one found when distances tie. If
        // no hideouts exist, closestHidePoint keeps its earlier value, which is null if none was
        // ever found.
        float closestMagnitude = float.MaxValue;
        for (int i = 0; i < hidePoints.Length; i++) {
            float curentDistance = (hidePoints[i].transform.position - transform.position).magnitude;
            if (curentDistance < closestMagnitude) {
                closestMagnitude = curentDistance;
                closestHidePoint = hidePoints[i];             
            }
        }
    }
}
