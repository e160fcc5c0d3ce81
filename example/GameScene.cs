/*
 * Builds the whole scene in code and then drives and inspects it. The constructor resets the
 * engine first, then creates each object, names, tags and places it, adds its components and fills
 * the public fields that the scripts read. It keeps references in public fields so that callers
 * can reach the objects later. Body, Child, Tex and Portal are small builders that the constructor
 * reuses. Play and Click advance frames at the fixed DeltaTime, and EnemyField reads private FSM
 * state by reflection.
 */
using System.Reflection;
using UnityEngine;

/// <summary>
/// The game's one scene, built in code as a scene file would hold it: every script of src/ on
/// objects named and tagged as the scripts look them up, and the inspector values set.
/// </summary>
public class GameScene {
	/// <summary>
	/// This is the length of every frame that Play and Click advance, in seconds, so one second of
	/// play is 50 frames.
	/// </summary>
	public const float DeltaTime = 0.02f;

	public GameObject player, playerSpine, playerSword, face, enemy, enemySword, hideout, box, elevator, gun, wall;
	public GameObject portalInPrefab, portalOutPrefab;
	public PlayerControl playerControl;
	public GlobalVars globalVars;
	public FSM fsm;
	public Texture emptyPortalTex, activePortalTex;
	public TrackInfo track;

	public GameScene () {
		// Clear has to come first because it empties the scene list that each new GameObject joins
		// and resets time, input and random numbers. A second GameScene therefore starts from the
		// same state as the first.
		Engine.Clear();
		Engine.SetScreen(960, 640);

		// The name must stay "_GlobalVariables", because StaminaControl's Start looks this object
		// up by that name.
		globalVars = new GameObject("_GlobalVariables").AddComponent<GlobalVars>();
		globalVars.stamina = 100;
		new GameObject("PlaneStamina").AddComponent<StaminaControl>();

		player = Body("dude", "Player", new Vector3(0, 0, 4));
		playerSpine = Child(player, "spine", new Vector3(0, 1, 0));
		playerSpine.tag = "torso";
		playerSpine.AddComponent<Rigidbody>();
		playerSword = Child(player, "sword", new Vector3(0.5f, 1, 0.5f));
		playerSword.AddComponent<Collider>();
		playerSword.AddComponent<SwordControl>();
		playerControl = player.AddComponent<PlayerControl>();
		// The spine's collider is created inside this line and handed to RagDallControl as its
		// only ragdoll collider.
		player.AddComponent<RagDallControl>().ragDallColliders = new Collider[] { playerSpine.AddComponent<Collider>() };

		face = new GameObject("face");
		face.AddComponent<Renderer>();
		FaceExpressions expressions = face.AddComponent<FaceExpressions>();
		expressions.face = Tex("face");
		expressions.faceAngry = Tex("faceAngry");
		expressions.faceBearing = Tex("faceBearing");
		expressions.faceFear = Tex("faceFear");
		expressions.faceSmile = Tex("faceSmile");
		expressions.faceDead = Tex("faceDead");

		// The enemy faces the player; the stand-in has no floor to stand on, so its gravity is 0.
		enemy = Body("enemy", "enemy", new Vector3(0, 0, 20));
		enemy.transform.rotation = Quaternion.Euler(0, 180, 0);
		enemy.AddComponent<AudioSource>();
		GameObject bone = enemy;
		// Each name becomes a child of the previous one, which builds a chain of ten nested
		// objects. All of them sit at the enemy's position because the offset is zero, and the
		// last one, swordWooden, becomes the enemy's sword.
		foreach (string name in "Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Neck/Bip01 L Clavicle/Bip01 L UpperArm/Bip01 L Forearm/Bip01 L Hand/swordWooden".Split('/')) {
			bone = Child(bone, name, Vector3.zero);
		}
		enemySword = bone;
		enemySword.AddComponent<Collider>();
		enemySword.AddComponent<SwordControl>().thisIsEnemy = true;
		// These paths must match the names in the chain above. Transform.Find returns null on a
		// miss, and reading .gameObject from null would then throw.
		GameObject pelvis = enemy.transform.Find("Bip01/Bip01 Pelvis").gameObject, spine = pelvis.transform.Find("Bip01 Spine").gameObject;
		pelvis.AddComponent<Rigidbody>();
		spine.AddComponent<Rigidbody>();
		spine.AddComponent<Collider>();
		fsm = enemy.AddComponent<FSM>();
		fsm.gravity = 0;
		fsm.idlePoint = new GameObject("idlePoint").transform;
		fsm.idlePoint.position = new Vector3(0, 0, 16);
		fsm.waypoint = new Transform[] { new GameObject("waypoint1").transform, new GameObject("waypoint2").transform };
		fsm.waypoint[0].position = new Vector3(8, 0, 24);
		fsm.waypoint[1].position = new Vector3(-8, 0, 24);
		fsm.hitSound = new AudioClip[] { new AudioClip { name = "hit1" }, new AudioClip { name = "hit2" } };
		fsm.ragDallColliders = new Collider[] { pelvis.AddComponent<Collider>() };
		hideout = new GameObject("hideout");
		hideout.tag = "hideout";
		hideout.transform.position = new Vector3(10, 0, 22);

		box = new GameObject("box");
		box.tag = "pickBox";
		box.AddComponent<Collider>();
		box.AddComponent<Rigidbody>();

		elevator = new GameObject("elevator");
		elevator.transform.position = new Vector3(20, 0, 0);
		elevator.AddComponent<Elevator>();
		Child(elevator, "elevatorAttacher", new Vector3(0, 0.5f, 0));

		// The gun stands apart, facing a wall 9 units ahead along x.
		gun = new GameObject("gun");
		gun.transform.position = new Vector3(-20, 1, 0);
		gun.transform.rotation = Quaternion.Euler(0, 90, 0);
		// Child turns the offset by the gun's 90 degree yaw, so (0, 0, 0.5) becomes (0.5, 0, 0)
		// and this child sits at (-19.5, 1, 0).
		Child(gun, "portalGun", new Vector3(0, 0, 0.5f));
		gun.AddComponent<LineRenderer>();
		PortalGun portalGun = gun.AddComponent<PortalGun>();
		portalGun.portalGunFlare = gun.AddComponent<Light>();
		portalGun.portalGunParticle = gun.AddComponent<ParticleEmitter>();
		// Each assignment stores one object in both the gun's field and the scene's field, so both
		// refer to the same prefab.
		portalGun.portalIn = portalInPrefab = Portal("portalInPrefab");
		portalGun.portalOut = portalOutPrefab = Portal("portalOutPrefab");
		portalGun.emptyPortalTex = emptyPortalTex = Tex("emptyPortal");
		portalGun.activePortalTex = activePortalTex = Tex("activePortal");
		wall = new GameObject("wall");
		wall.tag = "Finish";
		wall.transform.position = new Vector3(-10, 2, 0);
		wall.transform.localScale = new Vector3(1, 6, 10);
		wall.AddComponent<Collider>();

		new GameObject("gui").AddComponent<ResulutionHelper>();
		new GameObject("ads").AddComponent<UnityAdsExample>().gameId = "1000001";
		track = new TrackInfo { trackName = "main", track = new GameObject("track"), totalLoops = 3 };
	}

	// a character: controller and animation
	static GameObject Body (string name, string tag, Vector3 position) {
		GameObject body = new GameObject(name);
		body.tag = tag;
		body.transform.position = position;
		body.AddComponent<CharacterController>();
		body.AddComponent<Animation>();
		return body;
	}

	/// <summary>
	/// The offset is taken in the parent's frame because it is turned by the parent's world
	/// rotation. The parent setter keeps the world pose, so the child keeps that place once it is
	/// attached.
	/// </summary>
	static GameObject Child (GameObject parent, string name, Vector3 offset) {
		GameObject child = new GameObject(name);
		child.transform.position = parent.transform.position + parent.transform.rotation * offset;
		child.transform.parent = parent.transform;
		return child;
	}

	static Texture Tex (string name) {
		// The texture carries only a name, and Program prints that name to tell the face and
		// portal textures apart.
		return new Texture { name = name };
	}

	static GameObject Portal (string name) {
		GameObject portal = new GameObject(name);
		// Instantiate copies localScale, so each placed portal starts at a tenth of a unit in
		// every axis.
		portal.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
		portal.AddComponent<Renderer>();
		portal.AddComponent<Collider>();
		portal.AddComponent<PortalControls>();
		// Once it leaves the scene list, the prefab gets no Start or Update and GameObject.Find no
		// longer sees it; only the copies made by Instantiate play.
		Engine.Prefab(portal);
		return portal;
	}

	public void Play (float seconds) {
		// The frame count is seconds divided by DeltaTime, rounded to the nearest whole number.
		// Play(1) runs 50 frames, and any request under half a frame runs none.
		for (int i = 0; i < System.Math.Round(seconds / DeltaTime); i++) {
			Engine.Frame(DeltaTime);
		}
	}

	// clicks the left button: pressed for one frame, then released for one
	public void Click () {
		// The button is held across one whole frame so that Update sees it down. The second frame
		// lets Engine.Frame copy the released state into heldBefore, so the next press counts as
		// new.
		Engine.SetMouseButton(0, true);
		Engine.Frame(DeltaTime);
		Engine.SetMouseButton(0, false);
		Engine.Frame(DeltaTime);
	}

	// a private field of the enemy's FSM, as the inspector's debug view shows it
	public object EnemyField (string name) {
		// GetField returns null when FSM has no private instance field of that name, and the
		// GetValue call then throws a NullReferenceException.
		return typeof(FSM).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(fsm);
	}

	public string EnemyState () {
		// Program compares this text with state names such as "Attack" and "Flee".
		return EnemyField("state").ToString();
	}
}
