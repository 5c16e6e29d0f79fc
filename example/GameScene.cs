/*
 * Builds the GAME level in code, object by object. The girl gets a CharacterController, an
 * Animator driven by the GirlController delegate, five item prefabs and three throw powers. The
 * on-screen controls sit far below the level at y -100 and have their own orthographic camera. A
 * camera rig follows her from behind. GameManager is wired last, because it takes the end screen,
 * the girl, the present prefab, the alien prefabs, the spawn points, the levels and the HUD texts
 * built before it.
 */
using System.Linq;
using QualatraLevelManager;
using UnityEngine;
using UnityStub;

// GAME: the 3D level. The girl starts at the origin facing +z, the camera behind her.
public static partial class Scenes
{
	/// <summary>
	/// Gift spawns use indices 0 to 3, since a level places at most 2 + 2 presents. Aliens always
	/// use indices 4 and 5, the points at x -10 and 10.
	/// </summary>
	public static readonly Vector3[] SpawnPoints = {
		new Vector3(0, 0, 6), new Vector3(-6, 0, 6), new Vector3(6, 0, 6), new Vector3(0, 0, 12),
		new Vector3(-10, 0, 0), new Vector3(10, 0, 0), new Vector3(-10, 0, 12), new Vector3(10, 0, 12) };

	// Level n (from 0) places 2 + n % 3 presents and aliens of types n % 3 and (n + 1) % 3.
	static Level[] Levels() => Enumerable.Range(0, LevelManager.levelsInGroups.Sum()).Select(n => new Level {
		giftSpawns = Enumerable.Range(0, 2 + n % 3).ToArray(), enemyType = new[] { n % 3, (n + 1) % 3 }, enemySpawns = new[] { 4, 5 },
		timeToComplete = 60, medalTimes = new float[] { 40, 25, 10 } }).ToArray();

	/// <summary>
	/// Makes an empty particle effect prefab with effectDuration 1. The same Hit and Poof prefabs
	/// are given to every item.
	/// </summary>
	static GameObject Effect(string name)
	{
		var g = Obj(name, 0, 0, 0);
		g.Add<ParticleSystem>();
		g.Add<CFX_AutoStopLoopedEffect>().effectDuration = 1f;
		return Host.Prefab(g);
	}

	/// <summary>
	/// The item's collider starts disabled and its body is kinematic. Its two textures are an _a
	/// and _b pair named after the type.
	/// </summary>
	static GameObject ItemPrefab(int type, GameObject particle, GameObject particleDestroy)
	{
		var g = Obj("Item" + type, 0, 0, 0);
		var item = g.Add<ItemCtrl>();
		item.itemType = type;
		item.mat = g.Renderer("item" + type);
		item.tex = new[] { Texture("item" + type + "_a"), Texture("item" + type + "_b") };
		item.coll = g.Box(Vector3.zero, new Vector3(0.3f, 0.3f, 0.3f));
		item.coll.enabled = false;
		g.Add<Rigidbody>().isKinematic = true;
		item.particle = particle;
		item.particleDestroy = particleDestroy;
		return Host.Prefab(g);
	}

	static GameObject Alien(int type)
	{
		var g = Obj("Alien" + type, 0, 0, 0);
		var ai = g.Add<AIController>();
		ai.type = type;
		// Only an alien of type 1 starts with giftsPicked at 1.
		ai.giftsPicked = type == 1 ? 1 : 0;
		ai.scoreDeal = 500;
		ai.waitTime = new Vector2(1, 3);
		ai.tiedTime = 4;
		g.Add<UnityEngine.AI.NavMeshAgent>().speed = 2;
		g.Add<Animator>();
		g.Add<AudioSource>().clip = new AudioClip("alien_hit");
		g.Box(new Vector3(0, 1, 0), new Vector3(1, 2, 1));
		g.Add<Rigidbody>().isKinematic = true;
		// The carried present hangs 1.5 above the alien, and its trigger box starts disabled.
		var carried = Obj("CarriedPresent", 0, 1.5f, 0, g);
		carried.Add<AlienItem>().owner = ai;
		ai.gift = carried.Renderer("present");
		ai.giftCol = carried.Box(Vector3.zero, Vector3.one, true);
		ai.giftCol.enabled = false;
		ai.wrench = Obj("Wrench", 0, 1, 0.6f, g).Renderer("wrench");
		return Host.Prefab(g);
	}

	// A control's 2D Toolkit button sends it OnClickDown, OnClickUp and OnClick; a knob follows the
	// pointer.
	static ControlButtons Button(string name, int type, float x, float y, GameObject parent, tk2dCamera camera2D)
	{
		var g = Obj(name, x, y, 0, parent);
		g.Box(Vector3.zero, new Vector3(0.8f, 0.8f, 0.8f));
		// Negative types are the two knobs, Knob at -1 and AimKnob at -2, and only these follow
		// the pointer.
		g.Add<tk2dUIItem>().followPointer = type < 0;
		var b = g.Add<ControlButtons>();
		b.buttonType = type;
		b.camera2D = camera2D;
		return b;
	}

	static tk2dTextMesh Text(string name, string text, float y, bool shown = true)
	{
		var g = Obj(name, 0, y, 0);
		g.Renderer("font", shown);
		var t = g.Add<tk2dTextMesh>();
		t.text = text;
		return t;
	}

	// What the girl's animator controller does: jump while in the air, attack while AttackIdx is
	// set until the throw clears Items_Bool, and go back to idle once an item is out or the attack
	// or take-out clip has played to its end.
	static void GirlController(Animator a)
	{
		var state = a.GetCurrentAnimatorStateInfo(0);
		// The checks run in this order and only the first match plays a clip, so with Jump set in
		// the air she jumps even during an attack. Example: in na_Attack_00 with Items_Bool still
		// true and stateTime 1, the fourth check fails and the fifth returns her to IdleMoves_NA.
		if (a.GetBool("Jump") && !a.GetComponent<CharacterController>().isGrounded) a.Play("na_Jump_00_up");
		else if (!a.GetBool("Jump") && state.IsName("na_Jump_00_up")) a.Play("IdleMoves_NA");
		else if (a.GetInteger("AttackIdx") != 0 && !state.IsTag("InAttack")) a.Play("na_Attack_00");
		else if (state.IsTag("InAttack") ? !a.GetBool("Items_Bool") : state.IsName("na_TakeOutItem_00") && a.GetBool("Items_Bool")) a.Play("IdleMoves_NA");
		else if ((state.IsTag("InAttack") || state.IsName("na_TakeOutItem_00")) && a.stateTime >= ClipLength) a.Play("IdleMoves_NA");
	}

	// The girl's take-out and attack clips: their length, and when their events come.
	const float ClipLength = 1f, ClipEventTime = 0.3f;

	static void Game()
	{
		var ground = Obj("Ground", 0, 0, 0);
		ground.tag = "ground";
		ground.Box(new Vector3(0, -0.5f, 0), new Vector3(100, 1, 100));
		var spawns = SpawnPoints.Select((p, i) => Obj("Spawn" + i, p).transform).ToArray();

		var present = Obj("Present", 0, 0, 0);
		present.tag = "Gifts";
		present.Add<Item>();
		present.Box(new Vector3(0, 0.5f, 0), Vector3.one, true);
		present.Renderer("present");
		Host.Prefab(present);

		GameObject particle = Effect("Hit"), particleDestroy = Effect("Poof");
		var girl = Obj("Girl", 0, 0, 0);
		var character = girl.Add<CharacterControl>();
		var controller = girl.Add<CharacterController>();
		controller.center = new Vector3(0, 1, 0);
		controller.radius = 0.4f;
		var animator = girl.Add<Animator>();
		animator.state = "IdleMoves_NA";
		animator.stateTags["na_Attack_00"] = "InAttack";
		// Both clip events fire at ClipEventTime, 0.3 into a clip 1 long. They call InstanceItem
		// during take-out and ThroughItem during the attack.
		animator.stateEvents["na_TakeOutItem_00"] = new AnimationEvent { time = ClipEventTime, functionName = "InstanceItem" };
		animator.stateEvents["na_Attack_00"] = new AnimationEvent { time = ClipEventTime, functionName = "ThroughItem" };
		animator.controller = GirlController;
		animator.rootMotionParameter = "Speed";
		animator.rootMotionSpeed = 1.5f;
		girl.Add<AudioSource>();
		var body = Obj("Body", 0, 1, 0, girl).Renderer("girl");
		body.sharedMaterial.shader = Shader.Find("Toon/Far");
		character.girlSounds = new[] { new AudioClip("pickup"), new AudioClip("success"), new AudioClip("failed") };
		character.chrAnimator = animator;
		character.chrController = controller;
		// Prefabs exist for item types 0 to 4, but the item buttons made below cover only 0, 1, 2
		// and 4.
		character.items = Enumerable.Range(0, 5).Select(i => ItemPrefab(i, particle, particleDestroy)).ToArray();
		character.itemPoint = new[] { Obj("Hand", 0.3f, 1.2f, 0.8f, girl).transform };
		character.throughPower = new float[] { 300, 500, 800 };

		// The controls' camera shows 10 units from y -105 to -95, 72 pixels a unit on 1280x720.
		var uiCamera = Obj("UICamera", 0, -100, -10).Add<Camera>().Ortho(5);
		var camera2D = uiCamera.gameObject.Add<tk2dCamera>();
		var controls = Obj("Controls", 0, -100, 0);
		// Controls sits at y -100, so the knobs land at world (-5, -100) and (5, -100), inside the
		// UI camera's view.
		var knob = Button("Knob", -1, -5, 0, controls, camera2D);
		var aim = Button("AimKnob", -2, 5, 0, controls, camera2D);
		character.joystick = knob;
		// Item buttons go at x = i - 2, which gives -2, -1, 0 and 2, in a row 2 above the knobs.
		foreach (int i in new[] { 0, 1, 2, 4 }) Button("Item" + i, i, i - 2, 2, controls, camera2D);
		Button("Attack", 5, 3, -2, controls, camera2D);
		Button("Jump", 6, 4, -2, controls, camera2D);
		var hud = Obj("HUD", 0, -96, 0);
		// The pause mark sits one unit above the Pause button in the HUD and starts hidden.
		Button("Pause", 10, -2, 0, hud, camera2D).pauseRender = Obj("PauseMark", 0, 1, 0, hud).Renderer("pause", false);
		Button("Reload", 11, 2, 0, hud, camera2D);

		var rig = Obj("CameraRig", 0, 0, 0);
		// The rig is turned 180 degrees and the pivot is tilted -20. The cameras sit 6 out along
		// the pivot's z and are turned back 180, so they end near (0, 3.5, -5.6): behind and above
		// the girl, looking toward +z and slightly down.
		rig.transform.rotation = Quaternion.Euler(0, 180, 0);
		var pivot = Obj("Pivot", 0, 1.5f, 0, rig);
		pivot.transform.localRotation = Quaternion.Euler(-20, 0, 0);
		GameObject desktop = Obj("DesktopCamera", 0, 0, 6, pivot), mobile = Obj("MobileCamera", 0, 0, 6, pivot);
		foreach (var c in new[] { desktop, mobile })
		{
			c.transform.localRotation = Quaternion.Euler(0, 180, 0);
			// Both cameras are tagged MainCamera; CameraControl is given the desktop one, and
			// GameManager receives both.
			c.Add<Camera>().tag = "MainCamera";
		}
		var cameraControl = rig.Add<CameraControl>();
		cameraControl.cam = desktop.GetComponent<Camera>();
		cameraControl.moveButton = knob;
		cameraControl.aimButton = aim;
		cameraControl.pivot = pivot.transform;
		cameraControl.target = girl.transform;
		cameraControl.rotateSpeed = 90;
		cameraControl.tiltMax = 30;
		cameraControl.tiltMin = 30;
		cameraControl.charAnim = animator;
		cameraControl.characterRender = body;
		cameraControl.characterNearShader = "Toon/Near";
		cameraControl.characterFarShader = "Toon/Far";

		var wall = Obj("Wall", 0, 2, 50);
		wall.layer = 8;
		wall.Box(Vector3.zero, new Vector3(4, 4, 0.5f));

		var manager = Obj("GameManager", 0, 0, 0).Add<GameManager>();
		// EndScreen returns a prefab of the end-of-level screen.
		manager.levelCompleted = EndScreen();
		manager.character = character;
		manager.gift = present;
		// Alien prefabs for types 0, 1 and 2, which match the n % 3 types that Levels hands out.
		manager.enemies = Enumerable.Range(0, 3).Select(Alien).ToArray();
		manager.spawnPos = spawns;
		manager.levels = Levels();
		manager.scoreText = Text("ScoreText", "Score: 0", -90);
		manager.giftsText = Text("GiftsText", "0/0", -91);
		manager.timeText = Text("TimeText", "Time: 0", -92);
		// The time-up text starts empty and its renderer disabled.
		manager.timeUpText = Text("TimeUpText", "", -93, false);
		manager.mobileCamera = mobile;
		manager.mobileGUIElements = new[] { controls };
		manager.desktopCamera = desktop;

		QuitMenu("QuitMenu").gotoQuitLevel = 0;
		var spawner = Obj("Spawner", 0, 0, 0).Add<instantiateObjects>();
		spawner.prefab = Host.Prefab(Obj("Snowman", 0, 0, 0)).transform;
		// Adds the text tool camera at y 100, where the end screen is built.
		TextTool();
	}
}
