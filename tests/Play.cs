/*
 * Every test drives scenes through Start and Do, and all share the static Output and host state,
 * so parallel runs are turned off. Start resets host, output and the random seed, then loads the
 * scene and runs the commands in order.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityStub;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Runs a scene from the start, as the example does, and keeps what it printed.
public static class Play
{
	public static List<string> Output = new List<string>();

	public static void Start(string scene, params string[] commands)
	{
		Scenes.Register();
		Host.Reset();
		Output = new List<string>();
		Host.Output = Output.Add;
		Random.InitState(1);
		Host.Load(scene);
		Do(commands);
	}

	public static void Do(params string[] commands)
	{
		foreach (var c in commands) Commands.Run(c);
	}

	// What has been printed since mark, one string.
	public static string Since(int mark) => string.Join("\n", Output.Skip(mark));

	public static string Screen()
	{
		int mark = Output.Count;
		Do("screen");
		string screen = Since(mark);
		// The screen dump is cut from Output so later checks see only game output.
		Output.RemoveRange(mark, Output.Count - mark);
		return screen;
	}

	public static GameObject Find(string name) => GameObject.Find(name);
	public static Vector3 At(string name) => Find(name).transform.position;
	public static T Get<T>(string name) where T : Component => Find(name).GetComponent<T>();
	public static GameObject[] All(string name) => Object.FindObjectsOfType(typeof(GameObject)).Cast<GameObject>().Where(g => g.name == name).ToArray();
}
