/*
 * Drives the player's sword, damage, stun, face, stamina, the elevator, screen scaling and ad
 * setup through a fresh GameScene per test. The tests set flags directly on the player's control
 * and on the global variables, hold the mouse button through Engine, and then play frames. Hits
 * and trigger contacts are sent with SendMessage.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class PlayerTests {
	GameScene s = new GameScene();

	[Fact]
	public void HeldClickSlashesAtMostEveryPointEightSecondsAndTheSwordHurtsTheEnemy () {
		s.Play(0.02f);
		// Before any click the sword's collider is off, so it hurts nothing.
		Assert.False(s.playerSword.collider.enabled);
		s.globalVars.usingSword = true;
		Engine.SetMouseButton(0, true);
		s.Play(0.02f);
		Assert.True(s.playerSword.collider.enabled);
		Assert.True(s.playerControl.animation.IsPlaying("slash"));
		// One slash costs 10 of the 100 stamina.
		Assert.Equal(90, s.globalVars.stamina);
		s.Play(0.7f);
		// 0.72 seconds after the first slash no second slash has come; by 0.84 seconds one has,
		// matching one slash per 0.8 seconds while the button is held.
		Assert.Equal(90, s.globalVars.stamina);
		s.Play(0.12f);
		Assert.Equal(80, s.globalVars.stamina);
		s.playerSword.SendMessage("OnTriggerEnter", s.enemy.collider);
		Assert.Equal(75, s.fsm.health);
		s.playerSword.SendMessage("OnTriggerEnter", s.player.collider);
		// The player's own sword touching the player leaves its health at 100.
		Assert.Equal(100, s.playerControl.health);
	}

	[Fact]
	public void NoSlashWhilePushingOnALadderJumpingOrOutOfStaminaAndMountedAlsoSlashesTheHorse () {
		s.globalVars.usingSword = true;
		Engine.SetMouseButton(0, true);
		s.playerControl.pushing = true;
		s.Play(0.1f);
		Assert.False(s.playerSword.collider.enabled);
		s.playerControl.pushing = false;
		s.playerControl.onLadder = true;
		s.Play(0.1f);
		s.playerControl.onLadder = false;
		s.playerControl.jumping = true;
		s.Play(0.1f);
		s.playerControl.jumping = false;
		s.globalVars.stamina = 10;
		// With stamina at 10 no slash starts, and the stamina stays at 10.
		s.Play(0.1f);
		Assert.Equal(10, s.globalVars.stamina);
		Assert.False(s.playerControl.animation.IsPlaying("slash"));
		s.globalVars.stamina = 50;
		s.globalVars.isMounted = true;
		s.Play(0.02f);
		// Mounted, the player slashes with horseSlash at the same cost of 10, taking stamina from
		// 50 to 40.
		Assert.Equal(40, s.globalVars.stamina);
		Assert.True(s.playerControl.animation.IsPlaying("horseSlash"));
	}

	[Fact]
	public void EnemySwordHurtsThePlayerUntilItLiesDeadAndOnlyAnEnemySwordTurnsOff () {
		s.Play(0.02f);
		for (int hit = 0; hit < 9; hit++) {
			s.enemySword.SendMessage("OnTriggerEnter", s.player.collider);
		}
		// Nine hits take health from 100 to 10, so each enemy sword hit takes 10.
		Assert.Equal(10, s.playerControl.health);
		Assert.False(s.globalVars.islying);
		s.enemySword.SendMessage("OnTriggerEnter", s.player.collider);
		Assert.True(s.globalVars.islying);
		Assert.False(s.playerControl.animation.enabled);
		Assert.False(s.player.GetComponent<CharacterController>().enabled);
		Assert.False(s.playerSpine.rigidbody.isKinematic);
		Assert.True(s.playerSpine.collider.enabled);
		// A player felled by damage is still lying after 5 seconds, unlike the three-second stun
		// below.
		s.Play(5);
		Assert.True(s.globalVars.islying);
		s.playerSword.collider.enabled = true;
		s.playerSword.SendMessage("TurnColliderOff");
		// TurnColliderOff leaves the player's sword on and turns off only the enemy's.
		Assert.True(s.playerSword.collider.enabled);
		s.enemySword.SendMessage("TurnColliderOff");
		Assert.False(s.enemySword.collider.enabled);
	}

	[Fact]
	public void StunnedPlayerLiesThreeSecondsThenStandsUpWhereItsSpineFell () {
		s.Play(0.02f);
		s.player.SendMessage("Stun");
		Assert.True(s.globalVars.islying);
		Assert.False(s.playerControl.animation.enabled);
		// The stun starts with the spine's body moving downward.
		Assert.True(s.playerSpine.rigidbody.velocity.y < 0);
		Vector3 fallen = new Vector3(3, 0.2f, 7);
		// Moving the spine stands for where the ragdoll came to rest; standing up must then put
		// the player there.
		s.playerSpine.transform.position = fallen;
		s.Play(2.9f);
		Assert.False(s.playerControl.animation.enabled);
		// The player is still down at 2.9 seconds and standing up at 3.1.
		s.Play(0.2f);
		Assert.True(s.playerControl.animation.IsPlaying("standUp"));
		Assert.True(s.player.GetComponent<CharacterController>().enabled);
		Assert.True(s.playerSpine.rigidbody.isKinematic);
		Near.Equal(fallen, s.player.transform.position);
		// islying stays true while standUp plays and is cleared within the next second.
		Assert.True(s.globalVars.islying);
		s.Play(1);
		Assert.False(s.globalVars.islying);
	}

	[Fact]
	public void FaceShowsCrouchingOverFightingOverPushingOrCarryingOverJumping () {
		// Plays one frame and returns the face texture's name, so each flag change is seen after a
		// single frame.
		string Face () {
			s.Play(0.02f);
			return s.face.renderer.material.mainTexture.name;
		}
		Assert.Equal("faceSmile", Face());
		s.playerControl.jumping = true;
		Assert.Equal("faceFear", Face());
		s.playerControl.carring = true;
		Assert.Equal("faceBearing", Face());
		s.playerControl.carring = false;
		s.playerControl.pushing = true;
		Assert.Equal("faceBearing", Face());
		s.playerControl.fighting = true;
		Assert.Equal("faceAngry", Face());
		s.playerControl.crouching = true;
		// Each added flag overrides the ones before it: jumping, then carrying or pushing, then
		// fighting, then crouching.
		Assert.Equal("face", Face());
	}

	[Fact]
	public void EachStaminaDecreaseTakesTen () {
		s.Play(0.02f);
		GameObject.Find("PlaneStamina").SendMessage("DecreaseStamina");
		Assert.Equal(90, s.globalVars.stamina);
	}

	[Fact]
	public void ElevatorPingPongsAndCarriesOnePassengerButNoGunUntilAnyExit () {
		GameObject gun = new GameObject("carried gun") { tag = "gun" };
		gun.AddComponent<Collider>();
		s.Play(1);
		// Passengers are parented to this child of the elevator.
		Transform attacher = s.elevator.transform.Find("elevatorAttacher");
		s.elevator.SendMessage("OnTriggerStay", gun.collider);
		// An object tagged gun is not carried.
		Assert.Null(gun.transform.parent);
		s.elevator.SendMessage("OnTriggerStay", s.box.collider);
		s.elevator.SendMessage("OnTriggerStay", s.player.collider);
		Assert.Equal(attacher, s.box.transform.parent);
		// The box is attached but the player is not, so the elevator takes only one passenger.
		Assert.Null(s.player.transform.parent);
		s.Play(12);
		// After 13 seconds the elevator is at 7 and the box rides one unit below it. The
		// comparison is rounded to two decimals.
		Assert.Equal(7, s.elevator.transform.position.y, 2);
		Assert.Equal(6, s.box.transform.position.y, 2);
		s.elevator.SendMessage("OnTriggerExit", s.player.collider);
		// Any exit, here the player's, detaches the carried box.
		Assert.Null(s.box.transform.parent);
		s.Play(1);
		Assert.Equal(6, s.box.transform.position.y, 2);
	}

	[Fact]
	public void ResolutionRectScalesAgainstLandscapeOrPortrait () {
		s.Play(0.02f);
		Rect landscape = ResulutionHelper.instance.SetResulution(new Rect(10, 20, 100, 50));
		// On the default screen every coordinate is doubled, for example (10, 20, 100, 50) becomes
		// (20, 40, 200, 100).
		Assert.Equal(new Rect(20, 40, 200, 100), landscape);
		s = new GameScene();
		// The screen is set after the new GameScene is built and before its first frame plays.
		Engine.SetScreen(480, 960);
		s.Play(0.02f);
		// On a portrait 480 by 960 screen, x and width scale by 1.5 while y and height still
		// double.
		Assert.Equal(new Rect(15, 40, 150, 100), ResulutionHelper.instance.SetResulution(new Rect(10, 20, 100, 50)));
	}

	[Fact]
	public void AdsAreInitializedWithTheInspectorsGameId () {
		s.Play(0.02f);
		Assert.True(Advertisement.isInitialized);
		Assert.Equal("1000001", Advertisement.gameId);
	}
}
