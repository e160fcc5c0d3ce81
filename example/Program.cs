using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// The program's start: builds the scene and plays a short scripted run. The player's part and the
/// physics events are raised here as the engine would raise them; each change is printed once.
/// </summary>
static class Program {
	static GameScene s;
	static Dictionary<string, Func<string>> watched = new Dictionary<string, Func<string>>();
	static Dictionary<string, string> seen = new Dictionary<string, string>();
	static Action physics = () => { };
	static float lastStamina;

	static int Main () {
		s = new GameScene();
		LineRenderer tracer = s.gun.GetComponent<LineRenderer>();
		watched["enemy state"] = () => s.EnemyState();
		watched["enemy health"] = () => s.fsm.health.ToString();
		watched["player health"] = () => s.playerControl.health.ToString();
		watched["stamina"] = () => s.globalVars.stamina.ToString();
		watched["face"] = () => s.face.renderer.material.mainTexture ? s.face.renderer.material.mainTexture.name : "none";
		watched["player lying"] = () => s.globalVars.islying.ToString();
		watched["portals"] = () => (GameObject.Find("portalIn") ? "portalIn " : "") + (GameObject.Find("portalOut") ? "portalOut" : "");
		watched["tracer"] = () => tracer.startColor.r > 0 ? "red" : tracer.startColor.b > 0 ? "blue" : "none";
		Step();
		Console.WriteLine("ads: initialized " + Advertisement.isInitialized + " with game id " + Advertisement.gameId);
		Rect rect = ResulutionHelper.instance.SetResulution(new Rect(10, 20, 100, 50));
		Console.WriteLine("resolution helper: (10, 20, 100, 50) on 960x640 is (" + rect.x + ", " + rect.y + ", " + rect.width + ", " + rect.height + ")");

		s.box.transform.position = s.elevator.transform.position;
		s.elevator.SendMessage("OnTriggerStay", s.box.collider);
		Console.WriteLine("elevator: the box rides at " + s.box.transform.position);
		Until(() => Time.time >= 1.9f, 2);
		Console.WriteLine("elevator: carried the box up to " + s.box.transform.position);
		s.elevator.SendMessage("OnTriggerExit", s.box.collider);
		Console.WriteLine("elevator: let the box go, parent " + (s.box.transform.parent == null ? "none" : s.box.transform.parent.name));

		// The player walks up to the enemy, which leaves Idle to attack and slashes when close.
		physics = () => s.player.transform.position += Vector3.forward * 2 * GameScene.DeltaTime;
		Until(() => s.EnemyState() == "Attack", 5);
		physics = () => { };
		Until(() => s.fsm.animation.IsPlaying("slash"), 5);
		Console.WriteLine("enemy: slashes, its sword hits the player");
		s.enemySword.SendMessage("OnTriggerEnter", s.player.collider);

		// The player slashes back until the enemy flees, follows it to the hideout and kills it.
		s.globalVars.usingSword = true;
		s.playerControl.fighting = true;
		Engine.SetMouseButton(0, true);
		lastStamina = s.globalVars.stamina;
		physics = SwordHits;
		Until(() => s.EnemyState() == "Flee", 5);
		Engine.SetMouseButton(0, false);
		physics = Follow;
		Until(() => (s.enemy.transform.position - s.hideout.transform.position).magnitude < 0.1f, 10);
		Console.WriteLine("enemy: reached the hideout at " + s.enemy.transform.position);
		Engine.SetMouseButton(0, true);
		physics = () => { Follow(); SwordHits(); };
		Until(() => !s.fsm.animation.enabled, 5);
		Engine.SetMouseButton(0, false);
		physics = () => { };
		Console.WriteLine("enemy: dead, animation on " + s.fsm.animation.enabled + ", kinematic bodies " + Array.FindAll(s.enemy.transform.GetComponentsInChildren<Rigidbody>(), b => b.isKinematic).Length
			+ ", layer " + s.enemy.layer + ", sword collider on " + s.enemySword.collider.enabled);
		s.globalVars.usingSword = false;
		s.playerControl.fighting = false;
		s.playerControl.jumping = true;
		Step();
		s.playerControl.jumping = false;
		Step();

		// The player is stunned, lies 3 s and stands up where its spine fell.
		s.player.SendMessage("Stun");
		Step();
		Until(() => s.playerControl.animation.IsPlaying("standUp"), 4);
		Console.WriteLine("player: stands up at " + s.player.transform.position);
		Until(() => !s.globalVars.islying, 2);

		// The portal gun places the entry and the exit on the wall, the box goes through, a further
		// click removes both.
		s.globalVars.usingPortalGun = true;
		Step();
		Console.WriteLine("portal gun: flare on " + s.gun.GetComponent<Light>().enabled + ", particles on " + s.gun.GetComponent<ParticleEmitter>().emit);
		Click(90, 90);
		float placed = Time.time;
		Click(100, 80);
		GameObject portalIn = GameObject.Find("portalIn"), portalOut = GameObject.Find("portalOut");
		Console.WriteLine("portal gun: portalIn at " + portalIn.transform.position + " shows " + portalIn.renderer.material.mainTexture.name + ", portalOut at " + portalOut.transform.position + ", the player played shot " + s.playerControl.animation.IsPlaying("shot"));
		Until(() => Time.time >= placed + 3, 4);
		Console.WriteLine("portals: grown to " + portalOut.transform.localScale);
		s.box.transform.position = portalIn.transform.position;
		portalIn.SendMessage("OnTriggerEnter", s.box.collider);
		Console.WriteLine("portals: the box entered portalIn and left portalOut at " + s.box.transform.position + " moving " + s.box.rigidbody.velocity);
		Click(80, 80);
		s.globalVars.usingPortalGun = false;
		Step();
		Console.WriteLine("portal gun: flare on " + s.gun.GetComponent<Light>().enabled + ", particles on " + s.gun.GetComponent<ParticleEmitter>().emit);
		Console.WriteLine("track " + s.track.trackName + ": " + s.track.state);
		return 0;
	}

	// plays one frame, raises the physics of this run and prints what changed
	static void Step () {
		Engine.Frame(GameScene.DeltaTime);
		physics();
		foreach (KeyValuePair<string, Func<string>> watch in watched) {
			string value = watch.Value();
			if (!seen.ContainsKey(watch.Key) || seen[watch.Key] != value) {
				seen[watch.Key] = value;
				Console.WriteLine(watch.Key + ": " + (value == "" ? "none" : value));
			}
		}
	}

	static void Until (Func<bool> done, float seconds) {
		for (float waited = 0; !done(); waited += GameScene.DeltaTime) {
			if (waited > seconds) {
				throw new TimeoutException("the run stalled at " + Time.time + " s");
			}
			Step();
		}
	}

	// aims the gun, presses the left button for a frame, aims again and releases it
	static void Click (float pressYaw, float releaseYaw) {
		s.gun.transform.rotation = Quaternion.Euler(0, pressYaw, 0);
		Engine.SetMouseButton(0, true);
		Step();
		s.gun.transform.rotation = Quaternion.Euler(0, releaseYaw, 0);
		Engine.SetMouseButton(0, false);
		Step();
	}

	// each slash reaches the enemy within 3 units: the sword's trigger enters and leaves it
	static void SwordHits () {
		if (s.globalVars.stamina < lastStamina && (s.enemy.transform.position - s.player.transform.position).magnitude < 3) {
			s.playerSword.SendMessage("OnTriggerEnter", s.enemy.collider);
			s.playerSword.SendMessage("OnTriggerExit", s.enemy.collider);
		}
		lastStamina = s.globalVars.stamina;
	}

	// the player walks after the enemy until 3 units from it
	static void Follow () {
		Vector3 way = s.enemy.transform.position - s.player.transform.position;
		way.y = 0;
		if (way.magnitude > 3) {
			s.player.transform.position += way / way.magnitude * 4 * GameScene.DeltaTime;
		}
	}
}
