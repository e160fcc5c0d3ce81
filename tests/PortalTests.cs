/*
 * Drives the portal gun and the portals through a GameScene. The gun tests set usingPortalGun,
 * click, and then read the gun's light, particles and tracer line, and find the portals it places
 * by name. The portal tests spawn both portal prefabs themselves and send trigger contacts to them
 * with SendMessage.
 */
using UnityEngine;
using Xunit;

public class PortalTests {
	GameScene s = new GameScene();

	GameObject Spawn (string name, GameObject prefab, Vector3 position, float yaw) {
		// The yaw sets the portal's forward direction, and the name lets GameObject.Find see the
		// portal as if the gun had placed it.
		GameObject portal = (GameObject)Object.Instantiate(prefab, position, Quaternion.Euler(0, yaw, 0));
		portal.name = name;
		return portal;
	}

	[Fact]
	public void GunPlacesTheEntryThenTheExitOnFinishAndAClickAfterReleaseRemovesBoth () {
		LineRenderer tracer = s.gun.GetComponent<LineRenderer>();
		s.globalVars.usingPortalGun = true;
		s.Play(0.02f);
		Assert.True(s.gun.GetComponent<Light>().enabled);
		Assert.True(s.gun.GetComponent<ParticleEmitter>().emit);
		Near.Equal(new Vector3(-10.5f, 1, 0), tracer.GetPosition(1));
		// While aiming at a usable surface with no portal placed, the tracer starts blue.
		Assert.Equal(1, tracer.startColor.b);
		s.Click();
		GameObject portalIn = GameObject.Find("portalIn");
		// The entry portal sits 0.05 beyond the tracer's end in x and 0.6 higher.
		Near.Equal(new Vector3(-10.55f, 1.6f, 0), portalIn.transform.position);
		Assert.Equal(s.emptyPortalTex, portalIn.renderer.material.mainTexture);
		Assert.True(s.playerControl.animation.IsPlaying("shot"));
		// A red tracer marks that the entry is placed and the exit is still to come.
		Assert.Equal(1, tracer.startColor.r);
		s.gun.transform.rotation = Quaternion.Euler(0, 100, 0);
		s.Click();
		Assert.NotNull(GameObject.Find("portalOut"));
		// Once the exit exists, the entry swaps its empty texture for the active one.
		Assert.Equal(s.activePortalTex, portalIn.renderer.material.mainTexture);
		Assert.Equal(1, tracer.startColor.b);
		// A third click removes both portals.
		s.Click();
		Assert.Null(GameObject.Find("portalIn"));
		Assert.Null(GameObject.Find("portalOut"));
	}

	[Fact]
	public void GunPlacesNothingOffFinishOrBeyondTwentyAndIsOffWhenNotInUse () {
		s.globalVars.usingPortalGun = true;
		// Only a surface tagged Finish takes a portal. Otherwise canUsePortalGun turns off and the
		// tracer ends at the gun's muzzle.
		s.wall.tag = "Untagged";
		s.Click();
		Assert.False(s.globalVars.canUsePortalGun);
		Assert.Equal(s.gun.transform.Find("portalGun").position, s.gun.GetComponent<LineRenderer>().GetPosition(1));
		s.wall.tag = "Finish";
		s.Play(0.02f);
		Assert.True(s.globalVars.canUsePortalGun);
		// The wall moved to (2, 2, 0) is out of the gun's reach, so a click places nothing.
		s.wall.transform.position = new Vector3(2, 2, 0);
		s.Click();
		Assert.Null(GameObject.Find("portalIn"));
		Assert.False(s.globalVars.canUsePortalGun);
		Assert.Equal(s.gun.transform.Find("portalGun").position, s.gun.GetComponent<LineRenderer>().GetPosition(1));
		s.globalVars.usingPortalGun = false;
		s.Play(0.02f);
		Assert.False(s.gun.GetComponent<Light>().enabled);
		Assert.False(s.gun.GetComponent<ParticleEmitter>().emit);
	}

	[Fact]
	public void PortalGrowsAndSendsABodyTwoUnitsAndOthersOneUnitOutOfThePartner () {
		GameObject portalIn = Spawn("portalIn", s.portalInPrefab, new Vector3(0, 1, -30), 0);
		GameObject portalOut = Spawn("portalOut", s.portalOutPrefab, new Vector3(10, 1, -30), 90);
		s.Play(1.5f);
		// At 1.5 seconds the portal is still growing; by 3.1 seconds it has its full scale of
		// (1.4, 1.4, 1.5).
		Assert.True(portalIn.transform.localScale.x > 0.1f && portalIn.transform.localScale.x < 1.4f);
		s.Play(1.6f);
		Near.Equal(new Vector3(1.4f, 1.4f, 1.5f), portalIn.transform.localScale);
		s.box.rigidbody.velocity = new Vector3(0, -9, 5);
		portalIn.SendMessage("OnTriggerEnter", s.box.collider);
		// portalOut at (10, 1, -30) with a yaw of 90 faces +x, so a body comes out 2 units along
		// it, at (12, 1, -30).
		Near.Equal(new Vector3(12, 1, -30), s.box.transform.position);
		// The incoming velocity (0, -9, 5) is replaced with 4 along the exit's forward, scaled by
		// the frame time.
		Near.Equal(portalOut.transform.forward * 4 * GameScene.DeltaTime, s.box.rigidbody.velocity);
		portalOut.SendMessage("OnTriggerEnter", s.player.collider);
		// Other objects come out 1 unit along their partner's forward: portalIn's yaw of 0 faces
		// +z, so (0, 1, -30) becomes (0, 1, -29).
		Near.Equal(new Vector3(0, 1, -29), s.player.transform.position);
	}

	[Fact]
	public void RideGunKinematicAndLonePortalPassengersStay () {
		GameObject portalIn = Spawn("portalIn", s.portalInPrefab, new Vector3(0, 1, -30), 0);
		Vector3 start = s.box.transform.position;
		portalIn.SendMessage("OnTriggerEnter", s.box.collider);
		// With no partner portal, the box is not moved.
		Assert.Equal(start, s.box.transform.position);
		Spawn("portalOut", s.portalOutPrefab, new Vector3(10, 1, -30), 90);
		foreach (string tag in new[] { "ride", "gun" }) {
			s.box.tag = tag;
			portalIn.SendMessage("OnTriggerEnter", s.box.collider);
		}
		s.box.tag = "pickBox";
		s.box.rigidbody.isKinematic = true;
		portalIn.SendMessage("OnTriggerEnter", s.box.collider);
		// Neither the ride and gun tags nor a kinematic body is sent through, so the box stays
		// where it started.
		Assert.Equal(start, s.box.transform.position);
	}
}
