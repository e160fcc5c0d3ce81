/*
 * Runs the enemy's state machine inside a GameScene: each test places the player, advances time
 * with Play, and then reads the enemy's state name, position, health and animations. Each test
 * builds its own GameScene in the field initializer. The engine keeps one static scene, which is
 * why parallel test runs are turned off below. Contacts are never detected, so hits and collisions
 * are delivered with SendMessage.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The engine stand-in is one static scene, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Passes when the two vectors are less than 0.001 apart, so that positions built up from many
/// float steps can still be compared.
/// </summary>
static class Near {
	public static void Equal (Vector3 expected, Vector3 actual) {
		Assert.True((expected - actual).magnitude < 0.001f, "expected " + expected + ", got " + actual);
	}
}

public class EnemyTests {
	GameScene s = new GameScene();

	float Distance (GameObject a, Vector3 b) {
		return (a.transform.position - b).magnitude;
	}

	[Fact]
	public void IdleWalksToItsPointWaitsThenPatrolsTheWaypointsInALoop () {
		// At z = -40 the player is far enough away that the enemy neither attacks nor searches.
		s.player.transform.position = new Vector3(0, 0, -40);
		s.Play(2.2f);
		Assert.Equal("Idle", s.EnemyState());
		// After 2.2 seconds the enemy must stand within 0.1 of its idle point.
		Assert.True(Distance(s.enemy, s.fsm.idlePoint.position) < 0.1f);
		s.Play(3);
		Assert.Equal("Patrol", s.EnemyState());
		// The -1 lets the first waypoint reached be recorded. A waypoint is added only when it
		// differs from the last entry, so frames spent near the same point count once.
		List<int> visits = new List<int> { -1 };
		// Stops after three visits, or after 5000 frames if the enemy never gets there.
		for (int frame = 0; frame < 5000 && visits.Count < 4; frame++) {
			s.Play(GameScene.DeltaTime);
			for (int i = 0; i < 2; i++) {
				if (Distance(s.enemy, s.fsm.waypoint[i].position) < 1 && visits[visits.Count - 1] != i) {
					visits.Add(i);
				}
			}
		}
		// Waypoint 0 reached again after waypoint 1 shows that the patrol loops.
		Assert.Equal(new[] { -1, 0, 1, 0 }, visits);
	}

	[Fact]
	public void PlayerWithinTenIsAttackedAndSlashedOnceASecondWithinTwo () {
		s.player.transform.position = new Vector3(0, 0, 18.5f);
		s.Play(0.1f);
		Assert.Equal("Attack", s.EnemyState());
		Vector3 standing = s.enemy.transform.position;
		s.Play(0.8f);
		// After 0.9 seconds the enemy has not slashed; by 1.1 seconds it has, which is once a
		// second.
		Assert.False(s.fsm.animation.IsPlaying("slash"));
		s.Play(0.2f);
		Assert.True(s.fsm.animation.IsPlaying("slash"));
		// The Animation keeps one clip per layer, so slash and idle can both be playing only if
		// their states are on different layers.
		Assert.True(s.fsm.animation.IsPlaying("idle"));
		// Within 2 of the player, the enemy slashes without moving.
		Assert.Equal(standing, s.enemy.transform.position);
		// a player farther than 2 is run after
		s.player.transform.position = new Vector3(0, 0, 12);
		s.Play(0.1f);
		Assert.True(s.fsm.animation.IsPlaying("run"));
		// The player at z = 12 is farther than 2, so the enemy runs toward it and its z decreases.
		Assert.True(s.enemy.transform.position.z < standing.z);
	}

	[Fact]
	public void LostPlayerIsSearchedNearItThenGivenUpForPatrol () {
		s.player.transform.position = new Vector3(0, 0, 12);
		s.Play(0.1f);
		// Moving the player to (150, 0, 150) takes it out of the enemy's sight.
		s.player.transform.position = new Vector3(150, 0, 150);
		s.Play(0.1f);
		Assert.Equal("Search", s.EnemyState());
		s.Play(5);
		Vector3 target = (Vector3)s.EnemyField("target");
		// The height is dropped, so only the horizontal distance from the player to the search
		// target is checked.
		target.y = 0;
		Assert.True(Distance(s.player, target) <= 15);
		s.Play(19);
		// After about 24 seconds the enemy is still searching; by about 26 seconds it has returned
		// to patrol.
		Assert.Equal("Search", s.EnemyState());
		s.Play(2);
		Assert.Equal("Patrol", s.EnemyState());
	}

	[Fact]
	public void LowHealthFleesOnceToTheClosestHideoutFacesThePlayerThenPatrols () {
		// A second, farther hideout makes the test check that the closest one is chosen.
		new GameObject("far hideout") { tag = "hideout" }.transform.position = new Vector3(-30, 0, 40);
		s.player.transform.position = new Vector3(0, 0, 12);
		s.Play(0.1f);
		s.fsm.health = 25;
		s.Play(0.1f);
		Assert.Equal("Flee", s.EnemyState());
		s.Play(6);
		Assert.True(Distance(s.enemy, s.hideout.transform.position) < 0.1f);
		Vector3 toPlayer = s.player.transform.position - s.enemy.transform.position;
		Vector3 facing = s.enemy.transform.forward;
		// The forward vector projected onto the ground plane must point at the player to within
		// about 8 degrees, since the cosine is above 0.99.
		Assert.True((facing.x * toPlayer.x + facing.z * toPlayer.z) / toPlayer.magnitude > 0.99f);
		s.Play(3);
		Assert.Equal("Patrol", s.EnemyState());
		// Health is still 25, but the enemy attacks instead of fleeing again, so it flees only
		// once.
		s.player.transform.position = s.enemy.transform.position + new Vector3(0, 0, 5);
		s.Play(3);
		Assert.Equal("Attack", s.EnemyState());
	}

	[Fact]
	public void WithoutHideoutLowHealthFightsOn () {
		// With no hideout in the scene, health of 25 keeps the enemy in Attack.
		Object.Destroy(s.hideout);
		s.player.transform.position = new Vector3(0, 0, 12);
		s.Play(0.1f);
		s.fsm.health = 25;
		s.Play(0.5f);
		Assert.Equal("Attack", s.EnemyState());
	}

	[Fact]
	public void HitTakesHealthPlaysHitAndSoundAndPushesBackOneUnit () {
		s.Play(0.1f);
		Vector3 before = s.enemy.transform.position, forward = s.enemy.transform.forward;
		s.playerSword.SendMessage("OnTriggerEnter", s.enemy.collider);
		// One sword hit takes health from 100 to 75.
		Assert.Equal(75, s.fsm.health);
		Assert.True(s.fsm.animation.IsPlaying("hitted"));
		Assert.True(s.fsm.audio.isPlaying);
		Assert.Contains(s.fsm.audio.clip, s.fsm.hitSound);
		// The enemy is pushed back by its unit forward vector, one unit opposite its facing.
		Near.Equal(before - forward, s.enemy.transform.position);
	}

	[Fact]
	public void NoHealthLeftMakesARagdollThatDecidesNothingMore () {
		s.Play(0.1f);
		s.fsm.health = 0;
		s.Play(0.02f);
		Assert.False(s.fsm.animation.enabled);
		Assert.False(s.enemy.GetComponent<CharacterController>().enabled);
		Assert.All(s.fsm.ragDallColliders, c => Assert.True(c.enabled));
		Assert.All(s.fsm.GetComponentsInChildren<Rigidbody>(), b => Assert.False(b.isKinematic));
		// Every transform under the enemy is moved to layer 12.
		Assert.All(s.fsm.GetComponentsInChildren<Transform>(), t => Assert.Equal(12, t.gameObject.layer));
		Assert.False(s.enemySword.collider.enabled);
		Vector3 lying = s.enemy.transform.position;
		s.player.transform.position = lying + new Vector3(0, 0, 5);
		s.enemy.SendMessage("ManageHealth", 25f);
		s.Play(1);
		// Neither a nearby player nor further damage moves the enemy or changes its health once it
		// lies dead.
		Assert.Equal(lying, s.enemy.transform.position);
		Assert.Equal(0, s.fsm.health);
	}

	[Fact]
	public void OnlyAPickBoxFasterThanThreeKills () {
		s.Play(0.1f);
		s.box.rigidbody.velocity = new Vector3(3, 0, 0);
		s.enemy.SendMessage("OnControllerColliderHit", new ControllerColliderHit(s.box));
		Assert.True(s.fsm.animation.enabled);
		// A speed of 3 leaves the enemy alive and 3.1 kills it, so only a speed strictly above 3
		// counts.
		s.box.rigidbody.velocity = new Vector3(3.1f, 0, 0);
		s.enemy.SendMessage("OnControllerColliderHit", new ControllerColliderHit(s.box));
		Assert.False(s.fsm.animation.enabled);
	}
}
