/*
 * Moves this object up and down between heights 0 and hight, carries one non-"gun" object standing
 * in its trigger by parenting it to the elevatorAttacher child, and releases it when any collider
 * leaves.
 */
using UnityEngine;

public class Elevator : MonoBehaviour {
	
	private GameObject passanger;
	private Transform attacher;
	
	public int hight = 10;
	
	void Start(){
		attacher = transform.Find("elevatorAttacher");
	}
	
	void Update(){
		// Mathf.PingPong swings the height back and forth between 0 and hight at one unit per
		// second, so with hight 10 a full up-and-down cycle takes 20 seconds.
		transform.position = new Vector3(transform.position.x, Mathf.PingPong(Time.time, hight), transform.position.z);
	}
	
	void OnTriggerStay(Collider other){
		if(other.gameObject.tag != "gun" && !passanger){
			passanger = other.gameObject;
			passanger.transform.parent = attacher.transform;
		}
	}
	
	
	void OnTriggerExit(Collider other){
		if(passanger){
			passanger.transform.parent = null;
			passanger = null;
		}
	}
}
