using UnityEngine;

/// <summary>
/// The player's state flags, health and the animations that other scripts ask of the player.
/// The movement code that sets the flags is not part of these scripts.
/// </summary>
public class PlayerControl : MonoBehaviour {

	// read by FaceExpressions and SwordControl
	public bool jumping;
	public bool crouching;
	public bool pushing;
	public bool carring;
	public bool fighting;
	public bool onLadder;

	public float health = 100;

	// sent by SwordControl on each slash
	void SlashAnimation () {
		animation.Play("slash");
	}

	void HorseSlashAnimation () {
		animation.Play("horseSlash");
	}

	// sent by PortalGun when a portal is placed
	void ShotAnimation () {
		animation.Play("shot");
	}

	// sent by an enemy's sword; at 0 or below the player lies down as a ragdoll
	public void ManageHealth (float dmg) {
		health -= dmg;
		if (health <= 0) {
			GetComponent<RagDallControl>().PlayerDie();
		}
	}
}
