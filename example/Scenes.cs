/*
 * Registers the scene builders with Host under the names listed in build order. It also holds the
 * small helpers every builder uses to make objects, components, materials and cameras. Register
 * runs once, and later calls return at the flag. The file also builds the end-of-level screen
 * prefab, which GAME, LevelCompletedTest and LevelEditor each use, and the scenes too small for
 * their own file.
 */
using System.Collections.Generic;
using System.Linq;
using BriveRo;
using DraraDor;
using UnityEngine;
using UnityStub;

// The scenes in build order, each built in code as its scene file would hold it.
public static partial class Scenes
{
	/// <summary>
	/// Index looks names up here, so a name's position is its build index.
	/// </summary>
	public static readonly string[] Names = { "Entry", "GAME", "Menu", "gameFinishScene", "Prank", "LevelCompletedTest", "LevelEditor", "Tutorial" };
	static bool registered;

	public static void Register()
	{
		if (registered) return;
		registered = true;
		Host.Register("Entry", Entry);
		Host.Register("GAME", Game);
		// Menu and gameFinishScene hold only a main camera.
		Host.Register("Menu", () => MainCamera(new Vector3(0, 0, -10)));
		Host.Register("gameFinishScene", () => MainCamera(new Vector3(0, 0, -10)));
		// The Prank scene is registered with a 640 by 960 screen.
		Host.Register("Prank", Prank, 640, 960);
		Host.Register("LevelCompletedTest", LevelCompletedTest);
		Host.Register("LevelEditor", LevelEditorScene);
		Host.Register("Tutorial", Tutorial);
	}

	/// <summary>
	/// Exact, case-sensitive match that returns -1 for an unknown name; Program refuses to start on
	/// -1.
	/// </summary>
	public static int Index(string name) => System.Array.IndexOf(Names, name);

	// ---- building blocks ----

	static GameObject Obj(string name, Vector3 localPosition, GameObject parent = null)
	{
		var g = new GameObject(name);
		// The parent is set before localPosition, so the position counts from the parent. With no
		// parent the object stays at the root.
		if (parent) g.transform.parent = parent.transform;
		g.transform.localPosition = localPosition;
		return g;
	}

	static GameObject Obj(string name, float x, float y, float z, GameObject parent = null) => Obj(name, new Vector3(x, y, z), parent);

	static T Add<T>(this GameObject g) where T : Component => g.AddComponent<T>();

	static GameObject Scaled(this GameObject g, float x, float y, float z = 1)
	{
		g.transform.localScale = new Vector3(x, y, z);
		return g;
	}

	/// <summary>
	/// Textures default to 4 by 4 pixels.
	/// </summary>
	static Texture2D Texture(string name, int width = 4, int height = 4) => new Texture2D(width, height) { name = name };
	static Material Material(string name, string shader = "Standard") => new Material(Shader.Find(shader)) { name = name };

	/// <summary>
	/// Each call makes a new material, named after the argument and using the Standard shader, so
	/// renderers never share one.
	/// </summary>
	static MeshRenderer Renderer(this GameObject g, string material, bool enabled = true)
	{
		var r = g.Add<MeshRenderer>();
		r.sharedMaterial = Material(material);
		r.enabled = enabled;
		return r;
	}

	static BoxCollider Box(this GameObject g, Vector3 center, Vector3 size, bool trigger = false)
	{
		var c = g.Add<BoxCollider>();
		c.center = center;
		c.size = size;
		c.isTrigger = trigger;
		return c;
	}

	static Camera MainCamera(Vector3 position)
	{
		var cam = Obj("Main Camera", position).Add<Camera>();
		cam.tag = "MainCamera";
		return cam;
	}

	/// <summary>
	/// orthographicSize is half the visible height, so Ortho(5) shows 10 units.
	/// </summary>
	static Camera Ortho(this Camera cam, float size)
	{
		cam.orthographic = true;
		cam.orthographicSize = size;
		return cam;
	}

	// The text tool draws the end screen's labels through a camera placed as the end screen's own.
	static void TextTool()
	{
		// Placed at (0, 100, -10), the same world point as the end screen's Cam; the camera is
		// disabled.
		var g = Obj("TextTool", 0, 100, -10);
		g.Add<Camera>().Ortho(5).enabled = false;
		var tool = g.Add<PrankTextTool>();
		tool.showTextInOptions = true;
		tool.style = new GUIStyle();
	}

	static quitMenuTest QuitMenu(string name)
	{
		var quit = Obj(name, 0, 0, 0).Add<quitMenuTest>();
		quit.imageBackground = Texture("quit_menu", 512, 256);
		quit.imageBackgroundResume = Texture("resume_menu", 512, 256);
		quit.Middle = true;
		// Both image sizes are 0.5.
		quit.imageSizeLandscape = quit.imageSizePortrait = 0.5f;
		quit.rayban = true;
		return quit;
	}

	// ---- the end-of-level screen ----

	static AudioController.AudioSetting Sound(string clip, float after, string key = "") =>
		new AudioController.AudioSetting { audioClip = new AudioClip(clip), playAfterSeconds = after, key = key };

	static GameObject NavigationButton(string name, float x, GameObject parent, bool next = false, bool reload = false, bool menu = false)
	{
		// Each button sits 3 below its parent and is stretched 2 by 1. Only the menu button gets a
		// scene name, "Menu".
		var g = Obj(name, x, -3, 0, parent).Scaled(2, 1);
		g.Renderer(name);
		var b = g.Add<NavigationButtons>();
		b.isNext = next;
		b.isReload = reload;
		b.isMenu = menu;
		if (menu) b.gameSceneName = "Menu";
		return g;
	}

	public static GameObject EndScreen()
	{
		// The end screen is built at y 100, away from the GAME level and from its controls at y
		// -100.
		var root = Obj("LevelCompleted", 0, 100, 0);
		var screen = root.Add<LevelCompleted>();
		// The sounds play at delays from 0 to 2.5 seconds. All but the first and last carry a key.
		root.Add<AudioController>().audioController = new List<AudioController.AudioSetting> {
			Sound("level_end", 0f), Sound("new_record", 0.5f, "New Record"), Sound("star_1", 1f, "Star 1"), Sound("star_2", 1.5f, "Star 2"),
			Sound("star_3", 2f, "Star 3"), Sound("game_over", 0.5f, "Game Over"), Sound("applause", 2.5f) };
		root.Add<AudioSource>();
		screen.star_1 = Obj("Star1", -2, 2, 0, root);
		screen.star_2 = Obj("Star2", 0, 2.5f, 0, root);
		screen.star_3 = Obj("Star3", 2, 2, 0, root);
		screen.newRecord = Obj("NewRecord", 0, -1.5f, 0, root);
		screen.nextButton = NavigationButton("Next", 4, root, next: true);
		screen.restartButton = NavigationButton("Retry", 0, root, reload: true);
		screen.menuButton = NavigationButton("Menu", -4, root, menu: true);
		// Each shadow is offset 0.02 right and 0.02 down from its text.
		screen.scoreTitleShadow = Obj("ScoreTitleShadow", -1.48f, 0.48f, 0, root).transform;
		screen.scoreTitle = Obj("ScoreTitle", -1.5f, 0.5f, 0, root).transform;
		screen.scoreTextShadow = Obj("ScoreValueShadow", 1.52f, 0.48f, 0, root).transform;
		screen.scoreText = Obj("ScoreValue", 1.5f, 0.5f, 0, root).transform;
		screen.backgroundRenderer = Obj("Background", 0, 0, 1, root).Renderer("background");
		screen.topCharacterRenderer = Obj("TopCharacter", 0, 3.5f, 0, root).Renderer("top_character");
		screen.failedTexture = Texture("failed_background");
		screen.failedCharacterTexture = Texture("failed_character");
		// The log object is its own prefab and is given QualatraLevelLogs after it is made.
		screen.LogGameObject = Host.Prefab(new GameObject("LevelLogs"));
		screen.LogGameObject.Add<QualatraLevelLogs>();
		// Cam sits at local z -10, in front of the screen's pieces.
		screen.cam = Obj("Cam", 0, 0, -10, root).Add<Camera>().Ortho(5);
		return Host.Prefab(root);
	}

	static void TestValuesWith(GameObject endScreen)
	{
		var test = Obj("TestValues", 0, 0, 0).Add<TestValues>();
		test.levelCompletedPrefab = endScreen;
		test.backgroundTex2D = Texture("background");
	}

	// ---- the small scenes ----

	static void Entry()
	{
		MainCamera(new Vector3(0, 0, -10));
		QuitMenu("QuitMenu").nextLevel = 1;
	}

	static void LevelCompletedTest()
	{
		TextTool();
		// The test values get the end screen prefab and a background texture.
		TestValuesWith(EndScreen());
	}

	// Pieces are prefabs that LevelEditor loads through Resources by their asset path.
	static SubLevelEditor Piece(string name, float x, float z) => new SubLevelEditor {
		PreFabName = name, PreFabPath = "Assets/Resources/Pieces/" + name + ".prefab",
		position = new Vector3(x, 0, z), Scale = Vector3.one, Rotation = Quaternion.identity };

	static void LevelEditorScene()
	{
		MainCamera(new Vector3(0, 5, -10));
		foreach (var name in new[] { "Block", "Ramp" })
		{
			var piece = Obj(name, 0, 0, 0);
			piece.Box(new Vector3(0, 0.5f, 0), Vector3.one);
			// Each piece is registered under Pieces/NAME, the part of PreFabPath between
			// Resources/ and .prefab.
			Host.Resource("Pieces/" + name, Host.Prefab(piece));
		}
		var editor = Obj("Level Editor", 0, 0, 0).Add<LevelEditor>();
		editor.debugInfo = true;
		// Two levels of group 1: two pieces in level 1, and three along z 5 in level 2.
		editor.LevelData = new List<ClsLevelEditor> {
			new ClsLevelEditor { GroupID = 1, LevelNo = 1, Details = { Piece("Block", 0, 0), Piece("Ramp", 3, 0) } },
			new ClsLevelEditor { GroupID = 1, LevelNo = 2, Details = { Piece("Block", 0, 5), Piece("Block", 2, 5), Piece("Ramp", 4, 5) } } };
		TextTool();
		TestValuesWith(EndScreen());
	}

	static void Tutorial()
	{
		MainCamera(new Vector3(0, 0, -10));
		// A second camera, named for the tutorial hand, sits with the main one at z -10.
		Obj("TUTORIAL CameraHand", 0, 0, -10).Add<Camera>();
		Obj("Target", 0, 0, 5).Box(Vector3.zero, new Vector3(2, 2, 2));
		var hand = Obj("Hand", 99999, 0, 0);
		Obj("Tip", 0, 0, 0, hand);
		// Tip is a child of Hand, and ClickController is set to print debug messages.
		hand.Add<ClickController>().debugMessages = true;
		Obj("Replay", 0, 0, 0).Add<replayAtStart>();
	}
}
