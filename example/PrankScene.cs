/*
 * Builds the Prank scene: a settings screen of trigger options, number pickers, category options,
 * page arrows and one item option per page, plus a hidden prank screen with a Stop button. Every
 * button goes through PrankButtonAt, which records its transform in prankButtons. That list is
 * cleared when the scene is built and handed to PrankInputController at the very end, so a button
 * made after the hand-over would not be in it. The digit materials are built before the first
 * Number call, which reads them.
 */
using System.Collections.Generic;
using System.Linq;
using BriveRo;
using UnityEngine;
using UnityStub;

// Prank: a 640x960 screen seen by an orthographic camera at 100 pixels a unit, centred on (320, 480).
public static partial class Scenes
{
	/// <summary>
	/// Shared between builds; Prank clears it so a rebuilt scene does not keep the previous build's
	/// transforms.
	/// </summary>
	static readonly List<Transform> prankButtons = new List<Transform>();

	static T PrankButtonAt<T>(string name, float x, float y, GameObject parent, float size = 1f) where T : PrankButton
	{
		// Each button is scaled size by size and gets a material named after itself.
		var g = Obj(name, x, y, 0, parent).Scaled(size, size);
		g.Renderer(name);
		prankButtons.Add(g.transform);
		return g.Add<T>();
	}

	static PrankButtonCheckboxGroup Option(string name, float x, float y, GameObject parent, PrankButtonCheckboxGroup.Type type, Transform checker, float size = 1.2f)
	{
		var b = PrankButtonAt<PrankButtonCheckboxGroup>(name, x, y, parent, size);
		b.type = type;
		b.checkerTransform = checker;
		return b;
	}

	/// <summary>
	/// Filled at the start of Prank; Number reads it, so it is null before the first build.
	/// </summary>
	static Material[] digits;

	// A number of two digit slots between its left and right step buttons.
	static PrankFontNumbers Number(string name, float x, float y, GameObject parent, int value, bool leftZeros)
	{
		var g = Obj(name, x, y, 0, parent);
		var number = g.Add<PrankFontNumbers>();
		number.number = value;
		number.showLeftZeros = leftZeros;
		// Two digit slots, at local x -0.3 and 0.3.
		for (int i = 0; i < 2; i++) Obj(name + "Digit" + i, i * 0.6f - 0.3f, 0, 0, g).Renderer("digit");
		var d = digits;
		(number.digit_0, number.digit_1, number.digit_2, number.digit_3, number.digit_4) = (d[0], d[1], d[2], d[3], d[4]);
		(number.digit_5, number.digit_6, number.digit_7, number.digit_8, number.digit_9) = (d[5], d[6], d[7], d[8], d[9]);
		foreach (var (side, dx) in new[] { (PrankButtonNumbers.Type.Left, -1f), (PrankButtonNumbers.Type.Right, 1f) })
		{
			// The step buttons are parented to the number's parent rather than to the number, one
			// unit to either side. For SecondsNumber at x -1.5 they land at -2.5 and -0.5.
			var b = PrankButtonAt<PrankButtonNumbers>(name + side, x + dx, y, parent, 0.6f);
			b.type = side;
			b.fontNumber = number;
		}
		return number;
	}

	static PrankButtonState StateButton(string name, float x, float y, GameObject parent, PrankButtonState.STATE state, GameObject hide, GameObject show)
	{
		var b = PrankButtonAt<PrankButtonState>(name, x, y, parent);
		b.state = state;
		b.disableGameObject = hide;
		b.enableGameObject = show;
		return b;
	}

	/// <summary>
	/// Texture names count from 0: Frames("spider_bite", 3) gives spider_bite_0 to spider_bite_2.
	/// </summary>
	static List<Texture2D> Frames(string name, int count) => Enumerable.Range(0, count).Select(i => Texture(name + "_" + i)).ToList();

	/// <summary>
	/// Each list becomes one animation level. A placed prefab also gets a 0.1 size, plays and loops
	/// while changing level, must be placed, and stretches to fill the screen.
	/// </summary>
	static GameObject FramePrefab(string name, bool placed, params List<Texture2D>[] levels)
	{
		var g = Obj(name, 0, 0, 10);
		var anim = g.Add<PrankFrameAnimation>();
		anim.animFramesLevels = levels.Select(l => new PrankFrameAnimation.AnimationLevel { levelAnimationFrames = l }).ToList();
		if (placed)
		{
			anim.size = new Vector2(0.1f, 0.1f);
			anim.playAnimation = anim.loop = anim.changeLevelInLoop = true;
			g.Add<PrankPrefabSettings>().mustBePlaced = true;
			g.Add<PrankStretchToFillScreen>();
		}
		return Host.Prefab(g);
	}

	static GameObject ScreamSound()
	{
		var g = Obj("ScreamSound", 0, 0, 10);
		g.Add<AudioSource>();
		var sound = g.Add<PrankRandomSound>();
		sound.mainSound = new AudioClip("scream");
		sound.randomList = new List<AudioClip> { new AudioClip("scream_2"), new AudioClip("scream_3") };
		g.Add<PrankVibrate>();
		// Escape is the only key listed in keyCodesForDestroy.
		g.Add<PrankDestroyOnReturn>().keyCodesForDestroy = new List<KeyCode> { KeyCode.Escape };
		return Host.Prefab(g);
	}

	static void PrankItem(string title, int page, GameObject container, Transform checker, PrankItemAction.TYPE type, GameObject prefab, Transform anchor)
	{
		// Pages are laid out 15 units apart, page 1 at x 0, page 2 at 15 and page 3 at 30, each
		// tagged with its pageIndex.
		var pageObject = Obj("Page" + page, (page - 1) * 15f, 0, 0, container);
		pageObject.Add<PrankAddInputController>().pageIndex = page;
		var option = Option(title, 0, 0, pageObject, PrankButtonCheckboxGroup.Type.Items, checker, 1.5f);
		option.title = title;
		var action = option.gameObject.Add<PrankItemAction>();
		action.type = type;
		action.prefab = prefab;
		action.anchor = anchor;
	}

	static void Prank()
	{
		prankButtons.Clear();
		digits = Enumerable.Range(0, 10).Select(i => Material("digit_" + i)).ToArray();
		// Orthographic size 4.8 is half of a 9.6-unit height, which is 960 pixels at 100 a unit.
		var cam = MainCamera(new Vector3(0, 0, -10)).Ortho(4.8f);
		var tool = cam.gameObject.Add<PrankTextTool>();
		tool.showTextInOptions = true;
		tool.style = new GUIStyle();
		Obj("Prank", 0, 0, 0).Add<Prank>().textColor = new Color(1f, 0.8f, 0.2f);

		var settings = Obj("Settings", 0, 0, 0);
		var prankScreen = Obj("PrankScreen", 0, 0, 0);
		var whenChecker = Obj("WhenChecker", 0, 0, 0).transform;
		// The when-checker is passed to both options and then parented under the Seconds option.
		whenChecker.parent = Option("Seconds", -1.5f, 3.5f, settings, PrankButtonCheckboxGroup.Type.Seconds, whenChecker).transform;
		Option("Touches", 1.5f, 3.5f, settings, PrankButtonCheckboxGroup.Type.Touches, whenChecker);
		var controller = Obj("PrankController", 0, 0, 0).Add<PrankController>();
		controller.secondsFontNumber = Number("SecondsNumber", -1.5f, 2.3f, settings, 5, true);
		controller.touchesFontNumber = Number("TouchesNumber", 1.5f, 2.3f, settings, 3, false);

		var categoryChecker = Obj("CategoryChecker", 0, 0, 0).transform;
		// Category options sit 1.5 apart from x -2.25 to 2.25; their itemsPagesMax values are 2,
		// 3, 3 and 1.
		foreach (var (type, x, pages) in new[] { (PrankButtonCheckboxGroup.Type.Sounds, -2.25f, 2), (PrankButtonCheckboxGroup.Type.Images, -0.75f, 3),
			(PrankButtonCheckboxGroup.Type.Animations, 0.75f, 3), (PrankButtonCheckboxGroup.Type.Effects, 2.25f, 1) })
			Option(type.ToString(), x, 1.2f, settings, type, categoryChecker).itemsPagesMax = pages;
		// The Sounds option is found by the name type.ToString() gave it. This works because the
		// option already exists and settings is still active.
		categoryChecker.parent = GameObject.Find("Sounds").transform;
		PrankButtonAt<PrankButtonPage>("PageLeft", -2.7f, -1, settings, 0.6f).type = PrankButtonPage.Type.Left;
		PrankButtonAt<PrankButtonPage>("PageRight", 2.7f, -1, settings, 0.6f).type = PrankButtonPage.Type.Right;
		var items = Obj("Items", 0, -1, 0, settings);
		items.Add<PrankItemsPagePos>();
		var itemChecker = Obj("ItemChecker", 0, 0, 0, items).transform;
		PrankItem("Scream", 1, items, itemChecker, PrankItemAction.TYPE.Sound, ScreamSound(), cam.transform);
		PrankItem("Spider", 2, items, itemChecker, PrankItemAction.TYPE.Anim, FramePrefab("Spider", true, Frames("spider_walk", 2), Frames("spider_bite", 3)), cam.transform);
		PrankItem("Crack", 3, items, itemChecker, PrankItemAction.TYPE.Image, FramePrefab("Crack", false, Frames("crack", 1)), cam.transform);

		// Open and Start hide settings and show the prank screen; Stop does the reverse.
		StateButton("Open", -1.5f, -3.5f, settings, PrankButtonState.STATE.PRANK_OPEN, settings, prankScreen);
		StateButton("Start", 1.5f, -3.5f, settings, PrankButtonState.STATE.PRANK_START, settings, prankScreen);
		StateButton("Stop", 0, -3.5f, prankScreen, PrankButtonState.STATE.PRANK_STOP, prankScreen, settings);
		// The prank screen is hidden only after all its children are built, so it starts hidden.
		prankScreen.SetActive(false);
		var input = Obj("PrankInput", 0, 0, 0).Add<PrankInputController>();
		input.cameraPrank = cam;
		// Passes a copy of the list.
		input.buttons = prankButtons.ToList();
	}
}
